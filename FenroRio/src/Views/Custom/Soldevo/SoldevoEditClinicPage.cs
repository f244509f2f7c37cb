/*
 * Builds a clinic editing screen in code. A header row has two tappable tabs. A body cell stacks a
 * general-information form and a medic list, and the tabs toggle which one shows. A save button
 * sits at the bottom. Form entries bind two-way to the view model, so edits reach CurrentClinic
 * directly, and the save and add-medic buttons only execute view model commands. The tab commands
 * read the generalGrid and medicGrid fields when tapped, so OnCreate must assign both before the
 * header can be used.
 */
using Humanizer;
using FenroRio.Controls;
using FenroRio.Controls.CustomCells;
using FenroRio.Controls.CustomCells.Custom.Soldevo;
using FenroRio.Converters;
using FenroRio.Helpers;
using static FenroRio.Helpers.Icon;
using FenroRio.ViewModels;
using FenroRio.ViewModels.Custom.Soldevo;
using Xamarin.Forms;

namespace FenroRio.Views.Custom.Soldevo
{
    /// <summary>
    /// Typed to SoldevoEditClinicViewModel through ContentPageDataBase, which supplies the Vm
    /// instance and the CreateBinding helper used for every binding below.
    /// </summary>
    public class SoldevoEditClinicPage : ContentPageDataBase<SoldevoEditClinicViewModel>
    {

        //SHAREDVIEWS
        Xamarin.Forms.View menuGrid;

        #region GENERAL INFORMATION
        /// <summary>
        /// Held in a field so the header's tab commands can switch its visibility after OnCreate
        /// has assigned it.
        /// </summary>
        Xamarin.Forms.View generalGrid;
        #endregion

        #region MEDIC VIEW
        /// <summary>
        /// Held in a field for the same reason as generalGrid; it shares the body cell with it, and
        /// only one of the two is meant to be visible at a time.
        /// </summary>
        Xamarin.Forms.View medicGrid;
        #endregion

        #region METHODS
        /// <summary>
        /// Creates the whole view tree. GetMenuView runs before the other two views exist, which
        /// works because its tap closures read the fields only when tapped, not when the closures
        /// are created.
        /// </summary>
        public override void OnCreate()
        {
            // The title follows PageTitle, so the view model can change the page heading without
            // touching the page.
            this.SetBinding(Xamarin.Forms.Page.TitleProperty, CreateBinding(s => s.PageTitle));
            var changePasswordTool = new ToolbarItem
            {
                IconImageSource = new CustomFontImageSource(FontAwesomeSolid.Key, Controls.IconColor.OnPrimaryColor),
                Command = this.Vm.NavigateToChangePasswordPageCommand
            };
            // The toolbar key icon invokes the view model's change-password navigation command
            // directly, with no wrapper.
            this.ToolbarItems.Add(changePasswordTool);
            // Three rows: the auto-sized header, a star row that takes all remaining height for
            // the form or list, and the auto-sized save button.
            var mainGrid = new Xamarin.Forms.Grid();
            mainGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            menuGrid = GetMenuView();
            generalGrid = GetGeneralView();
            medicGrid = GetMedicView();
            var saveButton = new ButtonStackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            saveButton.LabelButton.Text = "Salvar";
            // Tapping runs UpdateClinicCommand with a null parameter. The view model's CanExecute
            // is not consulted here, so any guarding has to happen inside the command.
            saveButton.Behaviors.Add(new TapViewBehavior
            {
                Command = new Command(() => 
                {
                    Vm.UpdateClinicCommand.Execute(null);
                })
            });

            // Visibility follows CurrentClinic.RegisterAnalysis through
            // InverseBoolToVisibilityConverter. If CurrentClinic is null, the binding path cannot
            // resolve and the converter gets no value.
            saveButton.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, CreateBinding(s => s.CurrentClinic.RegisterAnalysis, 
                converter: new InverseBoolToVisibilityConverter()));
            mainGrid.Children.Add(menuGrid, 0, 0);
            // generalGrid, medicGrid and the loading view all occupy row 0, column 1. Children
            // added later are drawn on top, so the loading indicator overlays whichever tab is
            // shown.
            mainGrid.Children.Add(generalGrid, 0, 1);
            mainGrid.Children.Add(medicGrid, 0, 1);
            mainGrid.Children.Add(PageHelper.GenerateLoading(), 0, 1);
            mainGrid.Children.Add(saveButton, 0, 2);
            Content = mainGrid;
        }
        #endregion
        /// <summary>
        /// Builds a fixed 70-unit header in the style kit's primary colour. Its two equal star
        /// columns each hold one tab label.
        /// </summary>
        public View GetMenuView()
        {
            var menuGrid = new Xamarin.Forms.Grid
            {
                BackgroundColor = App.Current.StyleKit.PrimaryColor,
                HeightRequest = 70
            };
            menuGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
            menuGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
            menuGrid.Children.Add(PageHelper.GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand()
            {
                Description = "Geral",
                IconUnicode = "\uf2bb",
                Margin = new Thickness(10,0,0,0),
                DescriptionColor = Color.White,
                IconColor = Color.White,
                TapBehavior = new TapViewBehavior
                {
                    Command = new Command(() => 
                    {
                        // Showing one grid and hiding the other keeps exactly one tab body
                        // visible. Without the second assignment, both grids would be drawn in the
                        // same cell.
                        generalGrid.IsVisible = true; 
                        medicGrid.IsVisible = false;
                    })
                }
            }),0,0);
            menuGrid.Children.Add(PageHelper.GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand()
            {
                Description = "Médicos",
                IconUnicode = "\uf0f0",
                DescriptionColor = Color.White,
                IconColor = Color.White,
                TapBehavior = new TapViewBehavior
                {
                    Command = new Command(() =>
                    {
                        // The mirror of the general tab: it hides the form and reveals the medic
                        // list.
                        generalGrid.IsVisible = false;
                        medicGrid.IsVisible = true;
                    })
                }
            }), 1, 0);
            return menuGrid;
        }
        /// <summary>
        /// Returns the scrollable form. Each CustomEntry binds two-way, so typed text is written
        /// back to the bound property as the user edits, without waiting for save.
        /// </summary>
        public View GetGeneralView()
        {
            #region ENTRIES
            var cEntryName = new CustomEntry();
            cEntryName.SetBinding(Xamarin.Forms.Entry.TextProperty, CreateBinding(s => s.CurrentClinic.FantasyName, mode: Xamarin.Forms.BindingMode.TwoWay));

            var cEntryReason = new CustomEntry();
            cEntryReason.SetBinding(Xamarin.Forms.Entry.TextProperty, CreateBinding(s => s.CurrentClinic.SocialName, mode: Xamarin.Forms.BindingMode.TwoWay));

            // A numeric keyboard only changes the soft keyboard shown; it does not restrict or
            // format what is stored in CNPJ.
            var cEntryCNPJ = new CustomEntry() { Keyboard = Keyboard.Numeric };
            cEntryCNPJ.SetBinding(Xamarin.Forms.Entry.TextProperty, CreateBinding(s => s.CurrentClinic.CNPJ, mode: Xamarin.Forms.BindingMode.TwoWay));

            var cEntryInscricaoEstadual = new CustomEntry();
            cEntryInscricaoEstadual.SetBinding(Xamarin.Forms.Entry.TextProperty, CreateBinding(s => s.CurrentClinic.StateRegistration, mode: Xamarin.Forms.BindingMode.TwoWay));

            var cEntryInscricaoMunicipal = new CustomEntry();
            cEntryInscricaoMunicipal.SetBinding(Xamarin.Forms.Entry.TextProperty, CreateBinding(s => s.CurrentClinic.MunicipalRegistration, mode: Xamarin.Forms.BindingMode.TwoWay));

            var cEntryWebsite = new CustomEntry();
            cEntryWebsite.SetBinding(Xamarin.Forms.Entry.TextProperty, CreateBinding(s => s.CurrentClinic.Website, mode: Xamarin.Forms.BindingMode.TwoWay));

            var cEntryContactName = new CustomEntry();
            cEntryContactName.SetBinding(Xamarin.Forms.Entry.TextProperty, CreateBinding(s => s.CurrentClinic.ContactName, mode: Xamarin.Forms.BindingMode.TwoWay));

            var cEntryContactPlace = new CustomEntry();
            cEntryContactPlace.SetBinding(Xamarin.Forms.Entry.TextProperty, CreateBinding(s => s.CurrentClinic.ContactPlace, mode: Xamarin.Forms.BindingMode.TwoWay));

            var cEntryPhone = new CustomEntry() { Keyboard = Keyboard.Telephone };
            cEntryPhone.SetBinding(Xamarin.Forms.Entry.TextProperty, CreateBinding(s => s.CurrentClinic.PrimaryPhone, mode: Xamarin.Forms.BindingMode.TwoWay));

            var cEntryPhone2 = new CustomEntry() { Keyboard = Keyboard.Telephone };
            cEntryPhone2.SetBinding(Xamarin.Forms.Entry.TextProperty, CreateBinding(s => s.CurrentClinic.SecundaryPhone, mode: Xamarin.Forms.BindingMode.TwoWay));

            var cEntryEmail = new CustomEntry() { Keyboard = Keyboard.Email };
            cEntryEmail.SetBinding(Xamarin.Forms.Entry.TextProperty, CreateBinding(s => s.CurrentClinic.Email, mode: Xamarin.Forms.BindingMode.TwoWay));

            var cEntryFax = new CustomEntry() { Keyboard = Keyboard.Numeric };
            cEntryFax.SetBinding(Xamarin.Forms.Entry.TextProperty, CreateBinding(s => s.CurrentClinic.Fax, mode: Xamarin.Forms.BindingMode.TwoWay));

            var cEntryCep = new CustomEntry() { Keyboard = Keyboard.Numeric };
            // Unlike the other entries, the CEP entry binds to the view model's own PostalCode,
            // not to CurrentClinic, so any copying into the clinic is left to the view model.
            cEntryCep.SetBinding(Xamarin.Forms.Entry.TextProperty, CreateBinding(s => s.PostalCode, mode: Xamarin.Forms.BindingMode.TwoWay));

            var lblEstado = new Label() { Text = "Estado" };
            // Items display their Name property. ItemsSource comes from StateProvinceList, and the
            // chosen item flows two-way into SelectedStateProvince.
            var pickerState = new Picker()
            {
                ItemDisplayBinding = new Binding("Name"),
                Title = "Estado",
            };
            pickerState.SetBinding(Picker.ItemsSourceProperty, CreateBinding(s => s.StateProvinceList));
            pickerState.SetBinding(Picker.SelectedItemProperty, CreateBinding(s => s.SelectedStateProvince, mode: Xamarin.Forms.BindingMode.TwoWay));
            // The picker's enabled state follows PostalCodeVerified through
            // InverseBoolToVisibilityConverter. The city and neighbourhood entries use the same
            // binding, so all three lock and unlock together.
            pickerState.SetBinding(Xamarin.Forms.VisualElement.IsEnabledProperty, CreateBinding(s => s.PostalCodeVerified, converter: new InverseBoolToVisibilityConverter()));
            var cEntryCity = new CustomEntry();
            cEntryCity.SetBinding(Xamarin.Forms.Entry.TextProperty, CreateBinding(s => s.CurrentClinic.City, mode: Xamarin.Forms.BindingMode.TwoWay));
            cEntryCity.SetBinding(Xamarin.Forms.VisualElement.IsEnabledProperty, CreateBinding(s => s.PostalCodeVerified, converter: new InverseBoolToVisibilityConverter()));

            var cEntryNeighborhood = new CustomEntry();
            cEntryNeighborhood.SetBinding(Xamarin.Forms.Entry.TextProperty, CreateBinding(s => s.CurrentClinic.District, mode: Xamarin.Forms.BindingMode.TwoWay));
            cEntryNeighborhood.SetBinding(Xamarin.Forms.VisualElement.IsEnabledProperty, CreateBinding(s => s.PostalCodeVerified, converter: new InverseBoolToVisibilityConverter()));

            var cEntryAddress = new CustomEntry();
            // The address entry has no enabled binding, so it stays editable whatever
            // PostalCodeVerified holds.
            cEntryAddress.SetBinding(Xamarin.Forms.Entry.TextProperty, CreateBinding(s => s.CurrentClinic.Adress, mode: Xamarin.Forms.BindingMode.TwoWay));
            #endregion

            // Child order sets the on-screen order. The state picker is the only field without a
            // CustomSfTextInputLayout wrapper, so it gets a separate "Estado" label above it.
            var layout = new StackLayout()
            {
                Spacing = 10,
                Children =
                {
                    new CustomSfTextInputLayout(cEntryName,"Nome Fantasia"),
                    new CustomSfTextInputLayout(cEntryReason,"Razão Social"),
                    new CustomSfTextInputLayout(cEntryCNPJ,"CNPJ"),
                    new CustomSfTextInputLayout(cEntryInscricaoEstadual, "Inscrição Estadual"),
                    new CustomSfTextInputLayout(cEntryInscricaoMunicipal, "Inscrição Municipal"),
                    new CustomSfTextInputLayout(cEntryWebsite,"Website"),
                    new CustomSfTextInputLayout(cEntryContactName,"Nome do contato"),
                    new CustomSfTextInputLayout(cEntryContactPlace,"Cargo do contato"),
                    new CustomSfTextInputLayout(cEntryPhone,"Telefone 1"),
                    new CustomSfTextInputLayout(cEntryPhone2,"Telefone 2"),
                    new CustomSfTextInputLayout(cEntryEmail,"E-mail"),
                    new CustomSfTextInputLayout(cEntryFax,"Fax"),
                    new CustomSfTextInputLayout(cEntryCep,"CEP"),
                    lblEstado,
                    pickerState,
                    new CustomSfTextInputLayout(cEntryCity,"Cidade"),
                    new CustomSfTextInputLayout(cEntryNeighborhood,"Bairro"),
                    new CustomSfTextInputLayout(cEntryAddress,"Endereço"),
                }
            };

            // The ScrollView lets the long form scroll inside the star row, while the header and
            // save button stay fixed.
            var main = new Xamarin.Forms.ScrollView { Content = layout };

            var grid = new Xamarin.Forms.Grid()
            {
                Padding = 10,
                Children =
                {
                    main
                }   
            };

            return grid;
        }
        /// <summary>
        /// Returns the medic list grid, created hidden so that the general form is what shows
        /// first.
        /// </summary>
        public View GetMedicView()
        {
            var footer = new ButtonStackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            footer.LabelButton.Text = "Adicionar médico";
            footer.Behaviors.Add(new TapViewBehavior
            {
                Command = new Command(() => 
                {
                    // The "Adicionar médico" footer calls AddNewMedicCommand with a null
                    // parameter. Any new entry appears only if the view model updates MedicList.
                    Vm.AddNewMedicCommand.Execute(null);
                })
            });
            // Each row uses MedicCell, and uneven heights are allowed. Selection is disabled, so
            // tapping a row does nothing at the list level, and any row action must come from the
            // cell itself.
            var list = new Xamarin.Forms.ListView()
            {
                ItemTemplate = new DataTemplate(typeof(MedicCell)),
                HasUnevenRows = true,
                SelectionMode = ListViewSelectionMode.None,
                Footer = footer
            };

            // The list shows whatever MedicList holds. Rows update live only if that collection
            // raises change notifications.
            list.SetBinding(ListView.ItemsSourceProperty, CreateBinding(s => s.MedicList));

            // Starting hidden matters: generalGrid has no initial IsVisible setting, so this keeps
            // the two overlapping grids from both showing on first display.
            var grid = new Xamarin.Forms.Grid
            {
                IsVisible = false,
                Children =
                {
                    list,
                }
            };
            return grid;
        }
        #region CONSTRUCTOR
        /// <summary>
        /// Passes true to the base constructor. The view tree is built in OnCreate, not in this
        /// constructor.
        /// </summary>
        public SoldevoEditClinicPage() : base(true)
        { }
        #endregion
    }
}
