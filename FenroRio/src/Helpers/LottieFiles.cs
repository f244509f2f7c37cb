/*
 * Lists Lottie animation JSON asset names as read-only static string properties. Each getter
 * returns the same bare file-name literal with no folder, and the class holds no instance state,
 * so the properties are read from the type itself.
 */
namespace FenroRio.Helpers
{
	public class LottieFiles
	{
		public static string CheckedConfirm => "lottie_checkedconfirm.json";
		public static string CreditCardScan => "lottie_creditcardscan.json";
		public static string QrScan => "lottie_qrscan.json";
		public static string ErrorConfirm => "lottie_errorconfirm.json";
		public static string LockAndKey => "lottie_lockandkey.json";
		public static string LockSecurity => "lottie_locksecurity.json";
		public static string Location => "lottie_location.json";
		public static string LatterError => "lottie_lattererror.json";
		/// <summary>
		/// Property names and file names differ in places: Hearth returns lottie_heart.json,
		/// ItenLoading returns lottie_load_many_itens.json and HorizontalLoading returns
		/// lottie_loading_horizontal.json, so search by the string when an asset is renamed.
		/// </summary>
		public static string Hearth => "lottie_heart.json";
		public static string MaterialLoad => "lottie_material_load.json";
		public static string LoadTransparent => "lottie_load_transparent.json";
		public static string LoadBackground => "lottie_load_background.json";
		public static string Phonological => "lottie_phonological.json";
		public static string DashboardLoading => "lottie_dashboard_loading.json";
		public static string ItenLoading => "lottie_load_many_itens.json";
		public static string UserItensLoading => "lottie_user_loading.json";
		public static string CalendarLoad => "lottie_calendar_load.json";
		public static string ShoppingCart => "lottie_shopping_cart.json";
		public static string Basket => "lottie_basket.json";
		public static string ShoppingBag => "lottie_shopping_bag.json";
		public static string Download => "lottie_download.json";
		public static string PartnerMoney => "lottie_partner_money.json";
		public static string ImageLoading => "lottie_image_loading.json";
		public static string HorizontalLoading => "lottie_loading_horizontal.json";
		public static string Signature => "lottie_signature.json";
		public static string NotificationBell => "lottie_notification_bell.json";
	}
}
