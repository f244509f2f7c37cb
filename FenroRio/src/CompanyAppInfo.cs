/*
 * Holds this build's client selection and branding settings. CompanyAppSelected picks one
 * CompanyApp value, which App.AppInfo and the views compare against to switch features on or off.
 * The constants give the app name, launcher and notification icon names, splash colour and
 * credentials. Both list properties build a new list on every read.
 */
using System;
using System.Collections.Generic;

namespace FenroRio
{
	public class CompanyAppInfo
	{
		public enum CompanyApp
        {
            FabricaApp,
            Customization,
            Local,
            Dev,

			// Client List
            Soldevo,
            Bravalio,
            Evrodex,
			BrireNix,
            Wellavio,
            VelbeVo,
            Dalvitor,
            Zalteto,
            ZendaNia,
            TalraVia,
            TelmeLin,
            GalroBex,
            SolleNo,
            Taltelor,
            IxsaTor,
            Bravebex,
            zenrofen,
            ALRILIX,
            Melvozo,
            Norrezo,
            Brinodor,
            Peltarel,
            Velvalia,
            DravaNor,
            IxteVik,
            LorreTo,
            MelveRo,
            NorbeVel,
            BrariTor,
            SocialClub,
            AluguelPizzaiolo,
            PrimeApp,
            Selridor,
            One,
            GalleTia,
            FENLARIA_DEV,
            FENLARIA_PROD,
            Zallevia,
            CompanyApp1,
            CompanyApp6
        }

        public static CompanyApp CompanyAppSelected = CompanyApp.zenrofen;
        public const string AppName = "ZENROFEN";
        public const string IcLauncherImageName = "ic_zenrofen_launcher";
        public const string IcNotificationImageName = "ic_zenrofen_notification";
        public const string AppId = "APP_ID_PLACEHOLDER";
        public const string AppSecret = "APP_SECRET_PLACEHOLDER";
        public const string SplashColor = "#17745B";
        /// <summary>
        /// True when the selection is the matching enum value, or when the runtime app name equals
        /// ZENDANIA exactly (ordinal, case-sensitive).
        /// </summary>
        public static bool IsZendania => CompanyAppSelected == CompanyApp.ZendaNia || App.AppInfo.Info.AppName.Equals("ZENDANIA");

        public static List<string> ChoiceAppList
		{
			get
			{
				// Never null: three ids are added only when IsZendania is true, and otherwise the
				// empty list is returned, which makes App.AppInfo.IsMultipleApplication false for
				// any selection other than FabricaApp.
				List <string> choiceAppList = new List<string>();

				if (IsZendania)
				{
					choiceAppList.Add("CHOICE_APP_ID_PLACEHOLDER_1");
					choiceAppList.Add("CHOICE_APP_ID_PLACEHOLDER_2");
					choiceAppList.Add("CHOICE_APP_ID_PLACEHOLDER_3");
				}

				return choiceAppList;
			}
        }

        public static string NaylahIdentityClientId
        {
			get
			{
				return "NAYLAH_IDENTITY_CLIENT_ID_PLACEHOLDER";
            }
        }

        public static List<string> IntroductionImages
        {
            get
            {
				// Five image names in display order, the last being the permission image.
				return new List<string>() { "introduction_zenrofen_1.jpg", "introduction_zenrofen_2.jpg",
											"introduction_zenrofen_3.jpg", "introduction_zenrofen_4.jpg",
											"introduction_permission.jpg" };
            }
        }

	}
}
