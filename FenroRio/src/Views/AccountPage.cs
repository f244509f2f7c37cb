/*
 * Builds an account-editing form whose inputs bind to an AccountViewModel and saves through a
 * toolbar button. OnCreate stacks the form's sections inside a scroll view. Each section builder
 * returns a framed block. Most inputs bind either to the view model's CurrentApplicationUser or to
 * the AccountService.CurrentAccount.User path. The billing-address block pairs a free-text place
 * search with manual address fields: typing toggles visibility flags on the view model and fetches
 * matching places, and tapping a result passes its place id back to the view model. Return keys
 * move focus from one entry to the next within each section.
 */
using System;
using FenroRio.Services.ExternalDependence.Location;
using FenroRio.Controls;
using FenroRio.Helpers;
using FenroRio.ViewModels;
using Naylah.Xamarin.Extensions;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;

namespace FenroRio.Views
{
    /// <summary>
    /// Vm and CreateBinding come from the generic base page. CreateBinding takes a lambda over the
    /// view model, so every property path used below is resolved against AccountViewModel.
    /// </summary>
    public class AccountPage : ContentPageDataBase<AccountViewModel>
    {
        /// <summary>
        /// Builds the whole page; every control is created and bound here rather than in XAML.
        /// </summary>
        public override void OnCreate()
        {
            Title = "Editar Informações";

            var accountInfo = Vm.CurrentApplicationUser;

            // The Save button does no work of its own; tapping it runs whatever SaveAccountCommand
            // does on the view model.
            ToolbarItems.Add(new ToolbarItem
            {
                IconImageSource = new CustomFontImageSource(Helpers.Icon.FontAwesomeSolid.Save, IconColor.OnPrimaryColor),
                Text = "Salvar"
            }.Assign(v => v.SetBinding(MenuItem.CommandProperty, CreateBinding(vm => vm.SaveAccountCommand))));

            var layout = new StackLayout();

            // Sections appear top to bottom in exactly this call order, so reordering these lines
            // reorders the form.
            layout.Children.Add(BaseInfo());
            layout.Children.Add(DocumentInfo());
            layout.Children.Add(ContactInfo());
            layout.Children.Add(ExtraInfo());
            layout.Children.Add(BillingAddressInfo());
            layout.Children.Add(SocialMediaInfo());

            // The long form is wrapped in a scroll view so it stays reachable on small screens.
            Content = layout.ToScrollView();
        }

        private View BaseInfo()
        {
            // Name fields pass BindingMode.TwoWay explicitly. Several later bindings pass no mode,
            // so their direction depends on CreateBinding's default. Later sections also bind
            // through AccountService.CurrentAccount.User rather than CurrentApplicationUser.
            var nameEntry = new CustomEditor().Assign(v => v.SetBinding(Editor.TextProperty,
                CreateBinding(vm => vm.CurrentApplicationUser.FirstName, BindingMode.TwoWay)));
            var lastNameEntry = new CustomEditor().Assign(v => v.SetBinding(Editor.TextProperty,
                CreateBinding(vm => vm.CurrentApplicationUser.LastName, BindingMode.TwoWay)));

            var layout = new StackLayout();

            layout.Children.Add(new CustomSfTextInputLayout(nameEntry, "Nome"));
            layout.Children.Add(new CustomSfTextInputLayout(lastNameEntry, "Sobrenome"));

            return new CustomFrame(layout, "Informações", iconLeft: Helpers.Icon.FontAwesomeSolid.UserAlt);
        }

        private View DocumentInfo()
        {
            // The mask has 11 digit slots plus 3 separators, 14 characters in all, which matches
            // the 14 passed with the input layout below. The entry's visibility follows
            // IdentityVisible, and its placeholder text follows IdentityDocumentDescription.
            var cpfEntry = new CustomEntry(new CustomEntryParameter
            {
                Mask = "XXX.XXX.XXX-XX",
                Keyboard = Keyboard.Numeric
            }).Assign(v => v.SetBinding(Entry.TextProperty,
                CreateBinding(vm => vm.AccountService.CurrentAccount.User.DocumentIdentifier, BindingMode.TwoWay))).Assign(v => v.SetBinding(
                VisualElement.IsVisibleProperty, CreateBinding(vm => vm.IdentityVisible))).Assign(v => v.SetBinding(Entry.PlaceholderProperty, CreateBinding(x=>x.IdentityDocumentDescription)));

            var stack = new StackLayout();
            stack.Children.Add(new CustomSfTextInputLayout(cpfEntry, "CPF", 14));

            return new CustomFrame(stack, "Documentos", iconLeft: Helpers.Icon.FontAwesomeSolid.IdCard);
        }

        private View ContactInfo()
        {
            // The initial "55" is set before the binding is attached, so the bound IDD value can
            // replace it as soon as the binding takes effect. MaxLength caps input at 5
            // characters.
            var isoCountry = new CustomEntry()
            {
                ReturnType = ReturnType.Next,
                Keyboard = Keyboard.Numeric,
                MaxLength = 5,
                Text="55"
            }.Assign(v => v.SetBinding(Entry.TextProperty, CreateBinding(x=>x.AccountService.CurrentAccount.User.Phone.IDD)));
            // The area code is limited to 2 characters.
            var dddNumber = new CustomEntry()
            {
                ReturnType = ReturnType.Next,
                Keyboard = Keyboard.Numeric,
                MaxLength = 2,
                
            }.Assign(v => v.SetBinding(Entry.TextProperty, CreateBinding(x=>x.AccountService.CurrentAccount.User.Phone.DDD)));
            var number = new CustomEntry()
            {
                ReturnType = ReturnType.Send,
                Keyboard = Keyboard.Numeric,
                MaxLength = 13
            }.Assign(v => v.SetBinding(Entry.TextProperty, CreateBinding(x=>x.AccountService.CurrentAccount.User.Phone.PhoneNumber)));

            // Return on DDI moves focus to DDD, and Return on DDD moves it to the number. The
            // number entry shows a Send key but has no ReturnCommand, so the chain ends there.
            isoCountry.ReturnCommand = new Command(() => dddNumber.Focus());
            dddNumber.ReturnCommand = new Command(() => number.Focus());

            var gridInput = new Grid();
            // The columns are 0.3*, 0.3* and 1* (1.6 stars in total). A 320-unit-wide grid
            // therefore gives 60, 60 and 200 units.
            gridInput.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) });
            gridInput.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) });
            gridInput.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            gridInput.Children.Add(new CustomSfTextInputLayout(isoCountry, "DDI"), 0, 0);
            gridInput.Children.Add(new CustomSfTextInputLayout(dddNumber, "DDD"), 1, 0);
            gridInput.Children.Add(new CustomSfTextInputLayout(number, "Número"), 2, 0);

            return new CustomFrame(gridInput, "Contato", iconLeft: Helpers.Icon.FontAwesomeSolid.Phone);
        }

        private View ExtraInfo()
        {
            var pickerOption = new CustomSfPikerOption();

            // The picker's year range is computed once, when the page is built. If the current
            // year is Y, years Y−60 through Y are offered.
            pickerOption.MaxYear = DateTime.Now.Year;
            pickerOption.MinYear = DateTime.Now.AddYears(-60).Year;
            
            // The selected date is bound to BirthDay on the account's user.
            var birthDayPicker = new CustomSfDatePicker(pickerOption).Assign(v => v.SetBinding(CustomSfDatePicker.SelectedDateProperty,
                CreateBinding(x => x.AccountService.CurrentAccount.User.BirthDay)));

            var stack = new StackLayout();

            stack.Children.Add(birthDayPicker);

            return new CustomFrame(stack, "Data de Nascimento", iconLeft: Helpers.Icon.FontAwesomeSolid.Baby);
        }

        private View SocialMediaInfo()
        {
            // Lays out a 2×4 grid: column 0 holds the site prefix labels and column 1 the username
            // inputs, one row per network.
            var grid = new Grid();
            
            grid.ColumnDefinitions.Add(new ColumnDefinition(){Width = GridLength.Star});
            grid.ColumnDefinitions.Add(new ColumnDefinition(){Width = GridLength.Star});

            grid.RowDefinitions.Add(new RowDefinition(){Height = GridLength.Auto});
            grid.RowDefinitions.Add(new RowDefinition(){Height = GridLength.Auto});
            grid.RowDefinitions.Add(new RowDefinition(){Height = GridLength.Auto});
            grid.RowDefinitions.Add(new RowDefinition(){Height = GridLength.Auto});

            // One parameter object is shared by all four entries. Any change to it alters the
            // configuration of every social entry created from it.
            var socialParam = new CustomEntryParameter()
            {
                Placeholder = "username",
                FirstCharacterIsUpper = false,
                ReturnType = ReturnType.Next
            };
            
            // Each entry binds only the text the user types to the network's Uri property; the
            // prefix labels are never part of the bound value.
            var instagramEntry = new CustomEntry(socialParam).Assign(v => v.SetBinding(Entry.TextProperty,
                CreateBinding(x => x.AccountService.CurrentAccount.User.SocialMedia.Instagram.Uri)));
            var facebookEntry = new CustomEntry(socialParam).Assign(v => v.SetBinding(Entry.TextProperty,
                CreateBinding(x => x.AccountService.CurrentAccount.User.SocialMedia.Facebook.Uri)));
            var twitterEntry = new CustomEntry(socialParam).Assign(v => v.SetBinding(Entry.TextProperty,
                CreateBinding(x => x.AccountService.CurrentAccount.User.SocialMedia.Twitter.Uri)));
            var linkedinEntry = new CustomEntry(socialParam).Assign(v => v.SetBinding(Entry.TextProperty,
                CreateBinding(x => x.AccountService.CurrentAccount.User.SocialMedia.Linkedin.Uri)));

            // These labels are display-only. Each doubled backslash in the C# literal renders as a
            // single backslash.
            grid.Children.Add(new CustomLabel(new CustomLabelParameter()
            {
                Text= "https:\\\\instagram.com\\",
                FontSize = CustomLabelFontSize.Small,
                VerticalTextAlign = TextAlignment.Center
            }), 0,0);

            grid.Children.Add(new CustomLabel(new CustomLabelParameter()
            {
                Text= "https:\\\\facebook.com\\",
                FontSize = CustomLabelFontSize.Small,
                VerticalTextAlign = TextAlignment.Center
            }), 0,1);

            grid.Children.Add(new CustomLabel(new CustomLabelParameter()
            {
                Text= "https:\\\\twitter.com\\",
                FontSize = CustomLabelFontSize.Small,
                VerticalTextAlign = TextAlignment.Center
            }), 0,2);

            grid.Children.Add(new CustomLabel(new CustomLabelParameter()
            {
                Text= "https:\\\\linkedin.com\\",
                FontSize = CustomLabelFontSize.Small,
                VerticalTextAlign = TextAlignment.Center
            }),0,3);

            // Inputs go in column 1, each on the same row as its label. The 25 passed here applies
            // to every username field.
            grid.Children.Add(new CustomSfTextInputLayout(instagramEntry,"username", 25),1,0);
            grid.Children.Add(new CustomSfTextInputLayout(facebookEntry,"username", 25),1,1);
            grid.Children.Add(new CustomSfTextInputLayout(twitterEntry,"username", 25),1,2);
            grid.Children.Add(new CustomSfTextInputLayout(linkedinEntry,"username", 25),1,3);
            
            // Return moves focus Instagram → Facebook → Twitter → LinkedIn. LinkedIn has no
            // ReturnCommand, so the chain stops there.
            instagramEntry.ReturnCommand = new Command((() => facebookEntry.Focus()));
            facebookEntry.ReturnCommand = new Command((() => twitterEntry.Focus()));
            twitterEntry.ReturnCommand = new Command((() => linkedinEntry.Focus()));
            
            return new CustomFrame(grid, "Redes Sociais", iconLeft: Helpers.Icon.FontAwesomeSolid.UserFriends);
        }

        /// <summary>
        /// Combines the place search (with its results list) and the manual address fields into one
        /// scrollable block inside a grid.
        /// </summary>
        private View BillingAddressInfo()
        {
            var grid = new Grid();

            var layout = new StackLayout();
            
            layout.Children.Add(SearchByAddressName());
            layout.Children.Add(AddressBaseInfo());

            var result = layout.ToScrollView();

            grid.Children.Add(result);

            return grid;
        }

        private View SearchByAddressName()
        {
            // The entry text binds to CepSearchText. Pressing the Search key runs
            // SearchAdressByZipCodeCommand with a null parameter.
            CustomEntry entrySearchByAddressName = new CustomEntry(new CustomEntryParameter())
            {
                ReturnType = ReturnType.Search,
                ReturnCommand = new Command((() => Vm.SearchAdressByZipCodeCommand.Execute(null)))
            }.Assign(v => v.SetBinding(Entry.TextProperty, CreateBinding(vm=> vm.CepSearchText)));
            
            
            // Runs on every text change. Null or empty text makes the lifted comparison false and
            // takes the else branch. For example, "R" shows the results list, hides the zip-code
            // search and fetches places for "R". Clearing the text swaps the two flags back
            // without fetching.
            entrySearchByAddressName.TextChanged += async (sender, e) => {

                if (e?.NewTextValue?.Length > 0)
                {
                    Vm.ResultByAddressVisible = true;
                    Vm.SearchByZipCodeVisible = false;
                    
                    await Vm.GetPlacesByName(e.NewTextValue);

                }else
                {
                    Vm.SearchByZipCodeVisible = true;
                    Vm.ResultByAddressVisible = false;
                }
            };
            
            var frame = new CustomFrame(new CustomSfTextInputLayout(entrySearchByAddressName,"Digite um endereço ou local")
            {
                HelperText = "Exemplo: Rua XV de novembro"
            }, "Endereço de Cobrança", iconLeft: Helpers.Icon.FontAwesomeSolid.Search);

            // The list reads Places, shows a spinner while IsRefreshing is true, and appears only
            // while ResultByAddressVisible is true. That flag is the one the TextChanged handler
            // sets.
            ListView result = new ListView(ListViewCachingStrategy.RecycleElementAndDataTemplate)
            {
                ItemTemplate = new DataTemplate(typeof(GooglePlaceCell)),
                HasUnevenRows = true
            }.Assign(v => v.SetBinding(ListView.ItemsSourceProperty, CreateBinding(x=>x.Places))).Assign(v => v.SetBinding(ListView.IsRefreshingProperty, CreateBinding(x=>x.IsRefreshing))).Assign(v => v.SetBinding(VisualElement.IsVisibleProperty,CreateBinding(x => x.ResultByAddressVisible)));

            // A tapped row is handled by List_ItemTapped, which forwards the place to the view
            // model.
            result.ItemTapped += List_ItemTapped;
            
            var layout = new StackLayout {Spacing = 0};

            layout.Children.Add(frame);
            layout.Children.Add(result);

            return layout;
        }

        /// <summary>
        /// Treats each tapped item as a GooglePlaceAutoCompletePrediction and awaits SetPlaceDetail
        /// with its PlaceId. Because the handler is async void, the tap event does not wait for
        /// that call to finish.
        /// </summary>
        private async void List_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var prediction = e.Item as GooglePlaceAutoCompletePrediction;

            await Vm.SetPlaceDetail(prediction.PlaceId);
        }
        /// <summary>
        /// Builds the manual billing-address inputs, all bound to
        /// CurrentApplicationUser.BillingAddress, inside a frame shown only while FormsVisible is
        /// true.
        /// </summary>
        private View AddressBaseInfo()
        {
            var city = new CustomEntry { ReturnType = ReturnType.Next }.Assign(v => v.SetBinding(Entry.TextProperty,
                CreateBinding(vm => vm.CurrentApplicationUser.BillingAddress.City)));
            var state = new CustomEntry { ReturnType = ReturnType.Next }.Assign(v => v.SetBinding(Entry.TextProperty,
                CreateBinding(vm => vm.CurrentApplicationUser.BillingAddress.StateProvince)));
            var address = new CustomEntry { ReturnType = ReturnType.Next }.Assign(v => v.SetBinding(Entry.TextProperty,
                CreateBinding(vm => vm.CurrentApplicationUser.BillingAddress.AddressLine1)));
            var neighborhood = new CustomEntry { ReturnType = ReturnType.Next }.Assign(v => v.SetBinding(
                Entry.TextProperty,
                CreateBinding(vm => vm.CurrentApplicationUser.BillingAddress.District)));
            // The street number is numeric-only and capped at 6 characters.
            var number = new CustomEntry()
            {
                ReturnType = ReturnType.Next, Keyboard = Keyboard.Numeric, MaxLength = 6,
                
            }.Assign(v => v.SetBinding(Entry.TextProperty, CreateBinding(vm => vm.CurrentApplicationUser.BillingAddress.Number)));
      
            // The postal code entry accepts up to 10 numeric characters.
            var postalCodeEntry = new CustomEntry {Keyboard = Keyboard.Numeric, MaxLength = 10}.Assign(v => v.SetBinding(Entry.TextProperty, CreateBinding(vm => vm.CurrentApplicationUser.BillingAddress.PostalCode)));
        

            // Focus order is city → state → street → district → postal code → number, matching the
            // on-screen order. Number has no ReturnCommand and is the last stop.
            city.ReturnCommand = new Command(() => state.Focus());
            state.ReturnCommand = new Command(() => address.Focus());
            address.ReturnCommand = new Command(() => neighborhood.Focus());
            neighborhood.ReturnCommand = new Command(() => postalCodeEntry.Focus());
            postalCodeEntry.ReturnCommand = new Command((() => number.Focus()));

            var layout = new StackLayout() {Spacing = 0};

            layout.Children.Add(new CustomSfTextInputLayout(city, "Cidade"));
            layout.Children.Add(new CustomSfTextInputLayout(state, "Estado"));
            layout.Children.Add(new CustomSfTextInputLayout(address, "Rua"));
            layout.Children.Add(new CustomSfTextInputLayout(neighborhood, "Bairro"));
            layout.Children.Add(new CustomSfTextInputLayout(postalCodeEntry, "CEP"));
            // The 6 passed here matches the entry's MaxLength. The asterisk and helper text mark
            // the number as required only visually; nothing on this page enforces it.
            layout.Children.Add(new CustomSfTextInputLayout(number, "Número *", 6)
            {
                HelperText = "Obrigatório",
            });
            
            var frame = new CustomFrame(layout, "Endereço", iconLeft: Helpers.Icon.FontAwesomeSolid.MapMarkedAlt);
            // Binding IsVisible hides the whole address frame, not just its fields, whenever
            // FormsVisible is false.
            frame.SetBinding(VisualElement.IsVisibleProperty, CreateBinding(vm => vm.FormsVisible));
            
            return frame;

        }
        
        

        /// <summary>
        /// Passes true to the base page constructor; all page construction happens in OnCreate.
        /// </summary>
        public AccountPage() : base(true)
        {
        }
    }
}
