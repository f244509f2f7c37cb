/*
 * Acts as the application bootstrapper. The constructor publishes the instance through
 * App.Current, installs the style kit, the culture and the Syncfusion license, and sets the
 * Android keyboard to resize the window. InitializeApp shows a splash page inside a navigation
 * page and then loads data through the resolved AppExtensionViewModel. ConfigurePrelaunchPhase
 * asks that same view model for authentication and, through a callback, replaces the navigation
 * root with the main master-detail shell. Services come from the DomainEvent container via
 * Resolve, and the nested AppInfo and DeviceInfo classes expose static build, branding,
 * environment and device values read mostly from CompanyAppInfo and Xamarin.Essentials.
 */
using Naylah.Xamarin.Common;
using Naylah.Xamarin.Services.UserDialogService;
using FenroRio.Services.Account;
using FenroRio.Services.Application;
using FenroRio.Services.Dialog;
using FenroRio.Services.DictionaryTranslate;
using FenroRio.Services.Signature;
using FenroRio.Styles;
using FenroRio.ViewModels;
using FenroRio.Views;
using FenroRio.Extensions;
using Naylah.Kernel;
using Naylah.Kernel.Events;
using Naylah.Xamarin.Services.NavigationService;
using Naylah.Xamarin.Services.UserInteraction;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using FenroRio.Common.AppShell;
using System.Globalization;
using FenroRio.Core.Data.DataModels;
using System.Net.Http;
using FenroRio.Services;
using FenroRio.Services.Push;
using FenroRio.Core;
using System.Reflection;
using System.Resources;
using Syncfusion.SfImageEditor.XForms;
using Syncfusion.Licensing;

namespace FenroRio
{
    public partial class App : BootStrapper
    {
        public App()
        {
            // Assigned first so that anything run during the rest of construction can already
            // reach the instance through App.Current.
            App.Current = this;

            this.StyleKit = new FenroRioStyleKit();
            SetCultureToBrazil();
            SyncfusionLicenseProvider.RegisterLicense("SYNCFUSION_LICENSE_KEY_PLACEHOLDER");

            // Makes the Android window shrink when the soft keyboard opens, so focused inputs stay
            // visible; this platform-specific setting only takes effect on Android.
            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.SetWindowSoftInputModeAdjust(this, Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Resize);

        }

        public static App Current
        {
            get; private set;
        }

        /// <summary>
        /// Hides the base StyleKit behind the concrete type; the getter uses as, so it returns null
        /// if the base holds a kit of any other type.
        /// </summary>
        public new FenroRioStyleKit StyleKit
        {
            get { return base.StyleKit as FenroRioStyleKit; }
            set { base.StyleKit = value; }
        }

        /// <summary>
        /// Any exception from the container is caught and default(T) is returned, which is null for
        /// reference types, so a failed lookup reaches the caller as a missing service rather than
        /// an error.
        /// </summary>
        public static T Resolve<T>()
        {
            try
            {
                return DomainEvent.Container.GetService<T>();
            }
            catch (Exception) { return default(T); }
        }

        /// <summary>
        /// Passes ConfigureAppPhase to RequireAuthentication as a callback, so the main shell is
        /// built from inside the view model's authentication flow rather than directly here.
        /// </summary>
        public async Task ConfigurePrelaunchPhase()
        {
             await Resolve<AppExtensionViewModel>().RequireAuthentication(
                async () => { this.ConfigureAppPhase(); }, true, true);
        }


        public async Task OpenSignModalPhase()
        {
            await NavigationService.NavigateModalAsync(new LandingCarouselPage(), null, true);
        }

        /// <summary>
        /// Builds the master-detail shell and makes it the navigation root, then subscribes the
        /// shell's handler to the Navigating event of the NavigationService as it stands after that
        /// call.
        /// </summary>
        public void ConfigureAppPhase()
        {
            FenroRio.Common.AppShell.MainMasterDetailPage mdp = new FenroRio.Common.AppShell.MainMasterDetailPage();
            this.NavigationServiceFactory(mdp);
            this.NavigationService.Navigating += mdp.NavigationService_Navigating;
        }

        /// <summary>
        /// Does nothing when the pending notification has a null or empty Id; otherwise it waits
        /// 100 ms before navigating to that notification's detail page.
        /// </summary>
        public async Task CheckNotification()
        {
            if (string.IsNullOrEmpty(NotificationDetailViewModel.NotificationData.Id))
                return;

            await Task.Delay(100);
            await NotificationDetailViewModel.NavigateToNotificationDetailIfAny();
        }

        /// <summary>
        /// Runs the base initialisation, then makes a splash page wrapped in a NavigationPage the
        /// navigation root, then loads data; any exception from these steps is shown through
        /// DialogExceptionService instead of reaching the caller.
        /// </summary>
        public override async Task InitializeApp()
        {
            try
            {
                await base.InitializeApp();
                NavigationServiceFactory(new NavigationPage(new SplashPage()));

				await Resolve<AppExtensionViewModel>().LoadData();
            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
        }

		/// <summary>
		/// Both overloads pass the page straight to the base implementation and return its result.
		/// </summary>
		public override INavigationService NavigationServiceFactory(MasterDetailPage page)
		{
			return base.NavigationServiceFactory(page);
		}

		public override INavigationService NavigationServiceFactory(NavigationPage page)
		{
			return base.NavigationServiceFactory(page);
		}

		/// <summary>
		/// Sets pt-BR as the default culture for threads with no culture set explicitly, so number
		/// and date formatting follow Brazilian conventions, and points the Syncfusion image editor
		/// at the resource set embedded in this assembly.
		/// </summary>
		private void SetCultureToBrazil()
		{
			CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("pt-BR");
			ImageEditorResourceManager.Manager = new ResourceManager("FenroRio.Resource.Syncfusion.SfImageEditor.XForms", typeof(App).GetTypeInfo().Assembly);
		}

		public class AppInfo
        {
			public static string AppId = "APP_ID_PLACEHOLDER";
            public static string AppSecret = "APP_SECRET_PLACEHOLDER";
            public static string NaylahIdentityClientId = CompanyAppInfo.NaylahIdentityClientId;
			public static string AgendaURL;
            public static bool OpenNotificationPage = false;

			/// <summary>
			/// True for the FabricaApp selection, or whenever ChoiceAppList has entries; that list
			/// is filled only when CompanyAppInfo.IsZendania is true, so for any other selection
			/// this returns false.
			/// </summary>
			public static bool IsMultipleApplication => CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.FabricaApp || CompanyAppInfo.ChoiceAppList?.Count > 0;

			public static class ExternalLoginInfo
            {
				public static bool UseExternalLogin
				{
					get
					{
						// Exactly three of the listed apps use an external login; every other
						// selection returns false.
						if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.Soldevo ||
							CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.Evrodex ||
						    CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.BrireNix )
							return true;
						else
							return false;
					}
				}

				public static string NaylahPasswordClaimName
				{
					get
					{
						// Chooses the claim name for the external password: one name for the first
						// external-login app, a shared name for the other two, and an empty string
						// for any other selection.
						if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.Soldevo)
							return "SoldevoPass";
						else if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.Evrodex || CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.BrireNix)
							return "PassEvrodex";
						else
							return "";
					}
				}

				public static bool AuthenticatedExternal { get; set; }
			}

			public static class Info
			{
				public static string Date => new DateTime(2019, 12, 6).ToPresentation();
				public static string AppName => Xamarin.Essentials.AppInfo.Name;
				public static string Build => Xamarin.Essentials.AppInfo.BuildString;
				public static string VersionString => Xamarin.Essentials.AppInfo.VersionString;
				public static string PackageName => Xamarin.Essentials.AppInfo.PackageName;
				public static string GooglePlayLink => $"https://play.google.com/store/apps/details?id={PackageName}";
				/// <summary>
				/// Maps the current service environment to a Portuguese label shown on the About
				/// page; any value not listed yields Custom.
				/// </summary>
				public static string Evironment
				{
					get
					{
						switch (Core.FenroRioServiceExt.CurrentEnvironment)
						{
							case FenroRio.Services.FenroRioServiceAccess.EnvironmentsTypes.Test:
								return "Testes";
							case FenroRio.Services.FenroRioServiceAccess.EnvironmentsTypes.Production:
								return "Produção";
							case FenroRio.Services.FenroRioServiceAccess.EnvironmentsTypes.Dev:
								return "Desenvolvimento";
							case FenroRio.Services.FenroRioServiceAccess.EnvironmentsTypes.Quality:
								return "Homologação";
							default:
								return "Custom";
						}
					}
				}
			}

			public static class CustomizationInfo
			{
				public static bool NeedAppUserGroup 
				{ 
					get {
						if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.TelmeLin)
							return true;

						return false;
					}
				}
			}

			public class Identity
			{
				public const string NaylahIdentityUri = "https://sso.identity.naylah.co";
			}

			public class Android
			{
				public static string GoogleAPIProjectNumber = "GOOGLE_API_PROJECT_NUMBER_PLACEHOLDER";
			}

			public class FactoryAppInfo
            {
				public string Name { get; set; }
				public string AppId { get; set; }
				public string AppSecret { get; set; }
			}

            public static class Configuration
            {
                public static Identity Identity;
                public static Android Android;
            }

            /// <summary>
            /// Both values are resolved from the container on every read and are not cached;
            /// CurrentUser is null when there is no current account.
            /// </summary>
            public static FenroRio.Core.Data.DataModels.Application CurrentApplication => App.Resolve<ApplicationService>().CurrentApplication;
			public static ApplicationUser CurrentUser => App.Resolve<AccountService>().CurrentAccount?.User;
		}

		public class DeviceInfo
		{
			public static string Manufacturer => Xamarin.Essentials.DeviceInfo.Manufacturer;
			public static string Model => Xamarin.Essentials.DeviceInfo.Model;
			public static string ManufacturerAndModel => Manufacturer + " " + Model;
			public static string DeviceName => Xamarin.Essentials.DeviceInfo.Name;
			public static string Version => Xamarin.Essentials.DeviceInfo.VersionString;
			public static Xamarin.Essentials.DevicePlatform Platform => Xamarin.Essentials.DeviceInfo.Platform;
			/// <summary>
			/// Platform and version are joined by a single space, so a platform of Android with
			/// version 10 gives "Android 10".
			/// </summary>
			public static string PlatformAndVersion => Platform.ToString() + " " + Version;
			public static Xamarin.Essentials.DeviceIdiom Idiom => Xamarin.Essentials.DeviceInfo.Idiom;
			public static Xamarin.Essentials.DeviceType Type => Xamarin.Essentials.DeviceInfo.DeviceType;

			/// <summary>
			/// Both compare the Xamarin.Forms runtime platform string with the matching Device
			/// constant.
			/// </summary>
			public static bool IsiOS => Xamarin.Forms.Device.RuntimePlatform == Device.iOS;
			public static bool IsAndroid => Xamarin.Forms.Device.RuntimePlatform == Device.Android;
		}
	}
}
