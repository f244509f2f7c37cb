/*
 * Defines the user models. ApplicationUser extends Person with contact, billing, group, terms and
 * presentation data; the smaller classes describe user groups, ratings, per-user notification
 * state and links between two users. Several collections and nested objects are preset so a new
 * user can be filled in without null checks, while DataItems, Phones and Application start null.
 * Presentation strings are worked out on every read and kept out of JSON.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace FenroRio.Core.Data.DataModels
{
	public class ApplicationUser : Person
	{
		SocialMedia _socialMedia; public SocialMedia SocialMedia { get => _socialMedia; set => Set(ref _socialMedia, value); }
		/// <summary>
		/// Falls back in two steps when no value was set. It uses FullName unless that is null,
		/// empty or only whitespace, and then Email; for example, a user with FullName "   " and an
		/// Email shows the Email. Once a value is assigned, that value is returned unchanged.
		/// </summary>
		string _applicationUserPresentation; public string ApplicationUserPresentation { get => _applicationUserPresentation ?? (string.IsNullOrWhiteSpace(FullName) ? Email : FullName); set => Set(ref _applicationUserPresentation, value); }
		// Only a presentation given by the backend is sent on; otherwise it follows the name.
		public bool ShouldSerializeApplicationUserPresentation() => _applicationUserPresentation != null;
		string _documentIdentifier; public string DocumentIdentifier { get => _documentIdentifier; set => Set(ref _documentIdentifier, value); }
		/// <summary>
		/// Phone and BillingAddress start as empty objects, so their fields can be read on a new
		/// user without null checks; Phones is a separate list that starts null.
		/// </summary>
		PhoneComplex _phone = new PhoneComplex(); public PhoneComplex Phone { get => _phone; set => Set(ref _phone, value); }
		AddressComplex _billingAddress = new AddressComplex(); public AddressComplex BillingAddress { get => _billingAddress; set => Set(ref _billingAddress, value); }
		List<DataItem> _dataItems; public List<DataItem> DataItems { get => _dataItems; set => Set(ref _dataItems, value); }
		string _applicationId; public string ApplicationId { get => _applicationId; set => Set(ref _applicationId, value); }
		Application _application; public Application Application { get => _application; set => Set(ref _application, value); }
		/// <summary>
		/// Groups, TermsOfUseAccepteds and CustomProperties are preset in the same way, unlike
		/// DataItems and Phones.
		/// </summary>
		List<ApplicationUserGroup> _groups = new List<ApplicationUserGroup>(); public List<ApplicationUserGroup> Groups { get => _groups; set => Set(ref _groups, value); }
		string _imageUri; public string ImageUri { get => _imageUri; set => Set(ref _imageUri, value); }
		List<Phone> _phones; public List<Phone> Phones { get => _phones; set => Set(ref _phones, value); }
		List<TermsOfUseAccepted> _termsOfUseAccepteds = new List<TermsOfUseAccepted>(); public List<TermsOfUseAccepted> TermsOfUseAccepteds { get => _termsOfUseAccepteds; set => Set(ref _termsOfUseAccepteds, value); }
		string _registration; public string Registration { get => _registration; set => Set(ref _registration, value); }
		ApplicationUserProperties _customProperties = new ApplicationUserProperties(); public ApplicationUserProperties CustomProperties { get => _customProperties; set => Set(ref _customProperties, value); }
		/// <summary>
		/// Formats BirthDay through Text.Date. BirthDay is a non-nullable DateTime, so an unset
		/// value is DateTime.MinValue and is still passed to the formatter.
		/// </summary>
		[JsonIgnore] public string BirthDatePresentation => Text.Date(BirthDay);
		DateTime _birthDay; public DateTime BirthDay { get => _birthDay; set => Set(ref _birthDay, value); }
	}

	public class ApplicationUserCustomization : ObservableModel
	{
		/// <summary>
		/// Three independent flags with no rule linking them here, so this class does not reject a
		/// combination such as NeedUserGroup without NeedUser.
		/// </summary>
		bool _allowMultipleGroups; public bool AllowMultipleGroups { get => _allowMultipleGroups; set => Set(ref _allowMultipleGroups, value); }
		bool _needUserGroup; public bool NeedUserGroup { get => _needUserGroup; set => Set(ref _needUserGroup, value); }
		bool _needUser; public bool NeedUser { get => _needUser; set => Set(ref _needUser, value); }
	}

	public class ApplicationUserGroup : EntityBaseExtended
	{
		string _applicationId; public string ApplicationId { get => _applicationId; set => Set(ref _applicationId, value); }
		bool _allowAutoInvitation; public bool AllowAutoInvitation { get => _allowAutoInvitation; set => Set(ref _allowAutoInvitation, value); }
		string _name; public string Name { get => _name; set => Set(ref _name, value); }
	}

	public class ApplicationUserInteractionRating : EntityBaseExtended
	{
		string _dataStoreId; public string DataStoreId { get => _dataStoreId; set => Set(ref _dataStoreId, value); }
		string _comment; public string Comment { get => _comment; set => Set(ref _comment, value); }
		/// <summary>
		/// A double with no range enforced in this class.
		/// </summary>
		double _value; public double Value { get => _value; set => Set(ref _value, value); }
		/// <summary>
		/// Holds both the ApplicationUser object and its ApplicationUserId, and nothing here keeps
		/// the two consistent.
		/// </summary>
		ApplicationUser _applicationUser; public ApplicationUser ApplicationUser { get => _applicationUser; set => Set(ref _applicationUser, value); }
		string _applicationUserId; public string ApplicationUserId { get => _applicationUserId; set => Set(ref _applicationUserId, value); }
		string _dataItemId; public string DataItemId { get => _dataItemId; set => Set(ref _dataItemId, value); }
		/// <summary>
		/// Passes CreatedAt from the entity base straight to Text.Date, whereas Booking first turns
		/// it into local time.
		/// </summary>
		[JsonIgnore] public string CreateAtPresentation => Text.Date(CreatedAt);
	}

	/// <summary>
	/// Per-user notification record. Sent and read state sit in separate nested objects that both
	/// start null, so an unread notice can show either a null ReadData or Read set to false.
	/// </summary>
	public class ApplicationUserNotification : EntityBaseExtended
	{
		string _applicationUserId; public string ApplicationUserId { get => _applicationUserId; set => Set(ref _applicationUserId, value); }
		ApplicationNotification _notification; public ApplicationNotification Notification { get => _notification; set => Set(ref _notification, value); }
		ApplicationUserNotificationSentData _sentData; public ApplicationUserNotificationSentData SentData { get => _sentData; set => Set(ref _sentData, value); }
		ApplicationUserNotificationReadData _readData; public ApplicationUserNotificationReadData ReadData { get => _readData; set => Set(ref _readData, value); }
	}

	public class ApplicationUserNotificationReadData : ObservableModel
	{
		bool _read; public bool Read { get => _read; set => Set(ref _read, value); }
	}

	public class ApplicationUserNotificationSentData : ObservableModel
	{
		DateTime _sentDate; public DateTime SentDate { get => _sentDate; set => Set(ref _sentDate, value); }
	}

	public class ApplicationUserProperties : ObservableModel
	{
		string _password; public string Password { get => _password; set => Set(ref _password, value); }
	}

	/// <summary>
	/// Links two users through UserId and OtherUserId. ChatMessage has a RelationId field of the
	/// same name.
	/// </summary>
	public class ApplicationUserRelationship : EntityBaseExtended
	{
		string _userId; public string UserId { get => _userId; set => Set(ref _userId, value); }
		string _otherUserId; public string OtherUserId { get => _otherUserId; set => Set(ref _otherUserId, value); }
		string _relationId; public string RelationId { get => _relationId; set => Set(ref _relationId, value); }
	}
}
