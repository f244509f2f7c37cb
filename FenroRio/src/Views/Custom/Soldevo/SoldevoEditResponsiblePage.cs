/*
 * Builds the edit page for a responsible person, bound to SoldevoEditResponsibleViewModel, with a
 * header of three tabs that switch between a general-data form, a contact list and a pet list.
 * OnCreate gets the three views from the Get*View methods and stacks them in one grid cell. Each
 * header tap sets IsVisible on all three, so only one shows at a time. Inputs bind two-way to the
 * view model, and the save, add-contact and add-pet buttons pass their taps on to view model
 * commands.
 */
using FenroRio.Controls;
using FenroRio.Controls.CustomCells.Custom.Soldevo;
using FenroRio.Converters;
using FenroRio.Helpers;
using static FenroRio.Helpers.Icon;
using FenroRio.ViewModels.Custom.Soldevo;
using Xamarin.Forms;

namespace FenroRio.Views.Custom.Soldevo
{
    public class SoldevoEditResponsiblePage : ContentPageDataBase<SoldevoEditResponsibleViewModel>
    {
        public SoldevoEditResponsiblePage() : base(true)
        {
        }

        /// <summary>
        /// Builds the whole visual tree. Vm must already be set, because the toolbar item reads its
        /// command here, once, while the tap handlers look their commands up on Vm each time they
        /// fire.
        /// </summary>
        public override void OnCreate()
        {
            this.SetBinding(TitleProperty, CreateBinding(x => x.PageTitle));
            // The key icon opens the change-password flow. The command object is taken from Vm at
            // this moment rather than bound, so replacing that property later does not reach this
            // item.
            ToolbarItems.Add(new ToolbarItem()
            {
                IconImageSource =
                      new CustomFontImageSource(FontAwesomeSolid.Key, IconColor.OnPrimaryColor, type: IconHelper.FontAwesomeType.solid),
                Command = Vm.NavigateToChangePasswordPageCommand
            });
            var mainGrid = new Grid()
            {
                Padding = 10
            };
            // The rows are: the tab header sized to its content, the active section taking all
            // remaining height, and the save button sized to its content.
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The section views are built before the header because the tab lambdas below capture
            // these three locals and toggle them directly.
            var generalGrid = GetResponsibleView();
            var contactGrid = GetContactView();
            var petGrid = GetPetView();
            Grid header = new Grid
            {
                BackgroundColor = App.Current.StyleKit.AccentColor,
                Padding = 15
            };
            // Three equal star columns give each tab a third of the width; the tabs are placed at
            // columns 0, 1 and 2 on row 0.
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            header.Children.Add(PageHelper.GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand()
            {
                Description = "Geral",
                IconUnicode = FontAwesomeSolid.AddressCard,
                Margin = new Thickness(10,0,0,0),
                DefaultFontSize = FontHelper.GetSize(NamedSize.Small),
                TapBehavior = new TapViewBehavior() { Command = new Command(() =>
                {
                    // Every tab sets all three flags rather than only its own, so the sections
                    // never end up with two shown at once, whatever was visible before.
                    generalGrid.IsVisible = true;
                    petGrid.IsVisible = false;
                    contactGrid.IsVisible = false;
                }) }
            }), 0, 0);
            header.Children.Add(PageHelper.GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand()
            {
                Description = "Contatos",
                IconUnicode = FontAwesomeSolid.MailBulk,
                DefaultFontSize = FontHelper.GetSize(NamedSize.Small),
                TapBehavior = new TapViewBehavior() { Command = new Command(() => 
                {
                    generalGrid.IsVisible = false;
                    petGrid.IsVisible = false;
                    contactGrid.IsVisible = true;
                 }) }
            }), 1, 0);
            header.Children.Add(PageHelper.GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand()
            {
                Description = "Animais",
                IconUnicode = FontAwesomeSolid.Dog,
                DefaultFontSize = FontHelper.GetSize(NamedSize.Small),
                TapBehavior = new TapViewBehavior()
                {
                    Command = new Command(() => 
                    {
                        generalGrid.IsVisible = false;
                        petGrid.IsVisible = true;
                        contactGrid.IsVisible = false;
                    })
                }
            }), 2, 0);
            // The save button sits outside the sections in the bottom row, so it stays on screen
            // whichever tab is active.
            var updateButtonGrid = new ButtonStackLayout(null, null)
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            updateButtonGrid.LabelButton.Text = "Salvar";
            // The tap runs UpdateResponsibleCommand with a null parameter, read from Vm at the
            // moment of the tap.
            updateButtonGrid.Behaviors.Add(new TapViewBehavior() { Command = new Command(() => 
            {
                Vm.UpdateResponsibleCommand.Execute(null);
            })});
            // Visibility follows CurrentUser.RegisterAnalysis through
            // InverseBoolToVisibilityConverter, so it changes whenever that value changes.
            updateButtonGrid.SetBinding(IsVisibleProperty, CreateBinding(x => x.CurrentUser.RegisterAnalysis, converter: new InverseBoolToVisibilityConverter()));

            mainGrid.Children.Add(header, 0, 0);
            // All three sections share cell (0,1) and overlap. At startup only generalGrid is
            // visible, because GetContactView and GetPetView return their grids with IsVisible set
            // to false.
            mainGrid.Children.Add(generalGrid, 0, 1);
            mainGrid.Children.Add(contactGrid, 0, 1);
            mainGrid.Children.Add(petGrid, 0, 1);
            // The loading view is added after the sections in the same cell, so it is drawn above
            // whichever section is showing.
            mainGrid.Children.Add(PageHelper.GenerateLoading(14), 0, 1);
            mainGrid.Children.Add(updateButtonGrid, 0, 2);
            Content = mainGrid;
        }
        
        /// <summary>
        /// Returns the general-data form: entries for name, documents and address inside a scroll
        /// view, so the long form can scroll within the star row.
        /// </summary>
        View GetResponsibleView()
        {
            CustomEntry enName = new CustomEntry(null) { };
            // The document entries, including those named enPet*, bind to the CurrentUser fields
            // CPF, CNPJ and RG.
            enName.SetBinding(CustomEntry.TextProperty, CreateBinding(x => x.CurrentUser.Name, BindingMode.TwoWay));

            CustomEntry enPetCPF = new CustomEntry(null) { Keyboard = Keyboard.Numeric };
            enPetCPF.SetBinding(CustomEntry.TextProperty, CreateBinding(x => x.CurrentUser.CPF, BindingMode.TwoWay));

            CustomEntry enPetCNPJ = new CustomEntry(null) { Keyboard = Keyboard.Numeric };
            enPetCNPJ.SetBinding(CustomEntry.TextProperty, CreateBinding(x => x.CurrentUser.CNPJ, BindingMode.TwoWay));

            CustomEntry enPetRG = new CustomEntry(null) { Keyboard = Keyboard.Numeric };
            enPetRG.SetBinding(CustomEntry.TextProperty, CreateBinding(x => x.CurrentUser.RG, BindingMode.TwoWay));

            // The postal code binds to the view model's own PostalCode property, not to
            // CurrentUser, unlike the other fields.
            CustomEntry enPostalCode = new CustomEntry(null) { Keyboard = Keyboard.Numeric };
            enPostalCode.SetBinding(CustomEntry.TextProperty, CreateBinding(x => x.PostalCode, BindingMode.TwoWay));

            var lbState = new Label() { Text = "Estado" };
            // Items in StateProvinceList must expose a Name property for ItemDisplayBinding to
            // show them. The selection writes back two-way to SelectedStateProvince.
            Picker pkrState = new Picker()
            {
                ItemDisplayBinding = new Binding("Name"),
                Title = "Estado"
            };
            pkrState.SetBinding(Picker.ItemsSourceProperty, CreateBinding(x => x.StateProvinceList));
            pkrState.SetBinding(Picker.SelectedItemProperty, CreateBinding(x => x.SelectedStateProvince, BindingMode.TwoWay));
            // The state picker, city and district all take IsEnabled from PostalCodeVerified
            // through the same converter, so they are locked or unlocked together.
            pkrState.SetBinding(IsEnabledProperty, CreateBinding(x => x.PostalCodeVerified, converter: new InverseBoolToVisibilityConverter()));

            CustomEntry enCity = new CustomEntry(null) { };
            enCity.SetBinding(CustomEntry.TextProperty, CreateBinding(x => x.CurrentUser.City, BindingMode.TwoWay));
            enCity.SetBinding(IsEnabledProperty, CreateBinding(x => x.PostalCodeVerified, converter: new InverseBoolToVisibilityConverter()));

            CustomEntry enDistrict = new CustomEntry(null) { };
            enDistrict.SetBinding(CustomEntry.TextProperty, CreateBinding(x => x.CurrentUser.District, BindingMode.TwoWay));
            enDistrict.SetBinding(IsEnabledProperty, CreateBinding(x => x.PostalCodeVerified, converter: new InverseBoolToVisibilityConverter()));

            CustomEntry enAddress = new CustomEntry(null) { };
            // This entry binds to CurrentUser.Adress, spelled as the model property is named.
            enAddress.SetBinding(CustomEntry.TextProperty, CreateBinding(x => x.CurrentUser.Adress, BindingMode.TwoWay));

            var stack = new StackLayout
            {
                Spacing = 10,
                Children =
                {
                    new CustomSfTextInputLayout(enName, "Nome"),
                    new CustomSfTextInputLayout(enPetCPF, "CPF"),
                    new CustomSfTextInputLayout(enPetCNPJ, "CNPJ"),
                    new CustomSfTextInputLayout(enPetRG, "RG"),
                    new CustomSfTextInputLayout(enPostalCode, "CEP"),
                    lbState,
                    pkrState,
                    new CustomSfTextInputLayout(enCity, "Cidade"),
                    new CustomSfTextInputLayout(enDistrict, "Bairro"),
                    new CustomSfTextInputLayout(enAddress, "Endereço")
                }
            };

            // The stack sits inside a Grid, which in turn is the ScrollView's content.
            var gridParent = new Grid();
            gridParent.Children.Add(stack);

            return new ScrollView
            {
                Content = gridParent
            };
        }

        /// <summary>
        /// Returns the contact section: a list of ContactCell rows above an add button. The grid
        /// starts hidden until the Contatos tab is tapped.
        /// </summary>
        View GetContactView()
        {
            ListView listView = new ListView
            {
                ItemTemplate = new DataTemplate(typeof(ContactCell)),
                HasUnevenRows = true,
                SelectionMode = ListViewSelectionMode.None
            };
            // Rows come from Vm.Contacts, and HasUnevenRows lets each cell take its own height.
            listView.SetBinding(ListView.ItemsSourceProperty, CreateBinding(x => x.Contacts));

            var updateButtonGrid = new ButtonStackLayout(null, null)
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            updateButtonGrid.LabelButton.Text = "Adicionar contato";
            updateButtonGrid.Behaviors.Add(new TapViewBehavior
            {
                Command = new Command(() => 
                {
                    // The command is looked up on Vm at tap time and executed with a null
                    // parameter.
                    Vm.AddNewContactCommand.Execute(null);
                })
            });

            // The list gets the star row and the button the auto row, which keeps the button below
            // the list however long the list grows.
            var refreshGrid = new Grid
            {
                IsVisible = false,
                RowDefinitions =
                {
                    new RowDefinition{ Height = GridLength.Star},
                    new RowDefinition{ Height = GridLength.Auto}
                },
                Children =
                {
                    { listView, 0, 0 },
                    { updateButtonGrid, 0, 1 }
                }
            };

            return refreshGrid;
        }

        /// <summary>
        /// Returns the pet section, built like the contact section but with PetsCell rows bound to
        /// Vm.Pets and 5 units of padding.
        /// </summary>
        View GetPetView()
        {
            ListView listView = new ListView
            {
                ItemTemplate = new DataTemplate(typeof(PetsCell)),
                HasUnevenRows = true,
                SelectionMode = ListViewSelectionMode.None
            };
            listView.SetBinding(ListView.ItemsSourceProperty, CreateBinding(x => x.Pets));
            
            var updateButtonGrid = new ButtonStackLayout(null, null)
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            updateButtonGrid.LabelButton.Text = "Adicionar animal";
            updateButtonGrid.Behaviors.Add(new TapViewBehavior()
            {
                Command = new Command(() => 
                {
                    // The tap runs AddNewPetCommand on Vm with a null parameter.
                    Vm.AddNewPetCommand.Execute(null);
                })
            });

            // The grid starts hidden, and only the Animais tab makes it visible.
            var refreshGrid = new Grid
            {
                IsVisible = false,
                Padding= 5,
                RowDefinitions =
                {
                    new RowDefinition{ Height = GridLength.Star},
                    new RowDefinition{ Height = GridLength.Auto}
                },
                Children =
                {
                    { listView, 0, 0 },
                    { updateButtonGrid, 0, 1 }
                }
            };

            return refreshGrid;
        }
    }
}
