/*
 * Builds the address selection page: a list of the view model's addresses, a button below it for
 * registering a new address, and a switch in the navigation bar. The grid's star row gives the
 * list all leftover height, and the auto row sizes the button to its content. The switch chooses
 * between asking every time and keeping the last choice. Its two actions write the SavePickAddress
 * preference, and each write runs inside a callback passed to Vm.RequireAuthentication.
 */
using Xamarin.Forms;
using System;
using FenroRio.Helpers;
using FenroRio.Entities;
using FenroRio.Controls;
using FenroRio.Controls.CustomCells;
using static FenroRio.Helpers.Icon;
using FenroRio.ViewModels;
using FenroRio.Controls.Extras;
using FenroRio.Converters;

namespace FenroRio.Views
{
    public class AddressListPage : ContentPageDataBase<AddressListViewModel>
    {
        public override void OnCreate()
        {
            // RowSpacing 0 puts the button directly under the list, with no gap between the rows.
            var grid = new Grid
            {
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                },
                Children =
                {
                    { AddressesList(), 0, 0 },
                    { ButtonNewAddress(), 0, 1 },
                }
            };


            this.SetValue(NavigationPage.TitleViewProperty, SwitchSaveLastChoise());
            Title = "Selecione um endereço";
            this.SetContentLoader(grid, FenroRioContentLoader.LoaderType.WhiteSimple);
        }

        private View SwitchSaveLastChoise()
        {
            // The first entry ("Sempre perguntar") sets SavePickAddress to false and the second
            // ("Guardar esta escolha") sets it to true; the remaining arguments are passed through
            // as given.
            var switcherSaveLastChoiceOn = CustomSwitch.SetTextAndAction(new SwithTextAndAction
            {
                Text = "Sempre perguntar",
                Action = async () =>
                {
                    // The preference write sits inside the callback given to
                    // RequireAuthentication, so it only happens if that call invokes the callback.
                    await Vm.RequireAuthentication(async () =>
                    {
                        Services.NativeApiAccess.PreferenceService.SavePickAddress = false;
                    });
                }
            },
            new SwithTextAndAction
            {
                Text = "Guardar esta escolha",
                Action = async () =>
                {
                    await Vm.RequireAuthentication(async () =>
                    {
                        Services.NativeApiAccess.PreferenceService.SavePickAddress = true;
                    });

                }
            }, LayoutOptions.EndAndExpand, CustomLabelColor.OnPrimaryColor, CustomLabelColor.OnPrimaryColor, false);

            // The view model's RememberLastChoiceVisible flag shows or hides the whole switch.
            switcherSaveLastChoiceOn.SetBinding(IsVisibleProperty, CreateBinding(x => x.RememberLastChoiceVisible));

            return switcherSaveLastChoiceOn;
        }

        private View AddressesList()
        {
            var custonListView = new CustomListViewWithTitle(new DataTemplate(typeof(AddressCell)), "Selecione um endereço", FontAwesomeSolid.MapMarkedAlt);

            custonListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, CreateBinding(x => x.AddressList));
            custonListView.SetBinding(ListView.IsRefreshingProperty, CreateBinding(x => x.IsRefreshing));
            // Visibility is derived from AddressList itself through the converter, so it updates
            // with the list rather than depending on a separate flag.
            custonListView.SetBinding(IsVisibleProperty, CreateBinding(x => x.AddressList, converter: new HasItemOnListToVisibleConverter()));

            return custonListView;
        }

        private View ButtonNewAddress()
        {
            return new ButtonStackLayout
            {
                LabelButton = { Text = "Cadastrar Novo Endereço" },
                FontImageSource = { Glyph = FontAwesomeSolid.PlusCircle },
                Behaviors = { new TapViewBehavior { Command = new Command(async () => await Vm.NavigationService.NavigateAsync(new AddressEditPage())) } }
            };
        }

        public AddressListPage() : base(true)
        {

        }
    }
}
