/*
 * Builds a form for editing one pet: name, birth date, sex, species, race, an active switch and a
 * save button. Each field is bound two-way to SoldevoPetManagementViewModel, so edits reach the
 * view model as the user makes them, and Save runs SavePetCommand. The name is written straight
 * into the SelectedPet object. The other values go through separate view model properties such as
 * SelectedDateOfBirth and SelectedSpecie.
 */
using Xamarin.Forms;
using FenroRio.ViewModels;
using FenroRio.Helpers;
using FenroRio.Controls.CustomCells.Custom.Soldevo;
using FenroRio.ViewModels.Custom.Soldevo;

namespace FenroRio.Views.Custom.Soldevo
{
    public class SoldevoPetManagementPage : FenroRio.Helpers.ContentPageDataBase<SoldevoPetManagementViewModel>
    {
        public override void OnCreate()
        {
            // The title is a fixed string, unlike the list page, which binds its title to the view
            // model.
            this.Title = "Paciente";
            
            var petName_Label = new Label { Text = "Nome" };
            var petName_Entry = new Entry();
            // The path runs through SelectedPet, so typed text is stored directly on whatever pet
            // object SelectedPet holds at that time.
            petName_Entry.SetBinding(Entry.TextProperty, CreateBinding((SoldevoPetManagementViewModel x) => x.SelectedPet.Name, BindingMode.TwoWay));

            var petName = new StackLayout { Children = { petName_Label, petName_Entry } };

            var dateOfBirth_Label = new Label { Text = "Data de Nascimento" };
            var dateOfBirth_DatePicker = new DatePicker();
            dateOfBirth_DatePicker.SetBinding(DatePicker.DateProperty, CreateBinding((SoldevoPetManagementViewModel x) => x.SelectedDateOfBirth, BindingMode.TwoWay));

            var dateOfBirth = new StackLayout { Children = { dateOfBirth_Label, dateOfBirth_DatePicker } };

            var sexo_Label = new Label { Text = "Sexo" };
            var sexo_Picker = new Picker();
            // ItemsSource is bound before SelectedItem, so that when a binding context is already
            // set, the selection is matched against a list that is already filled. Sex options
            // have no ItemDisplayBinding and are therefore shown by their ToString text.
            sexo_Picker.SetBinding(Picker.ItemsSourceProperty, CreateBinding((SoldevoPetManagementViewModel x) => x.SexOptions, BindingMode.Default));
            sexo_Picker.SetBinding(Picker.SelectedItemProperty, CreateBinding((SoldevoPetManagementViewModel x) => x.SelectedSex, BindingMode.TwoWay));

            var sexo = new StackLayout { Children = { sexo_Label, sexo_Picker } };

            var specie_Label = new Label { Text = "Espécie" };
            // The picker shows each species through its Name property. This path is a string, so
            // renaming that property is not checked when compiling, unlike the lambda bindings.
            var specie_Picker = new Picker { ItemDisplayBinding = new Binding("Name") };
            specie_Picker.SetBinding(Picker.ItemsSourceProperty, CreateBinding((SoldevoPetManagementViewModel x) => x.SpecieList, BindingMode.Default));
            specie_Picker.SetBinding(Picker.SelectedItemProperty, CreateBinding((SoldevoPetManagementViewModel x) => x.SelectedSpecie, BindingMode.TwoWay));

            var specie = new StackLayout { Children = { specie_Label, specie_Picker } };

            var race_Label = new Label { Text = "Raça" };
            // The race picker follows the same pattern as species: ItemsSource first, then the
            // two-way SelectedRace, with each item displayed by Name.
            var race_Picker = new Picker { ItemDisplayBinding = new Binding("Name") };
            race_Picker.SetBinding(Picker.ItemsSourceProperty, CreateBinding((SoldevoPetManagementViewModel x) => x.RaceList, BindingMode.Default));
            race_Picker.SetBinding(Picker.SelectedItemProperty, CreateBinding((SoldevoPetManagementViewModel x) => x.SelectedRace, BindingMode.TwoWay));

            var race = new StackLayout { Children = { race_Label, race_Picker } };
            
            var status_label = new Label { Text = "Ativo"};
            var status = new Switch();
            status.SetBinding(Switch.IsToggledProperty, CreateBinding((SoldevoPetManagementViewModel x) => x.PetStatus, BindingMode.TwoWay));

            // The horizontal orientation puts the "Ativo" label and its switch on one row.
            var petStatus = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { status_label, status } };

            var saveBtn = new Button
            {
                Text = "Salvar",
                BackgroundColor = App.Current.StyleKit.AccentColor,
                TextColor = App.Current.StyleKit.TextColorOfAccentColor,
                FontSize = 16
            };

            saveBtn.SetBinding(Button.CommandProperty, CreateBinding((SoldevoPetManagementViewModel x) => x.SavePetCommand));

            // Despite its name, this stack holds the whole form, and the order of its children
            // sets the top-to-bottom order of the fields, with 10 units between them.
            var buttons = new StackLayout { Spacing = 10, Children = { petName, dateOfBirth, sexo, specie, race, petStatus, saveBtn
            } };

            var grdMain = new Grid { Padding = 5 };
            grdMain.Children.Add(buttons);

            Content = grdMain;
        }

        public SoldevoPetManagementPage()
            : base(true)
        {

        }
    }
}
