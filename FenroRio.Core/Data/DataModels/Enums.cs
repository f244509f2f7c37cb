/*
 * Holds the shared enums for the data models. Where two names share one value they are aliases of
 * the same member. If these enums are serialized as numbers, reordering members changes the
 * meaning of stored values.
 */
namespace FenroRio.Core.Data.DataModels
{
	public enum ApplicationNotificationType
	{
		NewSignedUp, System, Publication, Message
	}

	public enum CollaboratorUserLevelIdentityReference
	{
		MobileAppUser, Email
	}

	public enum CollaboratorUserLevelType
	{
		Manager, Owner, Interested
	}

	public enum CustomizationReferencyDescription
	{
		PlaceOfPublication
	}

	public enum DataItemMediaType
	{
		Image, Document
	}

	public enum FinancialRequestItemParentType
	{
		Product, Variation, Booking, CurrentDataItem
	}

	public enum FinancialRequestStatus
	{
		Open, New, Closed, Completed, Canceled, All, SolicitacaoPendente, SolicitacaoFinalizada, EmRota, Cancelada, Send, Opened, InProgress, Finished, Awaiting, None, Progress, Cancelled, Approved
	}

	public enum FinancialRequestType
	{
		Order
	}

	public enum FontNameType
	{
		Awesome, FontAwesomeSolid
	}

	public enum FontType
	{
		Solid, Brand, FontAwesome, FontAwesomeBrands
	}

	public enum IndicationIdentityType
	{
		Phone, Email, Mobile
	}

	public enum NavigationType
	{
		/// <summary>
		/// DataItemList equals Tag and InPlace equals DataItem, so comparisons between the paired
		/// names are true. Which of the two names ToString returns is not defined.
		/// </summary>
		Tag, DataItem, Listing, ListingByCurrentApplicationUser, Edit, DataItemList = Tag, InPlace = DataItem
	}

	public enum PageNameType
	{
		Group, UserFavoriteOrder, UserRecentOrder, DataItem, Feed, Tag, PopularStores, MyCompany, DataItemSearch, LocationSearch, Dashboard, Logout, SelectCategory, Config, About, UserPreference, Account, ApplicationDescription, WebView, DataItemListBy, WhatsApp, Appointment, FinancialRequest, Notification, Invited, TermsOfUse, Custom,
		/// <summary>
		/// Each alias on this line takes the value of the member it names, so Groups equals Group
		/// and UserFavorites equals UserFavoriteOrder.
		/// </summary>
		DataItemList = DataItem, Groups = Group, WebFeed = Feed, UserFavorites = UserFavoriteOrder, RecentRequests = UserRecentOrder, TagsList = Tag
	}

	public enum PageOrderType
	{
		Ascending, Descending, Alphabetical, Apphabetical, Event, Nearest, Rating, Date,
		/// <summary>
		/// Near, BestRating and Recent equal Nearest, Rating and Date. Near_Recent equals
		/// Apphabetical, not Near or Recent.
		/// </summary>
		Near = Nearest, BestRating = Rating, Recent = Date, Near_Recent = Apphabetical
	}

	public enum PhoneNumberType
	{
		Mobile
	}

	public enum ProfileField
	{
		Identify, Endereco, Telefone
	}

	public enum PublicationTargetType
	{
		Profile, Feed, DataItem
	}

	public enum SpecialMedia
	{
		/// <summary>
		/// The leading underscore is needed because a C# identifier cannot start with a digit.
		/// </summary>
		NotApplicable, Normal, _360
	}

	public enum UserReferenceType
	{
		InternalApplicationUser, ApplicationUser
	}
}
