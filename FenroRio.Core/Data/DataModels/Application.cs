/*
 * Forms the configuration tree for one application. The Application entity holds identity, the
 * store link, styling, company details, behaviour switches and push-notification settings, each in
 * its own nested model, plus a list of structure configurations. The nested classes only hold
 * values and have no logic, so any defaulting or validation has to happen where the tree is
 * loaded. Most nested references start as null and must be checked by readers;
 * ApplicationCompanyInformation.WhatsappBusiness is the one member in these classes that starts
 * non-null. ApplicationNotification is a separate entity that points back to its application
 * through ApplicationId.
 */
using System.Collections.Generic;

namespace FenroRio.Core.Data.DataModels
{
	/// <summary>
	/// Root of the tree. Every nested section property starts null, so code that reads
	/// Style.ColorScheme or Settings needs null checks unless the loaded data fills them.
	/// </summary>
	public class Application : EntityBaseExtended
	{
		string _name; public string Name { get => _name; set => Set(ref _name, value); }
		string _appId; public string AppId { get => _appId; set => Set(ref _appId, value); }
		string _appSecret; public string AppSecret { get => _appSecret; set => Set(ref _appSecret, value); }
		string _dataStoreId; public string DataStoreId { get => _dataStoreId; set => Set(ref _dataStoreId, value); }
		bool _isZendania; public bool IsZendania { get => _isZendania; set => Set(ref _isZendania, value); }
		bool _isZendaniaService; public bool IsZendaniaService { get => _isZendaniaService; set => Set(ref _isZendaniaService, value); }
		/// <summary>
		/// A second UseGeolocation flag lives in ApplicationCustomization; the two are stored
		/// independently, and nothing in this type ties them together.
		/// </summary>
		bool _useGeolocation; public bool UseGeolocation { get => _useGeolocation; set => Set(ref _useGeolocation, value); }
		ApplicationStyle _style; public ApplicationStyle Style { get => _style; set => Set(ref _style, value); }
		ApplicationPublicationStoreInfo _publicationStoreInfo; public ApplicationPublicationStoreInfo PublicationStoreInfo { get => _publicationStoreInfo; set => Set(ref _publicationStoreInfo, value); }
		ApplicationCompanyInformation _companyInformation; public ApplicationCompanyInformation CompanyInformation { get => _companyInformation; set => Set(ref _companyInformation, value); }
		ApplicationCustomization _customization; public ApplicationCustomization Customization { get => _customization; set => Set(ref _customization, value); }
		ApplicationLogo _logo; public ApplicationLogo Logo { get => _logo; set => Set(ref _logo, value); }
		ApplicationSettings _settings; public ApplicationSettings Settings { get => _settings; set => Set(ref _settings, value); }
		/// <summary>
		/// Starts null rather than as an empty list.
		/// </summary>
		List<StructureConfiguration> _structures; public List<StructureConfiguration> Structures { get => _structures; set => Set(ref _structures, value); }
	}

	/// <summary>
	/// Every color is kept as a raw string, with no parsing or format check in this class, so any
	/// conversion to a platform color happens where the value is used.
	/// </summary>
	public class ApplicationColorScheme : ObservableModel
	{
		string _primaryColor; public string PrimaryColor { get => _primaryColor; set => Set(ref _primaryColor, value); }
		string _primaryColorDark; public string PrimaryColorDark { get => _primaryColorDark; set => Set(ref _primaryColorDark, value); }
		string _primaryColorLight; public string PrimaryColorLight { get => _primaryColorLight; set => Set(ref _primaryColorLight, value); }
		string _secondaryColor; public string SecondaryColor { get => _secondaryColor; set => Set(ref _secondaryColor, value); }
		string _secondaryColorDark; public string SecondaryColorDark { get => _secondaryColorDark; set => Set(ref _secondaryColorDark, value); }
		string _secondaryColorLight; public string SecondaryColorLight { get => _secondaryColorLight; set => Set(ref _secondaryColorLight, value); }
		string _accentColor; public string AccentColor { get => _accentColor; set => Set(ref _accentColor, value); }
		string _backgroundColorSystem; public string BackgroundColorSystem { get => _backgroundColorSystem; set => Set(ref _backgroundColorSystem, value); }
		string _backgroundColorAppBar; public string BackgroundColorAppBar { get => _backgroundColorAppBar; set => Set(ref _backgroundColorAppBar, value); }
		string _backgroundColorPage; public string BackgroundColorPage { get => _backgroundColorPage; set => Set(ref _backgroundColorPage, value); }
		string _backgroundColorModal; public string BackgroundColorModal { get => _backgroundColorModal; set => Set(ref _backgroundColorModal, value); }
		string _primaryTextColor; public string PrimaryTextColor { get => _primaryTextColor; set => Set(ref _primaryTextColor, value); }
		string _secondaryTextColor; public string SecondaryTextColor { get => _secondaryTextColor; set => Set(ref _secondaryTextColor, value); }
		string _disabledTextColor; public string DisabledTextColor { get => _disabledTextColor; set => Set(ref _disabledTextColor, value); }
		string _textColorOfPrimaryColor; public string TextColorOfPrimaryColor { get => _textColorOfPrimaryColor; set => Set(ref _textColorOfPrimaryColor, value); }
		string _textColorOfAccentColor; public string TextColorOfAccentColor { get => _textColorOfAccentColor; set => Set(ref _textColorOfAccentColor, value); }
		string _dividerColor; public string DividerColor { get => _dividerColor; set => Set(ref _dividerColor, value); }
		string _activeIconColor; public string ActiveIconColor { get => _activeIconColor; set => Set(ref _activeIconColor, value); }
	}

	public class ApplicationCompanyInformation : ObservableModel
	{
		/// <summary>
		/// Uses AddressComplex, so the company address carries plain latitude and longitude values
		/// and its FullAddress text can be overridden.
		/// </summary>
		AddressComplex _address; public AddressComplex Address { get => _address; set => Set(ref _address, value); }
		string _companyId; public string CompanyId { get => _companyId; set => Set(ref _companyId, value); }
		string _description; public string Description { get => _description; set => Set(ref _description, value); }
		string _email; public string Email { get => _email; set => Set(ref _email, value); }
		PhoneComplex _phone; public PhoneComplex Phone { get => _phone; set => Set(ref _phone, value); }
		string _videoUri; public string VideoUri { get => _videoUri; set => Set(ref _videoUri, value); }
		/// <summary>
		/// Preset to an empty PhoneComplex, so it is non-null on a new instance while Phone starts
		/// null.
		/// </summary>
		PhoneComplex _whatsappBusiness = new PhoneComplex(); public PhoneComplex WhatsappBusiness { get => _whatsappBusiness; set => Set(ref _whatsappBusiness, value); }
	}

	/// <summary>
	/// Groups behaviour switches by area: user rules, notification options, the timeline layout and
	/// a flag tied to data items that have a schedule.
	/// </summary>
	public class ApplicationCustomization : ObservableModel
	{
		ApplicationUserCustomization _appUserCustomization; public ApplicationUserCustomization AppUserCustomization { get => _appUserCustomization; set => Set(ref _appUserCustomization, value); }
		ApplicationNotificationCustomization _notificationCustomization; public ApplicationNotificationCustomization NotificationCustomization { get => _notificationCustomization; set => Set(ref _notificationCustomization, value); }
		bool _showMessageClosedAndBlockDataItemWithSchedule; public bool ShowMessageClosedAndBlockDataItemWithSchedule { get => _showMessageClosedAndBlockDataItemWithSchedule; set => Set(ref _showMessageClosedAndBlockDataItemWithSchedule, value); }
		ApplicationTimelineCustomization _timeline; public ApplicationTimelineCustomization Timeline { get => _timeline; set => Set(ref _timeline, value); }
		bool _useGeolocation; public bool UseGeolocation { get => _useGeolocation; set => Set(ref _useGeolocation, value); }
	}

	public class ApplicationLogo : ObservableModel
	{
		string _squareImageUri; public string SquareImageUri { get => _squareImageUri; set => Set(ref _squareImageUri, value); }
		string _wideImageUri; public string WideImageUri { get => _wideImageUri; set => Set(ref _wideImageUri, value); }
	}

	/// <summary>
	/// Stored as its own entity and linked to an application by ApplicationId, not nested under
	/// Application; ApplicationUserNotification holds one of these for each user record.
	/// </summary>
	public class ApplicationNotification : EntityBaseExtended
	{
		string _parameterId; public string ParameterId { get => _parameterId; set => Set(ref _parameterId, value); }
		string _applicationId; public string ApplicationId { get => _applicationId; set => Set(ref _applicationId, value); }
		string _title; public string Title { get => _title; set => Set(ref _title, value); }
		string _description; public string Description { get => _description; set => Set(ref _description, value); }
		/// <summary>
		/// Takes the zero value of ApplicationNotificationType when it is never set.
		/// </summary>
		ApplicationNotificationType _type; public ApplicationNotificationType Type { get => _type; set => Set(ref _type, value); }
	}

	public class ApplicationNotificationCustomization : ObservableModel
	{
		bool _notifyUsingLocation; public bool NotifyUsingLocation { get => _notifyUsingLocation; set => Set(ref _notifyUsingLocation, value); }
		string _customTag; public string CustomTag { get => _customTag; set => Set(ref _customTag, value); }
	}

	/// <summary>
	/// Only an iOS store link is modelled, and Ios starts null.
	/// </summary>
	public class ApplicationPublicationStoreInfo : ObservableModel
	{
		ApplicationStoreLink _ios; public ApplicationStoreLink Ios { get => _ios; set => Set(ref _ios, value); }
	}

	/// <summary>
	/// Holds the Azure Notification Hubs name and connection string as two separate strings; this
	/// class pairs them but checks neither.
	/// </summary>
	public class ApplicationSettings : ObservableModel
	{
		string _azureNotificationHubName; public string AzureNotificationHubName { get => _azureNotificationHubName; set => Set(ref _azureNotificationHubName, value); }
		string _azureNotificationHubConnectionString; public string AzureNotificationHubConnectionString { get => _azureNotificationHubConnectionString; set => Set(ref _azureNotificationHubConnectionString, value); }
	}

	public class ApplicationStoreLink : ObservableModel
	{
		string _link; public string Link { get => _link; set => Set(ref _link, value); }
	}

	/// <summary>
	/// A single-level wrapper that puts the color scheme at Application.Style.ColorScheme.
	/// </summary>
	public class ApplicationStyle : ObservableModel
	{
		ApplicationColorScheme _colorScheme; public ApplicationColorScheme ColorScheme { get => _colorScheme; set => Set(ref _colorScheme, value); }
	}

	public class ApplicationTimelineCustomization : ObservableModel
	{
		public enum TimelineType
		{
			/// <summary>
			/// The values are Commom 0, Feed 1 and LandscapeBlackBackgroundWithCurvedEdges 2.
			/// horizontal and vertical are aliases, so horizontal equals Commom and vertical equals
			/// Feed. A switch statement cannot have case labels for both names of one value,
			/// because the compiler treats them as duplicate labels.
			/// </summary>
			Commom, Feed, LandscapeBlackBackgroundWithCurvedEdges, horizontal = Commom, vertical = Feed
		}
		/// <summary>
		/// Defaults to Commom, value 0, when it is never set or when the JSON leaves it out.
		/// </summary>
		ApplicationTimelineCustomization.TimelineType _type; public ApplicationTimelineCustomization.TimelineType Type { get => _type; set => Set(ref _type, value); }
	}
}
