/*
 * Defines the small observable parts that make up a data item, such as descriptions, prices,
 * distances, event dates, payment methods, vehicle and pet details and helper flags. It also adds
 * extension methods that turn data items into financial request items and publications, and that
 * sort an item into a predefined type. Every stored property keeps its value in a private field
 * and writes it through the inherited Set helper, so change handling lives in ObservableModel.
 * Properties marked JsonIgnore are recomputed from the stored fields on each read and are left out
 * of Newtonsoft JSON output. Several parts create their nested parts up front, so callers can
 * reach into them without null checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace FenroRio.Core.Data.DataModels
{
	public class BankAccountType : ObservableModel
	{
		public enum BankAccountTypes
		{
			Checking, Savings, Payment
		}
		/// <summary>
		/// An AccountType that was never set is Checking, because that is the enum's zero value.
		/// </summary>
		BankAccountTypes _accountType; public BankAccountTypes AccountType { get => _accountType; set => Set(ref _accountType, value); }
		/// <summary>
		/// Only Checking and Savings get their own Portuguese labels. Every other value falls
		/// through to the payment label, including Payment and any undefined number cast to the
		/// enum.
		/// </summary>
		[JsonIgnore] public string AccountTypePresentation => AccountType == BankAccountTypes.Checking ? "Conta Corrente" : AccountType == BankAccountTypes.Savings ? "Conta Poupança" : "Conta Pagamento";
	}

	public class DataItemAddressResult : ObservableModel
	{
		DataItem _dataItem; public DataItem DataItem { get => _dataItem; set => Set(ref _dataItem, value); }
		double _distance; public double Distance { get => _distance; set => Set(ref _distance, value); }
		Schedule _schedule; public Schedule Schedule { get => _schedule; set => Set(ref _schedule, value); }
	}

	public class DataItemAgendaInfo : ObservableModel
	{
		DataItemAppointmentConfig _appointmentConfig; public DataItemAppointmentConfig AppointmentConfig { get => _appointmentConfig; set => Set(ref _appointmentConfig, value); }
	}

	public class DataItemAppointmentConfig : ObservableModel
	{
		TimeSpan _timeSpent; public TimeSpan TimeSpent { get => _timeSpent; set => Set(ref _timeSpent, value); }
		DataItemAppointmentReturnConfig _returnConfig; public DataItemAppointmentReturnConfig ReturnConfig { get => _returnConfig; set => Set(ref _returnConfig, value); }
	}

	public class DataItemAppointmentReturnConfig : ObservableModel
	{
		bool _allowReturn; public bool AllowReturn { get => _allowReturn; set => Set(ref _allowReturn, value); }
		int _maximumDaysForReturn; public int MaximumDaysForReturn { get => _maximumDaysForReturn; set => Set(ref _maximumDaysForReturn, value); }
	}

	public class DataItemBankAccount : ObservableModel
	{
		string _type; public string Type { get => _type; set => Set(ref _type, value); }
		string _bank; public string Bank { get => _bank; set => Set(ref _bank, value); }
		string _agency; public string Agency { get => _agency; set => Set(ref _agency, value); }
		string _number; public string Number { get => _number; set => Set(ref _number, value); }
	}

	public class DataItemCapacity : ObservableModel
	{
		int _personCapacity; public int PersonCapacity { get => _personCapacity; set => Set(ref _personCapacity, value); }
		/// <summary>
		/// A count of 0 or below gives an empty string instead of "0 pessoas". For example, 12
		/// gives "12 pessoas".
		/// </summary>
		[JsonIgnore] public string PersonCapacityPresentation => PersonCapacity > 0 ? $"{PersonCapacity} pessoas" : string.Empty;
	}

	public class DataItemCompany : ObservableModel
	{
		string _documentNumber; public string DocumentNumber { get => _documentNumber; set => Set(ref _documentNumber, value); }
	}

	public class DataItemContact : ObservableModel
	{
		string _email; public string Email { get => _email; set => Set(ref _email, value); }
	}

	public class DataItemDeliveryInfo : ObservableModel
	{
		bool _inHands; public bool InHands { get => _inHands; set => Set(ref _inHands, value); }
	}

	public class DataItemDescription : ObservableModel
	{
		string _title; public string Title { get => _title; set => Set(ref _title, value); }
		string _subTitle; public string SubTitle { get => _subTitle; set => Set(ref _subTitle, value); }
		string _body; public string Body { get => _body; set => Set(ref _body, value); }
		string _characteristics; public string Characteristics { get => _characteristics; set => Set(ref _characteristics, value); }
		/// <summary>
		/// Title, SubTitle and Body are joined with line breaks through Text.Join. Characteristics
		/// is not part of the result, and Text.Join decides what a null part does.
		/// </summary>
		[JsonIgnore] public string TitleAndSubtitleAndDescription => Text.Join("\n", Title, SubTitle, Body);
	}

	public class DataItemDistance : ObservableModel
	{
		/// <summary>
		/// A value of 0 or below gives an empty string. Below 1000 the value is shown in meters
		/// with pattern "0", so 850 gives "850 m". From 1000 up it switches to InKilometer with
		/// pattern "0.0", so 2500 gives 2.5 formatted as "2.5 km", with the number text left to
		/// Text.Number.
		/// </summary>
		[JsonIgnore] public string Presentation => InMeter <= 0 ? string.Empty : InMeter < 1000 ? $"{Text.Number(InMeter, "0")} m" : $"{Text.Number(InKilometer, "0.0")} km";
		double _inMeter; public double InMeter { get => _inMeter; set => Set(ref _inMeter, value); }
		/// <summary>
		/// This is recomputed from InMeter on every read and is not serialized. For example, 2500
		/// gives 2.5.
		/// </summary>
		[JsonIgnore] public double InKilometer => InMeter / 1000;
	}

	public class DataItemEvent : ObservableModel
	{
		/// <summary>
		/// Both dates are nullable so an event can have no start or no end. The presentation
		/// properties below check HasValue before formatting.
		/// </summary>
		DateTime? _eventDateTime; public DateTime? EventDateTime { get => _eventDateTime; set => Set(ref _eventDateTime, value); }
		DateTime? _eventEndDateTime; public DateTime? EventEndDateTime { get => _eventEndDateTime; set => Set(ref _eventEndDateTime, value); }
		int _expectedNumberPeople; public int ExpectedNumberPeople { get => _expectedNumberPeople; set => Set(ref _expectedNumberPeople, value); }
		bool _isPrivate; public bool IsPrivate { get => _isPrivate; set => Set(ref _isPrivate, value); }
		/// <summary>
		/// A missing date is passed as null, so Text.Join decides how an absent start or end looks
		/// around the " - " separator.
		/// </summary>
		[JsonIgnore] public string StartAndFinishEventPresentation => Text.Join(" - ", EventDateTime.HasValue ? Text.DateTime(EventDateTime.Value) : null, EventEndDateTime.HasValue ? Text.DateTime(EventEndDateTime.Value) : null);
		/// <summary>
		/// Gives the start day as two digits, so the 5th becomes "05". Through the null-conditional
		/// it is null when EventDateTime is unset.
		/// </summary>
		[JsonIgnore] public string DayNumber => EventDateTime?.Day.ToString("00");
		[JsonIgnore] public string AbbreviateMonth => EventDateTime.HasValue ? Text.Month(EventDateTime.Value) : null;
	}

	/// <summary>
	/// Converts DataItem into order items and feed publications, and sorts a data item into a
	/// DataItemPreDefinedTypes value.
	/// </summary>
	public static class DataItemExtensions
	{
		/// <summary>
		/// GetDataItemTypeByDataItem matches these member names against DataItem.Type ignoring
		/// case. Renaming a member changes which Type strings match, and Produtct is the fallback.
		/// </summary>
		public enum DataItemPreDefinedTypes
		{
			PublicationInscription, Establishment, Departament, Produtct, Vehicle, Service, Event, Property, PropertyReleasable, Food, Subscription
		}
		/// <summary>
		/// dataItem itself must not be null, since its members are read directly. A Quantity of 0
		/// or below is replaced by RecommendedQuantity. InitialPrice falls back to 0. FinalPrice
		/// falls back to InitialPrice and then to 0, so a price with initial 10 and no final
		/// becomes 10 and 10. FromItem is always marked as Product, whatever the item is. The
		/// result always allows removal and quantity editing.
		/// </summary>
		public static FinancialRequestItem ToFinancialRequestItem(this DataItem dataItem, Tag tag = null) => new FinancialRequestItem
		{
			Description = dataItem.Description?.Title,
			Quantity = dataItem.Quantity > 0 ? dataItem.Quantity : dataItem.RecommendedQuantity,
			Price = new Price { InitialPrice = dataItem.Price?.InitialPrice ?? 0, FinalPrice = dataItem.Price?.FinalPrice ?? dataItem.Price?.InitialPrice ?? 0 },
			FromItem = new FinancialRequestItemFrom { Id = dataItem.Id, Type = FinancialRequestItemParentType.Product },
			TagId = tag?.Id,
			MediaImageData = dataItem.MediaImageData,
			CanRemoveItem = true,
			IsEditableQuantity = true,
		};

		/// <summary>
		/// Null entries are skipped, and a null sequence gives an empty list rather than null. This
		/// overload never passes a tag, so each TagId is null.
		/// </summary>
		public static List<FinancialRequestItem> ToFinancialRequestItem(this IEnumerable<DataItem> dataItems) => dataItems?.Where(x => x != null).Select(x => x.ToFinancialRequestItem()).ToList() ?? new List<FinancialRequestItem>();

		/// <summary>
		/// The checks run in order and the first match wins. An item that is an event and also has
		/// a Vehicle is reported as Event. One with both Vehicle and PropertyTenancy is Vehicle. A
		/// Type string is consulted only when none of the earlier checks match.
		/// </summary>
		public static DataItemPreDefinedTypes GetDataItemTypeByDataItem(this DataItem dataItem)
		{
			// The inscription flag can come from the item itself or from its helper's type info.
			// The null-conditional chain treats a missing Helper, Auxiliary or Type as not an
			// inscription.
			if (dataItem.IsInscription || dataItem.Helper?.Auxiliary?.Type?.IsInscription == true) return DataItemPreDefinedTypes.PublicationInscription;
			if (dataItem.IsCompanyOrDepartment) return DataItemPreDefinedTypes.Establishment;
			if (dataItem.IsEvent) return DataItemPreDefinedTypes.Event;
			if (dataItem.Vehicle != null) return DataItemPreDefinedTypes.Vehicle;
			if (dataItem.PropertyTenancy != null) return DataItemPreDefinedTypes.PropertyReleasable;
			// The Type text is parsed ignoring case, so "vehicle" gives Vehicle. Text that fails
			// to parse, including a null Type, falls back to Produtct.
			return Enum.TryParse(dataItem.Type, true, out DataItemPreDefinedTypes type) ? type : DataItemPreDefinedTypes.Produtct;
		}

		/// <summary>
		/// The publication reuses the data item's Id as both its own Id and DataItemId, and keeps a
		/// reference to the item itself. A null Description or MediaImageData is replaced with a
		/// new empty instance, so consumers get non-null parts. The not-operating block is shown
		/// only when the caller asks for it and the item both has operating information and is not
		/// operating.
		/// </summary>
		public static Publication ToPublication(this DataItem dataItem, bool showModalOnUnavailableItem = false) => new Publication
		{
			Id = dataItem.Id,
			CreatedAt = dataItem.CreatedAt,
			UpdatedAt = dataItem.UpdatedAt,
			DataItemId = dataItem.Id,
			DataItem = dataItem,
			DataStoreId = dataItem.DataStoreId,
			TargetType = PublicationTargetType.DataItem,
			ShowOnFeed = dataItem.ShowInFeed,
			Description = dataItem.Description ?? new DataItemDescription(),
			MediaImageData = dataItem.MediaImageData ?? new MediaImageData(),
			ShowMessageBlockIfNotOperating = showModalOnUnavailableItem && dataItem.HasOperating && dataItem.NotOperating,
		};

		/// <summary>
		/// Null items are skipped, and a null sequence gives an empty list. The same
		/// showModalOnUnavailableItem value is passed to every item.
		/// </summary>
		public static List<Publication> ToPublication(this IEnumerable<DataItem> dataItems, bool showModalOnUnavailableItem = false) => dataItems?.Where(x => x != null).Select(x => x.ToPublication(showModalOnUnavailableItem)).ToList() ?? new List<Publication>();
	}

	public class DataItemHelper : ObservableModel
	{
		/// <summary>
		/// Auxiliary starts as a new instance, but it can still be set to null. That is why
		/// Presentation and the classifier read it through null-conditionals.
		/// </summary>
		DataItemHelperAuxiliary _auxiliary = new DataItemHelperAuxiliary(); public DataItemHelperAuxiliary Auxiliary { get => _auxiliary; set => Set(ref _auxiliary, value); }
		/// <summary>
		/// A new DataItemHelperPresentation is built on every read, so changes made to the returned
		/// object are not kept. A missing auxiliary, address or phone gives null text instead of
		/// throwing.
		/// </summary>
		[JsonIgnore] public DataItemHelperPresentation Presentation => new DataItemHelperPresentation { FirstAddressPresentation = Auxiliary?.FirstAddress?.FullAddress, FirstPhonePresentation = Auxiliary?.FirstPhone?.PhonePresentation };
	}

	public class DataItemHelperActions : ObservableModel
	{
		bool _inscription; public bool Inscription { get => _inscription; set => Set(ref _inscription, value); }
		bool _salesOrder; public bool SalesOrder { get => _salesOrder; set => Set(ref _salesOrder, value); }
		bool _booking; public bool Booking { get => _booking; set => Set(ref _booking, value); }
		bool _like; public bool Like { get => _like; set => Set(ref _like, value); }
		bool _eventRegistration; public bool EventRegistration { get => _eventRegistration; set => Set(ref _eventRegistration, value); }
		bool _appointment; public bool Appointment { get => _appointment; set => Set(ref _appointment, value); }
	}

	public class DataItemHelperAuxiliary : ObservableModel
	{
		/// <summary>
		/// Actions and Type start as new instances, so flags can be set on a fresh helper right
		/// away. GetDataItemTypeByDataItem reads Type.IsInscription.
		/// </summary>
		DataItemHelperActions _actions = new DataItemHelperActions(); public DataItemHelperActions Actions { get => _actions; set => Set(ref _actions, value); }
		bool _hasRating; public bool HasRating { get => _hasRating; set => Set(ref _hasRating, value); }
		Phone _firstPhone; public Phone FirstPhone { get => _firstPhone; set => Set(ref _firstPhone, value); }
		Address _firstAddress; public Address FirstAddress { get => _firstAddress; set => Set(ref _firstAddress, value); }
		double _actualRatting; public double ActualRatting { get => _actualRatting; set => Set(ref _actualRatting, value); }
		string _ratingCountSimplePresentation; public string RatingCountSimplePresentation { get => _ratingCountSimplePresentation; set => Set(ref _ratingCountSimplePresentation, value); }
		string _inscriptionCount; public string InscriptionCount { get => _inscriptionCount; set => Set(ref _inscriptionCount, value); }
		DataItemTypeInfo _type = new DataItemTypeInfo(); public DataItemTypeInfo Type { get => _type; set => Set(ref _type, value); }
	}

	public class DataItemHelperPresentation : ObservableModel
	{
		string _firstAddressPresentation; public string FirstAddressPresentation { get => _firstAddressPresentation; set => Set(ref _firstAddressPresentation, value); }
		string _firstPhonePresentation; public string FirstPhonePresentation { get => _firstPhonePresentation; set => Set(ref _firstPhonePresentation, value); }
	}

	public class DataItemIdentificationCode : ObservableModel
	{
		string _code; public string Code { get => _code; set => Set(ref _code, value); }
	}

	public class DataItemInscription : ObservableModel
	{
		int _capacity; public int Capacity { get => _capacity; set => Set(ref _capacity, value); }
		/// <summary>
		/// Duration is computed only when both ends are set, otherwise it is zero. For example,
		/// 09:00 to 11:30 gives 2:30. DateTimeOffset subtraction compares the instants, so
		/// different offsets are accounted for. An End before Start gives a negative span.
		/// </summary>
		[JsonIgnore] public TimeSpan Duration => Start.HasValue && End.HasValue ? End.Value - Start.Value : TimeSpan.Zero;
		DateTimeOffset? _start; public DateTimeOffset? Start { get => _start; set => Set(ref _start, value); }
		DateTimeOffset? _end; public DateTimeOffset? End { get => _end; set => Set(ref _end, value); }
	}

	/// <summary>
	/// Records one user's interaction with a data item or publication. Id, timestamps, the deleted
	/// flag and the version come from EntityBaseExtended.
	/// </summary>
	public class DataItemInteractions : EntityBaseExtended
	{
		public enum Interaction
		{
			NotApplicable, Like, Dislike
		}
		ApplicationUser _user; public ApplicationUser User { get => _user; set => Set(ref _user, value); }
		DateTime _interactionDate; public DateTime InteractionDate { get => _interactionDate; set => Set(ref _interactionDate, value); }
		DataItem _dataItemInteracted; public DataItem DataItemInteracted { get => _dataItemInteracted; set => Set(ref _dataItemInteracted, value); }
		Publication _publicationInteracted; public Publication PublicationInteracted { get => _publicationInteracted; set => Set(ref _publicationInteracted, value); }
		/// <summary>
		/// An interaction that was never set reads as NotApplicable, the enum's zero value.
		/// </summary>
		DataItemInteractions.Interaction _interactionPerfomed; public DataItemInteractions.Interaction InteractionPerfomed { get => _interactionPerfomed; set => Set(ref _interactionPerfomed, value); }
	}

	public class DataItemLocationInfo : ObservableModel
	{
		Address _locationAsAddress; public Address LocationAsAddress { get => _locationAsAddress; set => Set(ref _locationAsAddress, value); }
	}

	public class DataItemMedia : EntityBaseExtended
	{
		string _dataItemId; public string DataItemId { get => _dataItemId; set => Set(ref _dataItemId, value); }
		string _resourceUri; public string ResourceUri { get => _resourceUri; set => Set(ref _resourceUri, value); }
		string _thumbnailUri; public string ThumbnailUri { get => _thumbnailUri; set => Set(ref _thumbnailUri, value); }
		/// <summary>
		/// An unset Type is Image, the first DataItemMediaType member.
		/// </summary>
		DataItemMediaType _type; public DataItemMediaType Type { get => _type; set => Set(ref _type, value); }
		string _title; public string Title { get => _title; set => Set(ref _title, value); }
		string _description; public string Description { get => _description; set => Set(ref _description, value); }
	}

	public class DataItemPaymentInfo : ObservableModel
	{
		bool _acceptMealTicket; public bool AcceptMealTicket { get => _acceptMealTicket; set => Set(ref _acceptMealTicket, value); }
		bool _acceptMoney; public bool AcceptMoney { get => _acceptMoney; set => Set(ref _acceptMoney, value); }
		/// <summary>
		/// This rebuilds MethodsList on every read, so it is true as soon as any one accept flag is
		/// set.
		/// </summary>
		[JsonIgnore] public bool AcceptSomeMethod => MethodsList.Count > 0;
		bool _acceptTicketFood; public bool AcceptTicketFood { get => _acceptTicketFood; set => Set(ref _acceptTicketFood, value); }
		bool _acceptsBankSlip; public bool AcceptsBankSlip { get => _acceptsBankSlip; set => Set(ref _acceptsBankSlip, value); }
		bool _acceptsCreditCard; public bool AcceptsCreditCard { get => _acceptsCreditCard; set => Set(ref _acceptsCreditCard, value); }
		bool _acceptsDebitCard; public bool AcceptsDebitCard { get => _acceptsDebitCard; set => Set(ref _acceptsDebitCard, value); }
		/// <summary>
		/// Gives the same answer as AcceptSomeMethod.
		/// </summary>
		[JsonIgnore] public bool IsAnyCheckMarked => AcceptSomeMethod;
		[JsonIgnore] public string MethodsAcceptPresentation => string.Join(", ", MethodsList);
		/// <summary>
		/// Pairs each flag with its Portuguese label in a fixed order that differs from the field
		/// order, and keeps only the labels whose flag is true. For example, money plus debit card
		/// gives the list whose joined form in MethodsAcceptPresentation is "Dinheiro, Cartão de
		/// débito". A new list is built on every read.
		/// </summary>
		[JsonIgnore] public List<string> MethodsList => new[] { (AcceptMoney, "Dinheiro"), (AcceptsCreditCard, "Cartão de crédito"), (AcceptsDebitCard, "Cartão de débito"), (AcceptMealTicket, "Vale-refeição"), (AcceptTicketFood, "Vale-alimentação"), (AcceptsBankSlip, "Boleto") }.Where(m => m.Item1).Select(m => m.Item2).ToList();
	}

	public class DataItemPerson : ObservableModel
	{
		/// <summary>
		/// BankAccount and DocumentIdentity start as new instances, so their fields can be filled
		/// in without creating them first.
		/// </summary>
		DataItemBankAccount _bankAccount = new DataItemBankAccount(); public DataItemBankAccount BankAccount { get => _bankAccount; set => Set(ref _bankAccount, value); }
		DocumentIdentity _documentIdentity = new DocumentIdentity(); public DocumentIdentity DocumentIdentity { get => _documentIdentity; set => Set(ref _documentIdentity, value); }
		string _firstName; public string FirstName { get => _firstName; set => Set(ref _firstName, value); }
		string _lastName; public string LastName { get => _lastName; set => Set(ref _lastName, value); }
		/// <summary>
		/// First and last names are joined with a space through Text.Join, which handles a missing
		/// part.
		/// </summary>
		[JsonIgnore] public string FullName => Text.Join(" ", FirstName, LastName);
	}

	public class DataItemPetInfo : ObservableModel
	{
		public enum SexOptions
		{
			Female, Male
		}
		string _chipCode; public string ChipCode { get => _chipCode; set => Set(ref _chipCode, value); }
		string _color; public string Color { get => _color; set => Set(ref _color, value); }
		DateTime _dateOfBirth; public DateTime DateOfBirth { get => _dateOfBirth; set => Set(ref _dateOfBirth, value); }
		string _race; public string Race { get => _race; set => Set(ref _race, value); }
		string _sex; public string Sex { get => _sex; set => Set(ref _sex, value); }
		string _specie; public string Specie { get => _specie; set => Set(ref _specie, value); }
		/// <summary>
		/// Weight is nullable so that an unknown weight stays distinct from zero.
		/// </summary>
		decimal? _weight; public decimal? Weight { get => _weight; set => Set(ref _weight, value); }
	}

	public class DataItemPriceInfo : ObservableModel
	{
		decimal? _initialPrice; public decimal? InitialPrice { get => _initialPrice; set => Set(ref _initialPrice, value); }
		decimal? _finalPrice; public decimal? FinalPrice { get => _finalPrice; set => Set(ref _finalPrice, value); }
		decimal? _discountPercent; public decimal? DiscountPercent { get => _discountPercent; set => Set(ref _discountPercent, value); }
		/// <summary>
		/// A null DiscountPercent fails the lifted comparison and gives an empty string, as does a
		/// value of 0 or below. The "0.##" format drops trailing zeros, so 15.50 gives "-15.5%" and
		/// 10 gives "-10%".
		/// </summary>
		[JsonIgnore] public string DiscountInfoPresentation => DiscountPercent > 0 ? $"-{DiscountPercent.Value:0.##}%" : string.Empty;
		bool _priceVisible; public bool PriceVisible { get => _priceVisible; set => Set(ref _priceVisible, value); }
	}

	public class DataItemProduct : ObservableModel
	{
		string _group; public string Group { get => _group; set => Set(ref _group, value); }
		string _subGroup; public string SubGroup { get => _subGroup; set => Set(ref _subGroup, value); }
		string _mark; public string Mark { get => _mark; set => Set(ref _mark, value); }
		string _markLine; public string MarkLine { get => _markLine; set => Set(ref _markLine, value); }
		string _unity; public string Unity { get => _unity; set => Set(ref _unity, value); }
	}

	public class DataItemProperty : ObservableModel
	{
		DataItemCapacity _capacity; public DataItemCapacity Capacity { get => _capacity; set => Set(ref _capacity, value); }
		bool _hasParking; public bool HasParking { get => _hasParking; set => Set(ref _hasParking, value); }
	}

	public class DataItemRatingPresentation : ObservableModel
	{
		double _rating; public double Rating { get => _rating; set => Set(ref _rating, value); }
		DataItem _dataItem; public DataItem DataItem { get => _dataItem; set => Set(ref _dataItem, value); }
		/// <summary>
		/// A rating of 0 or below gives an empty string. Otherwise the rating is formatted through
		/// Text.Number with one decimal place, so 4.25 uses pattern "0.0".
		/// </summary>
		[JsonIgnore] public string MessageSimpleRating => Rating > 0 ? Text.Number(Rating, "0.0") : string.Empty;
	}

	public class DataItemSpeaker : ObservableModel
	{
		string _email; public string Email { get => _email; set => Set(ref _email, value); }
		PhoneComplex _phone; public PhoneComplex Phone { get => _phone; set => Set(ref _phone, value); }
		string _videoUri; public string VideoUri { get => _videoUri; set => Set(ref _videoUri, value); }
		string _webSiteUri; public string WebSiteUri { get => _webSiteUri; set => Set(ref _webSiteUri, value); }
		string _linkedinUri; public string LinkedinUri { get => _linkedinUri; set => Set(ref _linkedinUri, value); }
	}

	public class DataItemSponsor : ObservableModel
	{
		string _email; public string Email { get => _email; set => Set(ref _email, value); }
		PhoneComplex _phone; public PhoneComplex Phone { get => _phone; set => Set(ref _phone, value); }
		string _videoUri; public string VideoUri { get => _videoUri; set => Set(ref _videoUri, value); }
		string _webSiteUri; public string WebSiteUri { get => _webSiteUri; set => Set(ref _webSiteUri, value); }
	}

	public class DataItemTypeInfo : ObservableModel
	{
		bool _isInscription; public bool IsInscription { get => _isInscription; set => Set(ref _isInscription, value); }
	}

	public class DataItemUser : EntityBaseExtended
	{
		string _applicationUserId; public string ApplicationUserId { get => _applicationUserId; set => Set(ref _applicationUserId, value); }
		string _dataItemId; public string DataItemId { get => _dataItemId; set => Set(ref _dataItemId, value); }
		public enum DataItemUserType
		{
			/// <summary>
			/// A RelationType that was never set is CanRate, because that is the zero value.
			/// </summary>
			CanRate, CanRatting, CategoryAutomatic, Favorite, Inscription, Order, Orders, SignedUp, Subscriber
		}
		public enum Status
		{
			Enabled
		}
		ApplicationUser _applicationUser; public ApplicationUser ApplicationUser { get => _applicationUser; set => Set(ref _applicationUser, value); }
		DataItem _dataItem; public DataItem DataItem { get => _dataItem; set => Set(ref _dataItem, value); }
		DataItemUser.DataItemUserType _relationType; public DataItemUser.DataItemUserType RelationType { get => _relationType; set => Set(ref _relationType, value); }
	}

	public class DataItemVehicleInfo : ObservableModel
	{
		public enum VehicleFuelType
		{
			Gasoline, Ethanol, Flex, Diesel, Electric, Hybrid
		}
		public enum VehicleGearBoxType
		{
			Manual, Automatic, Automated
		}
		string _brand; public string Brand { get => _brand; set => Set(ref _brand, value); }
		string _color; public string Color { get => _color; set => Set(ref _color, value); }
		string _family; public string Family { get => _family; set => Set(ref _family, value); }
		string _frame; public string Frame { get => _frame; set => Set(ref _frame, value); }
		/// <summary>
		/// Fuel and gearbox types are nullable, so an unset value can be told apart from Gasoline
		/// or Manual, which are each enum's zero value.
		/// </summary>
		DataItemVehicleInfo.VehicleFuelType? _fuelType; public DataItemVehicleInfo.VehicleFuelType? FuelType { get => _fuelType; set => Set(ref _fuelType, value); }
		DataItemVehicleInfo.VehicleGearBoxType? _gearBoxType; public DataItemVehicleInfo.VehicleGearBoxType? GearBoxType { get => _gearBoxType; set => Set(ref _gearBoxType, value); }
		string _model; public string Model { get => _model; set => Set(ref _model, value); }
		string _modelReference; public string ModelReference { get => _modelReference; set => Set(ref _modelReference, value); }
		string _numberOfDors; public string NumberOfDors { get => _numberOfDors; set => Set(ref _numberOfDors, value); }
		int? _odometer; public int? Odometer { get => _odometer; set => Set(ref _odometer, value); }
		string _plate; public string Plate { get => _plate; set => Set(ref _plate, value); }
		string _renavam; public string Renavam { get => _renavam; set => Set(ref _renavam, value); }
		string _yearModel; public string YearModel { get => _yearModel; set => Set(ref _yearModel, value); }
		string _yearManufacture; public string YearManufacture { get => _yearManufacture; set => Set(ref _yearManufacture, value); }
	}

	public class PersonalizedDataItem : EntityBaseExtended
	{
		/// <summary>
		/// CustomizationReferencyDescription has only PlaceOfPublication, so an unset Referency
		/// already holds that value.
		/// </summary>
		CustomizationReferencyDescription _referency; public CustomizationReferencyDescription Referency { get => _referency; set => Set(ref _referency, value); }
		string _dataItemType; public string DataItemType { get => _dataItemType; set => Set(ref _dataItemType, value); }
		string _applicationId; public string ApplicationId { get => _applicationId; set => Set(ref _applicationId, value); }
		string _placeOfPublicationId; public string PlaceOfPublicationId { get => _placeOfPublicationId; set => Set(ref _placeOfPublicationId, value); }
	}
}
