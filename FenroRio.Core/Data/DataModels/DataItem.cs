/*
 * A general-purpose record whose Type string decides which of its many sections matter: company,
 * person, pet, product, event, inscription and others all share this one class. Most sections are
 * preallocated, while agenda, location, vehicle, sponsor, speaker and tenancy start null. The
 * JsonIgnore members compute type checks, counts and Portuguese display texts from the stored
 * fields on every read, and skip addresses, phones, media and variations marked Deleted.
 * ConvertAppUserToPerson builds a Person-typed item from an ApplicationUser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace FenroRio.Core.Data.DataModels
{
	public class DataItem : EntityBaseExtended
	{
		/// <summary>
		/// Any of these type names makes IsCompanyOrDepartment true, whereas IsCompany accepts only
		/// "Company". A Type of "store" therefore counts as a company or department but not as a
		/// company.
		/// </summary>
		static readonly string[] CompanyTypes = { "Company", "Branch", "Establishment", "Store" };

		string _type; public string Type { get => _type; set => Set(ref _type, value); }
		string _parentId; public string ParentId { get => _parentId; set => Set(ref _parentId, value); }
		/// <summary>
		/// Parent and ParentId are stored separately, like the other id-and-object pairs below;
		/// HasParent and HasOperating accept either one being set.
		/// </summary>
		DataItem _parent; public DataItem Parent { get => _parent; set => Set(ref _parent, value); }
		string _dataStoreId; public string DataStoreId { get => _dataStoreId; set => Set(ref _dataStoreId, value); }
		string _applicationUserId; public string ApplicationUserId { get => _applicationUserId; set => Set(ref _applicationUserId, value); }
		bool _visible; public bool Visible { get => _visible; set => Set(ref _visible, value); }
		bool _showInFeed; public bool ShowInFeed { get => _showInFeed; set => Set(ref _showInFeed, value); }
		string _groupTypeId; public string GroupTypeId { get => _groupTypeId; set => Set(ref _groupTypeId, value); }
		Group _groupType; public Group GroupType { get => _groupType; set => Set(ref _groupType, value); }
		string _subGroupTypeId; public string SubGroupTypeId { get => _subGroupTypeId; set => Set(ref _subGroupTypeId, value); }
		SubGroup _subGroupType; public SubGroup SubGroupType { get => _subGroupType; set => Set(ref _subGroupType, value); }
		string _scheduleId; public string ScheduleId { get => _scheduleId; set => Set(ref _scheduleId, value); }
		Schedule _schedule; public Schedule Schedule { get => _schedule; set => Set(ref _schedule, value); }
		string _bookingConfigurationId; public string BookingConfigurationId { get => _bookingConfigurationId; set => Set(ref _bookingConfigurationId, value); }
		BookingConfiguration _bookingConfiguration; public BookingConfiguration BookingConfiguration { get => _bookingConfiguration; set => Set(ref _bookingConfiguration, value); }
		decimal _yieldPerPerson; public decimal YieldPerPerson { get => _yieldPerPerson; set => Set(ref _yieldPerPerson, value); }

		/// <summary>
		/// These sections start as empty objects so the brace initializers in
		/// ConvertAppUserToPerson have an existing object to write into.
		/// </summary>
		DataItemDescription _description = new DataItemDescription(); public DataItemDescription Description { get => _description; set => Set(ref _description, value); }
		DataItemPriceInfo _price = new DataItemPriceInfo(); public DataItemPriceInfo Price { get => _price; set => Set(ref _price, value); }
		MediaImageData _mediaImageData = new MediaImageData(); public MediaImageData MediaImageData { get => _mediaImageData; set => Set(ref _mediaImageData, value); }
		DataItemEvent _event = new DataItemEvent(); public DataItemEvent Event { get => _event; set => Set(ref _event, value); }
		DataItemInscription _inscription = new DataItemInscription(); public DataItemInscription Inscription { get => _inscription; set => Set(ref _inscription, value); }
		DataItemPaymentInfo _paymentInfo = new DataItemPaymentInfo(); public DataItemPaymentInfo PaymentInfo { get => _paymentInfo; set => Set(ref _paymentInfo, value); }
		DataItemDeliveryInfo _deliveryInfo = new DataItemDeliveryInfo(); public DataItemDeliveryInfo DeliveryInfo { get => _deliveryInfo; set => Set(ref _deliveryInfo, value); }
		DataItemCompany _company = new DataItemCompany(); public DataItemCompany Company { get => _company; set => Set(ref _company, value); }
		DataItemContact _contact = new DataItemContact(); public DataItemContact Contact { get => _contact; set => Set(ref _contact, value); }
		DataItemIdentificationCode _identificationCode = new DataItemIdentificationCode(); public DataItemIdentificationCode IdentificationCode { get => _identificationCode; set => Set(ref _identificationCode, value); }
		DataItemPerson _person = new DataItemPerson(); public DataItemPerson Person { get => _person; set => Set(ref _person, value); }
		DataItemPetInfo _pet = new DataItemPetInfo(); public DataItemPetInfo Pet { get => _pet; set => Set(ref _pet, value); }
		DataItemProduct _product = new DataItemProduct(); public DataItemProduct Product { get => _product; set => Set(ref _product, value); }
		DataItemProperty _property = new DataItemProperty(); public DataItemProperty Property { get => _property; set => Set(ref _property, value); }
		/// <summary>
		/// Reuses DataItemProperty but, unlike Property, starts null.
		/// </summary>
		DataItemProperty _propertyTenancy; public DataItemProperty PropertyTenancy { get => _propertyTenancy; set => Set(ref _propertyTenancy, value); }
		DataItemHelper _helper = new DataItemHelper(); public DataItemHelper Helper { get => _helper; set => Set(ref _helper, value); }
		DataItemDistance _distanceFromActualLocation = new DataItemDistance(); public DataItemDistance DistanceFromActualLocation { get => _distanceFromActualLocation; set => Set(ref _distanceFromActualLocation, value); }
		DataItemAgendaInfo _agendaInfo; public DataItemAgendaInfo AgendaInfo { get => _agendaInfo; set => Set(ref _agendaInfo, value); }
		DataItemLocationInfo _location; public DataItemLocationInfo Location { get => _location; set => Set(ref _location, value); }
		Location _firstLocation; public Location FirstLocation { get => _firstLocation; set => Set(ref _firstLocation, value); }
		DataItemVehicleInfo _vehicle; public DataItemVehicleInfo Vehicle { get => _vehicle; set => Set(ref _vehicle, value); }
		DataItemSponsor _sponsor; public DataItemSponsor Sponsor { get => _sponsor; set => Set(ref _sponsor, value); }
		DataItemSpeaker _speaker; public DataItemSpeaker Speaker { get => _speaker; set => Set(ref _speaker, value); }

		/// <summary>
		/// Every list starts empty, and the members below skip entries whose Deleted flag is set.
		/// </summary>
		List<DataItemMedia> _medias = new List<DataItemMedia>(); public List<DataItemMedia> Medias { get => _medias; set => Set(ref _medias, value); }
		List<Address> _addresses = new List<Address>(); public List<Address> Addresses { get => _addresses; set => Set(ref _addresses, value); }
		List<Phone> _phones = new List<Phone>(); public List<Phone> Phones { get => _phones; set => Set(ref _phones, value); }
		List<Variation> _variations = new List<Variation>(); public List<Variation> Variations { get => _variations; set => Set(ref _variations, value); }
		List<TagDataItemRelation> _tagRelations = new List<TagDataItemRelation>(); public List<TagDataItemRelation> TagRelations { get => _tagRelations; set => Set(ref _tagRelations, value); }
		List<CollaboratorUserLevel> _collaboratorUserLevels = new List<CollaboratorUserLevel>(); public List<CollaboratorUserLevel> CollaboratorUserLevels { get => _collaboratorUserLevels; set => Set(ref _collaboratorUserLevels, value); }
		List<DeliveryFee> _deliveryFees = new List<DeliveryFee>(); public List<DeliveryFee> DeliveryFees { get => _deliveryFees; set => Set(ref _deliveryFees, value); }
		List<Booking> _bookings = new List<Booking>(); public List<Booking> Bookings { get => _bookings; set => Set(ref _bookings, value); }

		int _quantity; public int Quantity { get => _quantity; set => Set(ref _quantity, value); }
		int _recommendedQuantity; public int RecommendedQuantity { get => _recommendedQuantity; set => Set(ref _recommendedQuantity, value); }
		decimal _totalPrice; public decimal TotalPrice { get => _totalPrice; set => Set(ref _totalPrice, value); }
		bool _isAdmin; public bool IsAdmin { get => _isAdmin; set => Set(ref _isAdmin, value); }
		bool _isDisabled; public bool IsDisabled { get => _isDisabled; set => Set(ref _isDisabled, value); }
		bool _showMessageBlockIfNotOperating; public bool ShowMessageBlockIfNotOperating { get => _showMessageBlockIfNotOperating; set => Set(ref _showMessageBlockIfNotOperating, value); }

		/// <summary>
		/// Uses an ordinal, case-insensitive compare, so "person" and "PERSON" both match and a
		/// null Type matches nothing.
		/// </summary>
		bool IsType(string type) => string.Equals(Type, type, StringComparison.OrdinalIgnoreCase);
		[JsonIgnore] public bool IsPerson => IsType("Person");
		[JsonIgnore] public bool IsPet => IsType("Pet");
		[JsonIgnore] public bool IsInscription => IsType("Inscription");
		[JsonIgnore] public bool IsCompany => IsType("Company");
		/// <summary>
		/// Counts both the singular and the plural spelling as an event.
		/// </summary>
		[JsonIgnore] public bool IsEvent => IsType("Event") || IsType("Events");
		[JsonIgnore] public bool IsProduct => IsType("Product");
		[JsonIgnore] public bool IsCompanyOrDepartment => CompanyTypes.Any(IsType);
		[JsonIgnore] public bool NotIsCompanyOrDepartment => !IsCompanyOrDepartment;
		/// <summary>
		/// Treats the item as being edited as soon as it has a non-empty Id.
		/// </summary>
		[JsonIgnore] public bool IsEdit => !string.IsNullOrEmpty(Id);
		[JsonIgnore] public bool HasParent => Parent != null || !string.IsNullOrEmpty(ParentId);
		[JsonIgnore] public bool HasOperating => Schedule != null || !string.IsNullOrEmpty(ScheduleId);
		/// <summary>
		/// Needs the Schedule object itself. An item with only ScheduleId has HasOperating true but
		/// NotOperating false.
		/// </summary>
		[JsonIgnore] public bool NotOperating => Schedule != null && !Schedule.AvailableNow;
		[JsonIgnore] public int TotalVariations => Variations?.Count(v => !v.Deleted) ?? 0;
		/// <summary>
		/// Returns a list, never null: the non-deleted image media, or a new empty list when Medias
		/// is null.
		/// </summary>
		[JsonIgnore] public List<DataItemMedia> HasMediaImages => Medias?.Where(m => !m.Deleted && m.Type == DataItemMediaType.Image).ToList() ?? new List<DataItemMedia>();
		/// <summary>
		/// Prefers FinalPrice and falls back to InitialPrice when FinalPrice yields null. If Price
		/// is null, or both yield null, the result is an empty string rather than a zero amount.
		/// </summary>
		[JsonIgnore] public string PricePresentation => (Price?.FinalPrice ?? Price?.InitialPrice) is decimal price ? Text.Currency(price) : string.Empty;
		/// <summary>
		/// Takes the first address not marked Deleted, in list order, and uses Address.FullAddress
		/// for its format.
		/// </summary>
		[JsonIgnore] public string FirstAddressPresentation => Addresses?.FirstOrDefault(a => !a.Deleted)?.FullAddress ?? string.Empty;
		[JsonIgnore] public string FirstPhonePresentation => Phones?.FirstOrDefault(p => !p.Deleted)?.PhonePresentation ?? string.Empty;
		/// <summary>
		/// Uses the date part only when EventDateTime holds a DateTime; otherwise null goes in as
		/// the first part, next to the title.
		/// </summary>
		[JsonIgnore] public string DateOfEventWithTitle => Text.Join(" - ", Event?.EventDateTime is DateTime date ? Text.Date(date) : null, Description?.Title);

		[JsonIgnore] public string OperatingPresentation
		{
			get
			{
				// Without a loaded Schedule there is nothing to show, even when ScheduleId is set.
				if (Schedule == null) return string.Empty;
				var today = Schedule.ScheduleConfigOfTheDay;
				// Open case: with a config for today the text gives its closing hour, and without
				// one it just says open now.
				if (Schedule.AvailableNow) return today == null ? "Aberto agora" : $"Aberto até {Text.Hour(today.EndTime)}";
				// Closed case: the opening hour is shown only while today's StartTime is still
				// ahead of DateTime.Now. For example, StartTime 08:00 checked at 07:30 gives the
				// opens-at text, while at 19:00 it gives closed now. StartTime must carry today's
				// date for this comparison to work as a time of day.
				return today != null && today.StartTime > DateTime.Now ? $"Fechado, abre às {Text.Hour(today.StartTime)}" : "Fechado agora";
			}
		}

		[JsonIgnore] public string InfoCompleteRegistration
		{
			get
			{
				var missing = new List<string>();
				if (string.IsNullOrWhiteSpace(Description?.Title)) missing.Add("nome");
				if (string.IsNullOrWhiteSpace(MediaImageData?.WideImageUri)) missing.Add("imagem");
				// Address and phone are required only for the four company-or-department types.
				// Only entries not marked Deleted count, and a null list counts as missing.
				if (IsCompanyOrDepartment && !(Addresses?.Any(a => !a.Deleted) ?? false)) missing.Add("endereço");
				if (IsCompanyOrDepartment && !(Phones?.Any(p => !p.Deleted) ?? false)) missing.Add("telefone");
				// Missing parts are listed in a fixed order. For example, a store with a title, no
				// wide image, only deleted addresses and one live phone gives "Complete o
				// cadastro: imagem, endereço".
				return missing.Count == 0 ? string.Empty : "Complete o cadastro: " + string.Join(", ", missing);
			}
		}

		/// <summary>
		/// Rebuilds the whole message on each read only to test whether it is empty.
		/// </summary>
		[JsonIgnore] public bool CompleteRegistrationVisible => !string.IsNullOrEmpty(InfoCompleteRegistration);

		/// <summary>
		/// A null user still yields a visible Person item for the data store, with every
		/// user-derived field null. Braces without new, as in Description = { Title = ... }, set
		/// properties on the object the getter already returns instead of replacing it, which is
		/// why those sections must be preallocated; DocumentIdentity inside Person is written the
		/// same way.
		/// </summary>
		public static DataItem ConvertAppUserToPerson(ApplicationUser user, string dataStoreId) => new DataItem
		{
			Type = "Person",
			DataStoreId = dataStoreId,
			ApplicationUserId = user?.Id,
			Visible = true,
			Description = { Title = user?.FullName },
			MediaImageData = { WideImageUri = user?.ImageUri },
			Contact = { Email = user?.Email },
			Person = { FirstName = user?.FirstName, LastName = user?.LastName, DocumentIdentity = { Cpf = user?.DocumentIdentifier } },
		};
	}
}
