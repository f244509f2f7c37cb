/*
 * Builds an address-editing screen whose controls are all bound to an AddressEditViewModel,
 * reached through Vm. OnCreate puts a device-location shortcut in the title bar. Below it, a
 * scrollable column holds a place search box with its result list, the base address form and an
 * optional extra-info form, with a save button under the scroll area. Typing in the search box
 * flips the view model's visibility flags and calls GetPlacesByName. Tapping a result hands the
 * prediction's PlaceId to SetPlaceDetail, and the form fields bind to properties of
 * Vm.CurrentAddress. GooglePlaceCell draws each prediction row as a marker icon next to its
 * description.
 */
using System;
using FenroRio.Helpers;
using static FenroRio.Helpers.Icon;
using FenroRio.Controls.Extras;
using FenroRio.Controls;
using Xamarin.Forms;
using FenroRio.ViewModels;
using FenroRio.Services.ExternalDependence.Location;
using Naylah.Xamarin.Extensions;
using FenroRio.ExtensionsMethods;

namespace FenroRio.Views
{
    public class AddressEditPage : ContentPageDataBase<AddressEditViewModel>
    {
        public override void OnCreate()
        {
            // The title view is assigned directly rather than bound, so the location shortcut sits
            // in the navigation bar whenever that bar is shown.
            SetValue(NavigationPage.TitleViewProperty, SearchByActualLocation());

            // The bar's presence follows UseMyLocationVisible one way. When the search box holds
            // text that flag is set false, which hides the bar and the location shortcut with it.
            SetBinding(NavigationPage.HasNavigationBarProperty, CreateBinding(x => x.UseMyLocationVisible, BindingMode.OneWay));

            // Row 0 takes the remaining height (Star) for the scroll view, and row 1 is sized to
            // its content (Auto) for the save button.
            var grid = new Grid()
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            var stackLayout = new StackLayout()
            {
                Children =
                {
                    SearchByAddressName(),
                    BaseInfo(),
                    ExtraInfo()
                }
            };

            // Only the stack is placed in the scroll view, so the save button added to row 1 stays
            // put while the forms scroll.
            var scroll = stackLayout.ToScrollView();

            grid.Children.Add(scroll, 0, 0);
            grid.Children.Add(ButtonSave(), 0, 1);

            this.SetContentLoader(grid, FenroRioContentLoader.LoaderType.WhiteSimple);
        }

        View SearchByActualLocation()
        {
            var messageStackLayout = new StackLayout()
            {
                Margin = new Thickness(0,0,10, 0),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End,
                Children =
                      {
                          new CustomImageIcon(Helpers.Icon.FontAwesomeSolid.MapMarkerAlt, IconColor.OnPrimaryColor),
                          new CustomLabel(new CustomLabelParameter()
                          {
                               Text = "Usar a minha localização atual",
                               FontColor = CustomLabelColor.OnPrimaryColor,
                               FontType = FontHelper.FontType.SemiBold
                          })
                      }
            };

            // The behavior is attached to the whole horizontal stack, so a tap on either the icon
            // or the label runs the command.
            messageStackLayout.Behaviors.Add(new TapViewBehavior()
            {
                Command = new Command(() =>
                {
                    // The command gets false as its parameter; how it reads that value is up to
                    // the view model.
                    Vm.SearchAdressByDeviceLocationCommand.Execute(false);
                })
            });

            return messageStackLayout;
        }

        View SearchByAddressName()
        {
            // One entry drives two searches: pressing the Search return key runs the zip-code
            // command, and every text change runs a place-name lookup.
            var name = new CustomEntry(new CustomEntryParameter())
            {
                ReturnType = ReturnType.Search,
                ReturnCommand = new Command(() =>
                {
                    Vm.SearchAdressByZipCodeCommand.Execute(null);
                })
            };

            name.SetBinding(Entry.TextProperty, CreateBinding(vm => vm.CepSearchText));

            // With text present, the results list is shown and the zip-code and location options
            // are hidden. With null or empty text the lifted comparison is false, so the else
            // branch reverses them. For example, typing "R" shows results, and clearing the box
            // back to "" hides them.
            name.TextChanged += async (sender, e) =>
            {
                if (e?.NewTextValue?.Length > 0)
                {
                    Vm.ResultByAddressVisible = true;
                    Vm.SearchByZipCodeVisible = false;
                    Vm.UseMyLocationVisible = false;

                    // Each change with text starts a new GetPlacesByName call carrying the full
                    // current text, such as "Ru" and then "Rua". This handler only awaits its own
                    // call.
                    await Vm.GetPlacesByName(e.NewTextValue);
                }
                else
                {
                    Vm.SearchByZipCodeVisible = true;
                    Vm.UseMyLocationVisible = true;
                    Vm.ResultByAddressVisible = false;
                }
            };

            var text = new CustomSfTextInputLayout(name, "Digite um endereço ou local", 0) { HelperText = "Exemplo: Rua XV de novembro" };

            var frame = new CustomFrame(text, "Buscar por um endereço ou local", true, Helpers.Icon.FontAwesomeSolid.Search, false);

            // With RecycleElement, cells are reused across items, so GooglePlaceCell fills its
            // content only through bindings.
            var list = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                ItemTemplate = new DataTemplate(typeof(GooglePlaceCell)),
                HasUnevenRows = true
            };

            list.SetBinding(ListView.ItemsSourceProperty, CreateBinding(x => x.Places));
            list.SetBinding(ListView.IsRefreshingProperty, CreateBinding(x => x.IsRefreshing));
            // The list's visibility follows ResultByAddressVisible, the flag the TextChanged
            // handler above sets.
            list.SetBinding(ListView.IsVisibleProperty, CreateBinding(x => x.ResultByAddressVisible));

            list.ItemTapped += List_ItemTapped;

            var mainStackLayout = new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    frame,
                    list
                }
            };

            return mainStackLayout;
        }

        /// <summary>
        /// Event handlers must return void, hence async void. The tapped item is read as a
        /// prediction, and its PlaceId goes to SetPlaceDetail.
        /// </summary>
        async void List_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var place = e.Item as GooglePlaceAutoCompletePrediction;

            await Vm.SetPlaceDetail(place.PlaceId);
        }

        View BaseInfo()
        {
            // Each entry's Text is bound to a field of Vm.CurrentAddress, so typed values and
            // values set by the view model go through the same properties.
            var city = new CustomEntry()
            {
                ReturnType = ReturnType.Next
            };
            city.SetBinding(Entry.TextProperty, CreateBinding(vm => vm.CurrentAddress.City));

            var state = new CustomEntry()
            {
                ReturnType = ReturnType.Next
            };
            state.SetBinding(Entry.TextProperty, CreateBinding(vm => vm.CurrentAddress.StateProvince));

            var address = new CustomEntry()
            {
                ReturnType = ReturnType.Next
            };
            address.SetBinding(Entry.TextProperty, CreateBinding(vm => vm.CurrentAddress.AddressLine1));

            var neighborhood = new CustomEntry()
            {
                ReturnType = ReturnType.Next
            };
            neighborhood.SetBinding(Entry.TextProperty, CreateBinding(vm => vm.CurrentAddress.District));

            // The number field takes a numeric keyboard and at most 6 characters.
            var number = new CustomEntry()
            {
                ReturnType = ReturnType.Next,
                Keyboard = Keyboard.Numeric,
                MaxLength = 6
            };
            number.SetBinding(Entry.TextProperty, CreateBinding(vm => vm.CurrentAddress.Number));

            var postalCode = new CustomEntry()
            {
                Keyboard = Keyboard.Numeric,
                MaxLength = 10
            };

            // The return-key chain runs city, state, street, neighborhood, postal code, then
            // number, which matches the order the fields are displayed. The number entry has no
            // ReturnCommand, so pressing return there moves focus nowhere.
            city.ReturnCommand = new Command(() =>
            {
                state.Focus();
            });

            state.ReturnCommand = new Command(() =>
            {
                address.Focus();
            });

            address.ReturnCommand = new Command(() =>
            {
                neighborhood.Focus();
            });

            neighborhood.ReturnCommand = new Command(() =>
            {
                postalCode.Focus();
            });

            postalCode.ReturnCommand = new Command(() =>
            {
                number.Focus();
            });

            // This binding is set after the return commands; the order makes no difference,
            // because the commands only move focus.
            postalCode.SetBinding(Entry.TextProperty, CreateBinding(vm => vm.CurrentAddress.PostalCode));

            var stackLayout = new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    new CustomSfTextInputLayout(city, "Cidade", 0),
                    new CustomSfTextInputLayout(state, "Estado", 0),
                    new CustomSfTextInputLayout(address, "Rua", 0),
                    new CustomSfTextInputLayout(neighborhood, "Bairro", 0),
                    new CustomSfTextInputLayout(postalCode, "CEP", 0),
                    new CustomSfTextInputLayout(number, "Número *", 6) { HelperText = "Obrigatório" }
               }
            };

            var frame = new CustomFrame(stackLayout, "Endereço", true, Helpers.Icon.FontAwesomeSolid.MapMarkedAlt, false);            

            // When FormsVisible is false the whole address frame is hidden, including fields that
            // already hold values.
            frame.SetBinding(VisualElement.IsVisibleProperty, CreateBinding(vm => vm.FormsVisible));

            return frame;
        }

        View ExtraInfo()
        {
            var store = new CustomEntry()
            {
                ReturnType = ReturnType.Next
            };
            // The "Loja / Apartamento / Bloco" entry writes into NumberComplement.
            store.SetBinding(Entry.TextProperty, CreateBinding(vm => vm.CurrentAddress.NumberComplement));

            var reference = new CustomEntry()
            {
                ReturnType = ReturnType.Next
            };
            reference.SetBinding(Entry.TextProperty, CreateBinding(vm => vm.CurrentAddress.ReferencePoint));

            var referenceCustomSfEntry = new CustomSfTextInputLayout(reference, "Ponto de Referência", 0);

            // The reference and identity fields are hidden on their own when ExtraInfoVisible is
            // false. The complement field stays visible whenever the frame itself is.
            referenceCustomSfEntry.SetBinding(VisualElement.IsVisibleProperty, CreateBinding(vm => vm.ExtraInfoVisible));

            var identity = new CustomEntry()
            {
                ReturnType = ReturnType.Next
            };
            identity.SetBinding(Entry.TextProperty, CreateBinding(vm => vm.CurrentAddress.IdentityName));

            var identityCustomSfEntry = new CustomSfTextInputLayout(identity, "Identificação (Ex: Casa/Trabalho)", 0);

            identityCustomSfEntry.SetBinding(VisualElement.IsVisibleProperty, CreateBinding(vm => vm.ExtraInfoVisible));

            // Return moves from complement to reference to identity. The identity entry has no
            // ReturnCommand.
            store.ReturnCommand = new Command(() =>
            {
                reference.Focus();
            });

            reference.ReturnCommand = new Command(() =>
            {
                identity.Focus();
            });

            // Latitude and longitude are disabled and bound OneWay, so they display
            // CurrentAddress.Location but never write back to it.
            var latitude = new CustomEntry()
            {
                IsEnabled = false
            };
            latitude.SetBinding(Entry.TextProperty, CreateBinding(vm => vm.CurrentAddress.Location.Latitude, BindingMode.OneWay));

            var longitude = new CustomEntry()
            {
                IsEnabled = false
            };
            longitude.SetBinding(Entry.TextProperty, CreateBinding(vm => vm.CurrentAddress.Location.Longitude, BindingMode.OneWay));

            var stackLayout = new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    new CustomSfTextInputLayout(store, "Loja / Apartamento / Bloco", 0) { HelperText = "Caso possua, é muito importante colocar" },
                    referenceCustomSfEntry,
                    identityCustomSfEntry,
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children =
                        {
                            new CustomSfTextInputLayout(latitude, "Latitude", 0),
                            new CustomSfTextInputLayout(longitude, "Longitude", 0)
                        }
                    }
                }
            };

            var frame = new CustomFrame(stackLayout, "Informações Extra (Opcional)", true, Helpers.Icon.FontAwesomeSolid.PlusCircle, false);

            // This frame shares the FormsVisible flag with the base address frame, so both appear
            // and disappear together.
            frame.SetBinding(VisualElement.IsVisibleProperty, CreateBinding(vm => vm.FormsVisible));

            return frame;
        }

        View ButtonSave()
        {
            var buttonSave = new ButtonStackLayout();
            buttonSave.LabelButton.Text = "Salvar";
            // Tapping anywhere on the button layout runs SaveAddressCommand with a null parameter.
            buttonSave.Behaviors.Add(new TapViewBehavior()
            {
                Command = new Command(() =>
                {
                    Vm.SaveAddressCommand.Execute(null);
                })
            });

            // The button's visibility is driven separately by SaveButtonVisible rather than by
            // FormsVisible.
            buttonSave.SetBinding(VisualElement.IsVisibleProperty, CreateBinding(x => x.SaveButtonVisible));

            return buttonSave;
        }

        /// <summary>
        /// The base is told to hide the navigation bar. OnCreate also binds
        /// HasNavigationBarProperty to UseMyLocationVisible.
        /// </summary>
        public AddressEditPage() : base(hideNavigationBar: true)
        {
        }
    }

    /// <summary>
    /// The cell has an Auto column sized to the marker icon and a Star column in which the
    /// description takes the rest of the width. With the list's HasUnevenRows, long descriptions
    /// can make a row taller.
    /// </summary>
    public class GooglePlaceCell : ViewCell
    {
        public GooglePlaceCell()
        {
            var gridPrinci = new Grid 
            { 
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                }
            };          

            var titleLabel = new CustomLabel(new CustomLabelParameter()
            {
                FontSize = CustomLabelFontSize.Small,
                FontType = FontHelper.FontType.SemiBold
            });

            // The typed binding reads Description from a GooglePlaceAutoCompletePrediction, the
            // same type List_ItemTapped expects from the tapped item.
            titleLabel.SetBinding(Label.TextProperty, Binding.Create<GooglePlaceAutoCompletePrediction>(o => o.Description));

            gridPrinci.Children.Add(new CustomImageIcon(Helpers.Icon.FontAwesomeSolid.MapMarkerAlt, IconColor.Accent, NamedSize.Small), 0, 0);
            gridPrinci.Children.Add(titleLabel, 1, 0);

            var frame = new CustomFrameSimple()
            {
                HasShadow = false,
                Content = gridPrinci
            };

            View = frame;
        }
    }
}
