/*
 * Defines the request objects for creating and updating records such as addresses, bookings,
 * customers, data items, delivery fees, financial requests and their items, indications, phones,
 * vaccination cards, notifications, invitations, tags, terms-of-use acceptances and ratings. Each
 * is a bag of properties whose setters hand the backing field by reference to the inherited
 * ObservableModel.Set. A few carry static converters that build a command from a loaded model:
 * addresses and financial request items go through a protected generic CopyFrom that the update
 * subclass reuses after setting its own Id, and customers are built from an application user.
 * Update commands usually carry an Id plus the fields that may change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenroRio.Core.Data.DataModels;

namespace FenroRio.Core.Data.Commands
{
	/// <summary>
	/// Attaches a titled description to an appointment, referenced only by the AppointmentId
	/// string.
	/// </summary>
	public class AdditionalInfoCreateCommand : ObservableModel
	{
		string _title; public string Title { get => _title; set => Set(ref _title, value); }
		string _description; public string Description { get => _description; set => Set(ref _description, value); }
		string _appointmentId; public string AppointmentId { get => _appointmentId; set => Set(ref _appointmentId, value); }
	}

	/// <summary>
	/// Names users and group lists to manage against one group; both lists start null, so a
	/// consumer receives null rather than an empty list when a caller sets neither.
	/// </summary>
	public class ApplicationUserGroupManageCommand : ObservableModel
	{
		List<string> _userIds; public List<string> UserIds { get => _userIds; set => Set(ref _userIds, value); }
		List<string> _groupListIds; public List<string> GroupListIds { get => _groupListIds; set => Set(ref _groupListIds, value); }
		string _groupId; public string GroupId { get => _groupId; set => Set(ref _groupId, value); }
	}

	/// <summary>
	/// Rating from a user about a data item within a data store; Value is a double that defaults to
	/// 0 and carries no range check here.
	/// </summary>
	public class ApplicationUserInteractionRatingCreateCommand : ObservableModel
	{
		string _applicationUserId; public string ApplicationUserId { get => _applicationUserId; set => Set(ref _applicationUserId, value); }
		string _dataItemId; public string DataItemId { get => _dataItemId; set => Set(ref _dataItemId, value); }
		string _comment; public string Comment { get => _comment; set => Set(ref _comment, value); }
		double _value; public double Value { get => _value; set => Set(ref _value, value); }
		string _dataStoreId; public string DataStoreId { get => _dataStoreId; set => Set(ref _dataStoreId, value); }
	}

	/// <summary>
	/// Edits an existing rating by Id; only Comment and Value are carried, so the user, item and
	/// store from the create command are not part of it.
	/// </summary>
	public class ApplicationUserInteractionRatingUpdateCommand : ObservableModel
	{
		string _id; public string Id { get => _id; set => Set(ref _id, value); }
		string _comment; public string Comment { get => _comment; set => Set(ref _comment, value); }
		double _value; public double Value { get => _value; set => Set(ref _value, value); }
	}

	/// <summary>
	/// Assigns a collaborator Level to the identity string on a data item, together with an
	/// IdentityReference.
	/// </summary>
	public class CollaboratorUserLevelCreateCommand : ObservableModel
	{
		string _dataItemId; public string DataItemId { get => _dataItemId; set => Set(ref _dataItemId, value); }
		string _identity; public string Identity { get => _identity; set => Set(ref _identity, value); }
		CollaboratorUserLevelIdentityReference _identityReference; public CollaboratorUserLevelIdentityReference IdentityReference { get => _identityReference; set => Set(ref _identityReference, value); }
		CollaboratorUserLevelType _level; public CollaboratorUserLevelType Level { get => _level; set => Set(ref _level, value); }
	}

	/// <summary>
	/// Full postal address plus user, data item and store links and a preference flag;
	/// UpdateAddressCommand derives from it, so a property added here is also sent on updates and
	/// needs a matching line in CopyFrom for FromAddress to fill it.
	/// </summary>
	public class CreateAddressCommand : ObservableModel
	{
		string _identityName; public string IdentityName { get => _identityName; set => Set(ref _identityName, value); }
		string _addressLine1; public string AddressLine1 { get => _addressLine1; set => Set(ref _addressLine1, value); }
		string _addressLine2; public string AddressLine2 { get => _addressLine2; set => Set(ref _addressLine2, value); }
		string _number; public string Number { get => _number; set => Set(ref _number, value); }
		string _numberComplement; public string NumberComplement { get => _numberComplement; set => Set(ref _numberComplement, value); }
		string _referencePoint; public string ReferencePoint { get => _referencePoint; set => Set(ref _referencePoint, value); }
		string _district; public string District { get => _district; set => Set(ref _district, value); }
		string _city; public string City { get => _city; set => Set(ref _city, value); }
		string _stateProvince; public string StateProvince { get => _stateProvince; set => Set(ref _stateProvince, value); }
		string _countyCode; public string CountyCode { get => _countyCode; set => Set(ref _countyCode, value); }
		string _country; public string Country { get => _country; set => Set(ref _country, value); }
		string _postalCode; public string PostalCode { get => _postalCode; set => Set(ref _postalCode, value); }
		Location _location; public Location Location { get => _location; set => Set(ref _location, value); }
		bool _isPreference; public bool IsPreference { get => _isPreference; set => Set(ref _isPreference, value); }
		string _applicationUserId; public string ApplicationUserId { get => _applicationUserId; set => Set(ref _applicationUserId, value); }
		string _dataItemId; public string DataItemId { get => _dataItemId; set => Set(ref _dataItemId, value); }
		string _dataStoreId; public string DataStoreId { get => _dataStoreId; set => Set(ref _dataStoreId, value); }

		/// <summary>
		/// Copies every address field except Id from a loaded Address onto this instance and
		/// returns it typed as T, so subclasses can chain it after an object initializer. The cast
		/// requires this to really be a T: calling CopyFrom&lt;UpdateAddressCommand&gt; on a plain
		/// CreateAddressCommand throws InvalidCastException. A null address throws
		/// NullReferenceException on the first read.
		/// </summary>
		protected T CopyFrom<T>(Address a) where T : CreateAddressCommand
		{
			IdentityName = a.IdentityName; AddressLine1 = a.AddressLine1; AddressLine2 = a.AddressLine2; Number = a.Number; NumberComplement = a.NumberComplement;
			ReferencePoint = a.ReferencePoint; District = a.District; City = a.City; StateProvince = a.StateProvince; CountyCode = a.CountyCode; Country = a.Country;
			PostalCode = a.PostalCode; Location = a.Location; IsPreference = a.IsPreference; ApplicationUserId = a.ApplicationUserId; DataItemId = a.DataItemId; DataStoreId = a.DataStoreId;
			return (T)this;
		}

		/// <summary>
		/// Builds a fresh create command from an existing address; CreateAddressCommand has no Id,
		/// so the result carries the same contents without the record's identity.
		/// </summary>
		public static CreateAddressCommand FromAddress(Address address) => new CreateAddressCommand().CopyFrom<CreateAddressCommand>(address);
	}

	/// <summary>
	/// Books a variation of a data item between check-in and check-out dates at a Price for a user;
	/// both dates default to DateTime.MinValue when unset.
	/// </summary>
	public class CreateBookingCommand : ObservableModel
	{
		DateTime _checkInDate; public DateTime CheckInDate { get => _checkInDate; set => Set(ref _checkInDate, value); }
		DateTime _checkOutDate; public DateTime CheckOutDate { get => _checkOutDate; set => Set(ref _checkOutDate, value); }
		Price _price; public Price Price { get => _price; set => Set(ref _price, value); }
		string _dataItemId; public string DataItemId { get => _dataItemId; set => Set(ref _dataItemId, value); }
		string _variationId; public string VariationId { get => _variationId; set => Set(ref _variationId, value); }
		string _dataStoreId; public string DataStoreId { get => _dataStoreId; set => Set(ref _dataStoreId, value); }
		UserReference _user; public UserReference User { get => _user; set => Set(ref _user, value); }
	}

	/// <summary>
	/// Address, Phone and Person start as new empty objects, so callers can set nested fields
	/// directly without null checks.
	/// </summary>
	public class CreateCustomerCommand : ObservableModel
	{
		string _dataStoreId; public string DataStoreId { get => _dataStoreId; set => Set(ref _dataStoreId, value); }
		string _identityDocument; public string IdentityDocument { get => _identityDocument; set => Set(ref _identityDocument, value); }
		AddressComplex _address = new AddressComplex(); public AddressComplex Address { get => _address; set => Set(ref _address, value); }
		PhoneComplex _phone = new PhoneComplex(); public PhoneComplex Phone { get => _phone; set => Set(ref _phone, value); }
		Person _person = new Person(); public Person Person { get => _person; set => Set(ref _person, value); }

		/// <summary>
		/// Maps an application user into a customer for the given store. A missing billing address
		/// or phone falls back to a new empty complex object. The Person line is a nested
		/// initializer: it writes names and email into the Person created by the field initializer
		/// rather than assigning a new one, so removing that field initializer would make this
		/// throw NullReferenceException. A null user throws on the first member read.
		/// </summary>
		public static CreateCustomerCommand ConvertFromApplicationUser(ApplicationUser user, string dataStoreId) => new CreateCustomerCommand
		{
			DataStoreId = dataStoreId,
			IdentityDocument = user.DocumentIdentifier,
			Address = user.BillingAddress ?? new AddressComplex(),
			Phone = user.Phone ?? new PhoneComplex(),
			Person = { FirstName = user.FirstName, LastName = user.LastName, Email = user.Email },
		};
	}

	/// <summary>
	/// Creates a data item in a store for a user; Type is a free string, and CompanyInfo stays null
	/// unless set and holds only a document number.
	/// </summary>
	public class CreateDataItemCommand : ObservableModel
	{
		string _dataStoreId; public string DataStoreId { get => _dataStoreId; set => Set(ref _dataStoreId, value); }
		DataItemDescription _description; public DataItemDescription Description { get => _description; set => Set(ref _description, value); }
		string _type; public string Type { get => _type; set => Set(ref _type, value); }
		string _applicationUserId; public string ApplicationUserId { get => _applicationUserId; set => Set(ref _applicationUserId, value); }
		CreateDataItemCompanyInfo _companyInfo; public CreateDataItemCompanyInfo CompanyInfo { get => _companyInfo; set => Set(ref _companyInfo, value); }
	}

	public class CreateDataItemCompanyInfo : ObservableModel
	{
		string _documentNumber; public string DocumentNumber { get => _documentNumber; set => Set(ref _documentNumber, value); }
	}

	/// <summary>
	/// Pairs a Kilometer value with a Price for a data item in a store.
	/// </summary>
	public class CreateDeliveryFeeCommand : ObservableModel
	{
		string _dataItemId; public string DataItemId { get => _dataItemId; set => Set(ref _dataItemId, value); }
		string _dataStoreId; public string DataStoreId { get => _dataStoreId; set => Set(ref _dataStoreId, value); }
		double _kilometer; public double Kilometer { get => _kilometer; set => Set(ref _kilometer, value); }
		Price _price; public Price Price { get => _price; set => Set(ref _price, value); }
	}

	/// <summary>
	/// Request for a customer in a store made of Items; IsTest and IsSimulate are independent flags
	/// that both default to false, and Type takes the default of FinancialRequestType when unset.
	/// </summary>
	public class CreateFinancialRequestCommand : ObservableModel
	{
		string _customerId; public string CustomerId { get => _customerId; set => Set(ref _customerId, value); }
		string _dataStoreId; public string DataStoreId { get => _dataStoreId; set => Set(ref _dataStoreId, value); }
		string _observation; public string Observation { get => _observation; set => Set(ref _observation, value); }
		List<CreateFinancialRequestItemCommand> _items; public List<CreateFinancialRequestItemCommand> Items { get => _items; set => Set(ref _items, value); }
		string _salesmanUserId; public string SalesmanUserId { get => _salesmanUserId; set => Set(ref _salesmanUserId, value); }
		FinancialRequestType _type; public FinancialRequestType Type { get => _type; set => Set(ref _type, value); }
		bool _isTest; public bool IsTest { get => _isTest; set => Set(ref _isTest, value); }
		string _financialOriginId; public string FinancialOriginId { get => _financialOriginId; set => Set(ref _financialOriginId, value); }
		bool _isSimulate; public bool IsSimulate { get => _isSimulate; set => Set(ref _isSimulate, value); }
	}

	/// <summary>
	/// One line of a financial request with Quantity, Price, FromItem, an optional tag and image,
	/// and a CanRemoveItem flag; Quantity defaults to 0.
	/// </summary>
	public class CreateFinancialRequestItemCommand : ObservableModel
	{
		string _description; public string Description { get => _description; set => Set(ref _description, value); }
		int _quantity; public int Quantity { get => _quantity; set => Set(ref _quantity, value); }
		Price _price; public Price Price { get => _price; set => Set(ref _price, value); }
		FinancialRequestItemFrom _fromItem; public FinancialRequestItemFrom FromItem { get => _fromItem; set => Set(ref _fromItem, value); }
		string _tagId; public string TagId { get => _tagId; set => Set(ref _tagId, value); }
		MediaImageData _mediaImageData; public MediaImageData MediaImageData { get => _mediaImageData; set => Set(ref _mediaImageData, value); }
		bool _canRemoveItem; public bool CanRemoveItem { get => _canRemoveItem; set => Set(ref _canRemoveItem, value); }

		/// <summary>
		/// Copies the seven line fields from a loaded FinancialRequestItem onto this instance and
		/// returns it as T. Id and FinancialRequestId are not touched, so the update subclass sets
		/// them first in its initializer and they survive the copy. The same cast rule as the
		/// address CopyFrom applies.
		/// </summary>
		protected T CopyFrom<T>(FinancialRequestItem i) where T : CreateFinancialRequestItemCommand
		{
			Description = i.Description; Quantity = i.Quantity; Price = i.Price; FromItem = i.FromItem; TagId = i.TagId; MediaImageData = i.MediaImageData; CanRemoveItem = i.CanRemoveItem;
			return (T)this;
		}

		/// <summary>
		/// A null list yields an empty list instead of null; each element becomes a new command, so
		/// a null element throws NullReferenceException inside CopyFrom.
		/// </summary>
		public static List<CreateFinancialRequestItemCommand> ConvertFromFinancialRequestItem(List<FinancialRequestItem> items) => items?.Select(i => new CreateFinancialRequestItemCommand().CopyFrom<CreateFinancialRequestItemCommand>(i)).ToList() ?? new List<CreateFinancialRequestItemCommand>();
	}

	/// <summary>
	/// Records an indication of an identity within an application by a user, tied to a data item;
	/// IndicationIdentityType carries the type that goes with Identity.
	/// </summary>
	public class CreateIndicationCommand : ObservableModel
	{
		string _applicationId; public string ApplicationId { get => _applicationId; set => Set(ref _applicationId, value); }
		string _applicationUserId; public string ApplicationUserId { get => _applicationUserId; set => Set(ref _applicationUserId, value); }
		string _identity; public string Identity { get => _identity; set => Set(ref _identity, value); }
		IndicationIdentityType _indicationIdentityType; public IndicationIdentityType IndicationIdentityType { get => _indicationIdentityType; set => Set(ref _indicationIdentityType, value); }
		string _dataItemId; public string DataItemId { get => _dataItemId; set => Set(ref _dataItemId, value); }
	}

	/// <summary>
	/// Phone number with its country code and two owner ids, user and data item; UpdatePhoneCommand
	/// keeps the number fields but replaces both owner ids with Id.
	/// </summary>
	public class CreatePhoneCommand : ObservableModel
	{
		string _applicationUserId; public string ApplicationUserId { get => _applicationUserId; set => Set(ref _applicationUserId, value); }
		string _dataItemId; public string DataItemId { get => _dataItemId; set => Set(ref _dataItemId, value); }
		string _number; public string Number { get => _number; set => Set(ref _number, value); }
		string _countryCode; public string CountryCode { get => _countryCode; set => Set(ref _countryCode, value); }
		PhoneNumberType _phoneNumberType; public PhoneNumberType PhoneNumberType { get => _phoneNumberType; set => Set(ref _phoneNumberType, value); }
		AvailableInApp _availableInApp; public AvailableInApp AvailableInApp { get => _availableInApp; set => Set(ref _availableInApp, value); }
	}

	/// <summary>
	/// AnimalWeight and Dose are nullable decimals, so they can be left out, while NextDate is a
	/// plain DateTime that defaults to DateTime.MinValue when not set.
	/// </summary>
	public class CreateVaccinationCardCommand : ObservableModel
	{
		string _dataItemId; public string DataItemId { get => _dataItemId; set => Set(ref _dataItemId, value); }
		decimal? _animalWeight; public decimal? AnimalWeight { get => _animalWeight; set => Set(ref _animalWeight, value); }
		decimal? _dose; public decimal? Dose { get => _dose; set => Set(ref _dose, value); }
		DateTime _nextDate; public DateTime NextDate { get => _nextDate; set => Set(ref _nextDate, value); }
		string _observation; public string Observation { get => _observation; set => Set(ref _observation, value); }
		string _responsible; public string Responsible { get => _responsible; set => Set(ref _responsible, value); }
		string _vaccineName; public string VaccineName { get => _vaccineName; set => Set(ref _vaccineName, value); }
	}

	/// <summary>
	/// Pairs one notification with the ids of the users it targets; UsersIds is null until
	/// assigned.
	/// </summary>
	public class FenroRioCreateNotificationCommand : ObservableModel
	{
		ApplicationNotification _applicationNotification; public ApplicationNotification ApplicationNotification { get => _applicationNotification; set => Set(ref _applicationNotification, value); }
		List<string> _usersIds; public List<string> UsersIds { get => _usersIds; set => Set(ref _usersIds, value); }
	}

	/// <summary>
	/// Invitation payload with Android and iOS links, app name, inviter, content, logo and video
	/// link, addressed to the list in ToEmailList; SendInvitedEventCommand repeats these fields and
	/// adds EventDate and EventName.
	/// </summary>
	public class SendInvitedAppCommand : ObservableModel
	{
		string _androidLink; public string AndroidLink { get => _androidLink; set => Set(ref _androidLink, value); }
		string _iosLink; public string IosLink { get => _iosLink; set => Set(ref _iosLink, value); }
		string _appName; public string AppName { get => _appName; set => Set(ref _appName, value); }
		string _invitedByUserName; public string InvitedByUserName { get => _invitedByUserName; set => Set(ref _invitedByUserName, value); }
		string _content; public string Content { get => _content; set => Set(ref _content, value); }
		string _logoUri; public string LogoUri { get => _logoUri; set => Set(ref _logoUri, value); }
		string _videoApresentationLink; public string VideoApresentationLink { get => _videoApresentationLink; set => Set(ref _videoApresentationLink, value); }
		List<string> _toEmailList; public List<string> ToEmailList { get => _toEmailList; set => Set(ref _toEmailList, value); }
	}

	/// <summary>
	/// EventDate is a string, not a DateTime, so its format is whatever the caller writes; no
	/// parsing happens here.
	/// </summary>
	public class SendInvitedEventCommand : ObservableModel
	{
		string _androidLink; public string AndroidLink { get => _androidLink; set => Set(ref _androidLink, value); }
		string _iosLink; public string IosLink { get => _iosLink; set => Set(ref _iosLink, value); }
		string _appName; public string AppName { get => _appName; set => Set(ref _appName, value); }
		string _invitedByUserName; public string InvitedByUserName { get => _invitedByUserName; set => Set(ref _invitedByUserName, value); }
		string _content; public string Content { get => _content; set => Set(ref _content, value); }
		string _logoUri; public string LogoUri { get => _logoUri; set => Set(ref _logoUri, value); }
		string _videoApresentationLink; public string VideoApresentationLink { get => _videoApresentationLink; set => Set(ref _videoApresentationLink, value); }
		string _eventDate; public string EventDate { get => _eventDate; set => Set(ref _eventDate, value); }
		string _eventName; public string EventName { get => _eventName; set => Set(ref _eventName, value); }
		List<string> _toEmailList; public List<string> ToEmailList { get => _toEmailList; set => Set(ref _toEmailList, value); }
	}

	/// <summary>
	/// Pairs a tag Id with a list of data item ids, which is null until assigned.
	/// </summary>
	public class TagUpdateCommand : ObservableModel
	{
		string _id; public string Id { get => _id; set => Set(ref _id, value); }
		List<string> _dataItemIds; public List<string> DataItemIds { get => _dataItemIds; set => Set(ref _dataItemIds, value); }
	}

	/// <summary>
	/// ReferencyId goes with a ReferencyType taken from the nested TermsOfUseAccepted.TypeTerm;
	/// Date defaults to DateTimeOffset.MinValue when not set.
	/// </summary>
	public class TermsOfUseAcceptedCreateCommand : ObservableModel
	{
		string _applicationUserId; public string ApplicationUserId { get => _applicationUserId; set => Set(ref _applicationUserId, value); }
		DateTimeOffset _date; public DateTimeOffset Date { get => _date; set => Set(ref _date, value); }
		string _referencyId; public string ReferencyId { get => _referencyId; set => Set(ref _referencyId, value); }
		TermsOfUseAccepted.TypeTerm _referencyType; public TermsOfUseAccepted.TypeTerm ReferencyType { get => _referencyType; set => Set(ref _referencyType, value); }
	}

	/// <summary>
	/// Carries only Id and Date, so the user and reference of an acceptance cannot be changed
	/// through it.
	/// </summary>
	public class TermsOfUseAcceptedUpdateCommand : ObservableModel
	{
		string _id; public string Id { get => _id; set => Set(ref _id, value); }
		DateTimeOffset _date; public DateTimeOffset Date { get => _date; set => Set(ref _date, value); }
	}

	/// <summary>
	/// Inherits every address field and CopyFrom, adding only Id.
	/// </summary>
	public class UpdateAddressCommand : CreateAddressCommand
	{
		string _id; public string Id { get => _id; set => Set(ref _id, value); }

		/// <summary>
		/// The new modifier hides the base FromAddress, so code calling
		/// CreateAddressCommand.FromAddress still gets a command without Id. The initializer sets
		/// Id before CopyFrom runs, and CopyFrom leaves Id alone, so the result keeps address.Id.
		/// </summary>
		public static new UpdateAddressCommand FromAddress(Address address) => new UpdateAddressCommand { Id = address.Id }.CopyFrom<UpdateAddressCommand>(address);
	}

	/// <summary>
	/// Profile update for one user; DDD and IDD are separate strings next to PhoneNumber, and
	/// BirthDay defaults to DateTime.MinValue when not set.
	/// </summary>
	public class UpdateApplicationUserCommand : ObservableModel
	{
		public UpdateApplicationUserCommand() { }
		/// <summary>
		/// Shortcut that fills only Id, leaving every other field at its default.
		/// </summary>
		public UpdateApplicationUserCommand(string id) { Id = id; }
		string _id; public string Id { get => _id; set => Set(ref _id, value); }
		string _imageUri; public string ImageUri { get => _imageUri; set => Set(ref _imageUri, value); }
		string _firstName; public string FirstName { get => _firstName; set => Set(ref _firstName, value); }
		string _lastName; public string LastName { get => _lastName; set => Set(ref _lastName, value); }
		string _registration; public string Registration { get => _registration; set => Set(ref _registration, value); }
		ApplicationUserProperties _customProperties; public ApplicationUserProperties CustomProperties { get => _customProperties; set => Set(ref _customProperties, value); }
		string _documentIdentifier; public string DocumentIdentifier { get => _documentIdentifier; set => Set(ref _documentIdentifier, value); }
		SocialMedia _socialMedia; public SocialMedia SocialMedia { get => _socialMedia; set => Set(ref _socialMedia, value); }
		string _phoneNumber; public string PhoneNumber { get => _phoneNumber; set => Set(ref _phoneNumber, value); }
		string _dDD; public string DDD { get => _dDD; set => Set(ref _dDD, value); }
		string _iDD; public string IDD { get => _iDD; set => Set(ref _iDD, value); }
		AddressComplex _billingAddress; public AddressComplex BillingAddress { get => _billingAddress; set => Set(ref _billingAddress, value); }
		DateTime _birthDay; public DateTime BirthDay { get => _birthDay; set => Set(ref _birthDay, value); }
	}

	/// <summary>
	/// Pairs an existing booking, by Id, with a financial request id.
	/// </summary>
	public class UpdateBookingCommand : ObservableModel
	{
		string _id; public string Id { get => _id; set => Set(ref _id, value); }
		string _financialRequestId; public string FinancialRequestId { get => _financialRequestId; set => Set(ref _financialRequestId, value); }
	}

	/// <summary>
	/// Like CreateCustomerCommand it starts with empty Address, Phone and Person objects, but it
	/// names the customer by Id instead of a store id.
	/// </summary>
	public class UpdateCustomerCommand : ObservableModel
	{
		string _id; public string Id { get => _id; set => Set(ref _id, value); }
		string _identityDocument; public string IdentityDocument { get => _identityDocument; set => Set(ref _identityDocument, value); }
		AddressComplex _address = new AddressComplex(); public AddressComplex Address { get => _address; set => Set(ref _address, value); }
		PhoneComplex _phone = new PhoneComplex(); public PhoneComplex Phone { get => _phone; set => Set(ref _phone, value); }
		Person _person = new Person(); public Person Person { get => _person; set => Set(ref _person, value); }
	}

	/// <summary>
	/// Changes an existing fee's Kilometer and Price by Id; the data item and store are not
	/// carried.
	/// </summary>
	public class UpdateDeliveryFeeCommand : ObservableModel
	{
		string _id; public string Id { get => _id; set => Set(ref _id, value); }
		double _kilometer; public double Kilometer { get => _kilometer; set => Set(ref _kilometer, value); }
		Price _price; public Price Price { get => _price; set => Set(ref _price, value); }
	}

	/// <summary>
	/// Only Status is carried besides Id; Status takes the default of FinancialRequestStatus if not
	/// set.
	/// </summary>
	public class UpdateFinancialRequestCommand : ObservableModel
	{
		string _id; public string Id { get => _id; set => Set(ref _id, value); }
		FinancialRequestStatus _status; public FinancialRequestStatus Status { get => _status; set => Set(ref _status, value); }
	}

	/// <summary>
	/// Adds the item's own Id and its parent request id to the create-item fields.
	/// </summary>
	public class UpdateFinancialRequestItemCommand : CreateFinancialRequestItemCommand
	{
		string _id; public string Id { get => _id; set => Set(ref _id, value); }
		string _financialRequestId; public string FinancialRequestId { get => _financialRequestId; set => Set(ref _financialRequestId, value); }

		/// <summary>
		/// Each item keeps its Id, and FinancialRequestId prefers the item's own
		/// FinancialRequestId, falling back to the Id of its FinancialRequest object. For example,
		/// an item with FinancialRequestId null and FinancialRequest.Id "r1" gets "r1"; with both
		/// missing it gets null. A null list gives an empty list, and new hides the base converter
		/// so the return type is the update command list.
		/// </summary>
		public static new List<UpdateFinancialRequestItemCommand> ConvertFromFinancialRequestItem(List<FinancialRequestItem> items) => items?.Select(i => new UpdateFinancialRequestItemCommand { Id = i.Id, FinancialRequestId = i.FinancialRequestId ?? i.FinancialRequest?.Id }.CopyFrom<UpdateFinancialRequestItemCommand>(i)).ToList() ?? new List<UpdateFinancialRequestItemCommand>();
	}

	public class UpdatePhoneCommand : ObservableModel
	{
		string _id; public string Id { get => _id; set => Set(ref _id, value); }
		string _number; public string Number { get => _number; set => Set(ref _number, value); }
		string _countryCode; public string CountryCode { get => _countryCode; set => Set(ref _countryCode, value); }
		PhoneNumberType _phoneNumberType; public PhoneNumberType PhoneNumberType { get => _phoneNumberType; set => Set(ref _phoneNumberType, value); }
		AvailableInApp _availableInApp; public AvailableInApp AvailableInApp { get => _availableInApp; set => Set(ref _availableInApp, value); }
	}

	/// <summary>
	/// Same fields as CreateVaccinationCardCommand except that DataItemId is replaced by the card's
	/// Id.
	/// </summary>
	public class UpdateVaccinationCardCommand : ObservableModel
	{
		string _id; public string Id { get => _id; set => Set(ref _id, value); }
		decimal? _animalWeight; public decimal? AnimalWeight { get => _animalWeight; set => Set(ref _animalWeight, value); }
		decimal? _dose; public decimal? Dose { get => _dose; set => Set(ref _dose, value); }
		DateTime _nextDate; public DateTime NextDate { get => _nextDate; set => Set(ref _nextDate, value); }
		string _observation; public string Observation { get => _observation; set => Set(ref _observation, value); }
		string _responsible; public string Responsible { get => _responsible; set => Set(ref _responsible, value); }
		string _vaccineName; public string VaccineName { get => _vaccineName; set => Set(ref _vaccineName, value); }
	}
}
