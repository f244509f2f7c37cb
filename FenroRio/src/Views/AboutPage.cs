/*
 * Builds the About screen in OnCreate from toolbar items bound to AboutViewModel commands and a
 * settings-style TableView made of four sections returned by helper methods. The company section
 * binds its labels to the view model, so those labels follow later changes. The technology, app
 * and device sections read static values once while the page is built. Every section takes its
 * header colour from App.Current.StyleKit.
 */
using Xamarin.Forms;
using Naylah.Xamarin.Controls.View.CardSetView;
using FenroRio.ViewModels;
using FenroRio.Controls;
using FenroRio.Helpers;

namespace FenroRio.Views
{
	public class AboutPage : ContentPageDataBase<AboutViewModel>
	{
		public AboutPage() : base(true)
		{
		}

		public override void OnCreate()
		{
			this.Title = "Sobre o Aplicativo";

			// Each toolbar item gets a font-icon image, and its Command is bound to a view model
			// command; an item is shown only once it is added to ToolbarItems.
			var ToolbarItemCall = new ToolbarItem
			{
				IconImageSource = new CustomFontImageSource(FenroRio.Helpers.Icon.FontAwesomeSolid.Phone),
				Text = "Ligar"
			};
			ToolbarItemCall.SetBinding(MenuItem.CommandProperty, CreateBinding((AboutViewModel vm) => vm.CallCommand));
			var ToolbarItemLocation = new ToolbarItem
			{
				IconImageSource = new CustomFontImageSource(FenroRio.Helpers.Icon.FontAwesomeSolid.LocationArrow),
                Text = "Localização"
            };
			ToolbarItemLocation.SetBinding(MenuItem.CommandProperty, CreateBinding((AboutViewModel vm) => vm.FindLocationCommand));
			var ToolbarItemWhatsapp = new ToolbarItem
			{
				IconImageSource = new CustomFontImageSource(FenroRio.Helpers.Icon.FontAwesomeBrands.Whatsapp, type: IconHelper.FontAwesomeType.brand),
				Text = "Whatsapp"
			};
			ToolbarItemWhatsapp.SetBinding(MenuItem.CommandProperty, CreateBinding((AboutViewModel vm) => vm.OpenWhatsappCommand));
            var ToolbarItemSite = new ToolbarItem
            {
                IconImageSource = new CustomFontImageSource(FenroRio.Helpers.Icon.FontAwesomeBrands.InternetExplorer, type: IconHelper.FontAwesomeType.brand),
                Text = "Site"
            };
            ToolbarItemSite.SetBinding(MenuItem.CommandProperty, CreateBinding((AboutViewModel vm) => vm.OpenSiteCommand));


            // Toolbar order follows insertion order: Site, then Location, then WhatsApp when it is
            // shown.
            ToolbarItems.Add(ToolbarItemSite);
            ToolbarItems.Add(ToolbarItemLocation);

            // WhatsApp is left out for two of the listed apps and added for every other selection.
            if(  CompanyAppInfo.CompanyAppSelected != CompanyAppInfo.CompanyApp.Evrodex && CompanyAppInfo.CompanyAppSelected != CompanyAppInfo.CompanyApp.BrireNix )
                ToolbarItems.Add(ToolbarItemWhatsapp);
            
            // TableIntent.Settings gives the grouped settings look, and the sections appear in the
            // order listed.
            this.Content =
			new TableView()
			{
				Root = new TableRoot
				{
					CompanyInfo(),
					TechnologyInfo(),
					AppInfo(),
					DeviceInfo()
				},
				Intent = TableIntent.Settings,
			};

			// Thickness(10, 0) puts 10 on the left and right and 0 on the top and bottom.
			this.Padding = new Thickness(10, 0);
		}

		TableSection CompanyInfo()
		{
			// One parameter object is shared by the three labels, so all of them use the secondary
			// colour, and only their bound text differs.
			var customLabelParameter = new CustomLabelParameter { FontColor = CustomLabelColor.Secondary };
			var lbl_Company_Name = new CustomLabel(customLabelParameter);
			lbl_Company_Name.SetBinding(CustomLabel.TextProperty, CreateBinding((AboutViewModel x) => x.CompanyName));
            var lbl_Company_Address = new CustomLabel(customLabelParameter);
			// These binding paths go through the view model's address and phone objects to their
			// formatted text.
			lbl_Company_Address.SetBinding(CustomLabel.TextProperty, CreateBinding((AboutViewModel x) => x.CurrentAdress.FullAddress));
			var lbl_Comany_Phone = new CustomLabel(customLabelParameter);
			lbl_Comany_Phone.SetBinding(CustomLabel.TextProperty, CreateBinding((AboutViewModel x) => x.CurrentPhone.FullPhone));

            TableSection section =
			new TableSection("Desenvolvido por")
            {
				new ViewCell
				{
					View = lbl_Company_Name
				},
                new ViewCell
                {
                    View = lbl_Company_Address
                },
                new ViewCell
                {
                    View = lbl_Comany_Phone
                },
            };
            // Each section sets its header colour from the app style kit in the same way.
            section.TextColor = App.Current.StyleKit.PrimaryTextColorWithDarkSupport;
            return section;
        }

		TableSection TechnologyInfo()
		{
			TableSection section =
				new TableSection("Tecnologia")
				{
					new ViewCell
					{
						View = new CustomLabel(new CustomLabelParameter{
                            Text = "FabricaApp by Dornerex Solutions", 

                            FontColor = CustomLabelColor.Secondary })
					},
					new ViewCell
					{
						View = new CustomLabel(new CustomLabelParameter{ Text = $"Xamarin Forms 4.0 by Microsoft", FontColor = CustomLabelColor.Secondary })
					}
				};
			section.TextColor = App.Current.StyleKit.PrimaryTextColorWithDarkSupport;
			return section;
		}

		TableSection AppInfo()
		{
			TableSection section =
				new TableSection("Informações do App")
				{
					new ViewCell
					{
						// Values are interpolated once, when the section is built, so they do not
						// update while the page is open.
						View = new CustomLabel(new CustomLabelParameter{Text = $"Nome: {App.AppInfo.Info.AppName}", FontColor = CustomLabelColor.Secondary})
					},
					new ViewCell
					{
						View = new CustomLabel(new CustomLabelParameter{Text = $"Build: {App.AppInfo.Info.Build}", FontColor = CustomLabelColor.Secondary})
					},
					new ViewCell
					{
						View = new CustomLabel(new CustomLabelParameter{Text = $"Versão: {App.AppInfo.Info.VersionString}", FontColor = CustomLabelColor.Secondary})
					},
					new ViewCell
					{
						View = new CustomLabel(new CustomLabelParameter{Text = $"Data: {App.AppInfo.Info.Date}", FontColor = CustomLabelColor.Secondary})
					},
					new ViewCell
					{
						View = new CustomLabel(new CustomLabelParameter{Text = $"Pacote: {App.AppInfo.Info.PackageName}", FontColor = CustomLabelColor.Secondary})
					},
					new ViewCell
					{
						View = new CustomLabel(new CustomLabelParameter{Text = $"Ambiente: {App.AppInfo.Info.Evironment}", FontColor = CustomLabelColor.Secondary})
					}
				};
			section.TextColor = App.Current.StyleKit.PrimaryTextColorWithDarkSupport;
			return section;
		}

		TableSection DeviceInfo()
		{
			TableSection section =
				new TableSection("Homologado para")
				{
					new ViewCell
					{
						// The two device lines combine manufacturer with model and platform with
						// version, each pair joined by a space.
						View = new CustomLabel(new CustomLabelParameter{Text = $"{App.DeviceInfo.ManufacturerAndModel}", FontColor = CustomLabelColor.Secondary})
							
					},
					new ViewCell
					{
						View = new CustomLabel(new CustomLabelParameter{Text = $"{App.DeviceInfo.PlatformAndVersion}", FontColor = CustomLabelColor.Secondary})
					},

				};
			section.TextColor = App.Current.StyleKit.PrimaryTextColorWithDarkSupport;
			return section;
		}
	}
}
