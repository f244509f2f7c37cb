/*
 * Builds one pet card in code. The header shows the pet's sex colour and name. The editor covers
 * name, birth date, sex, species, race and the active flag, and each of these binds two-way into
 * the same SoldevoPetFull. A tap behavior on the header adds or removes the editor as a second row
 * of the card and swaps the header glyph. The species picker drives the race picker: picking a
 * species refilters the view model's race list into raceList and hands it to racePicker. That is
 * why this picker and this list are fields rather than locals.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Humanizer;
using FenroRio.Converters;
using FenroRio.Converters.Custom.Soldevo;
using FenroRio.Helpers;
using FenroRio.ViewModels.Custom.Soldevo;
using Naylah.Xamarin.Extensions;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;

namespace FenroRio.Controls.CustomCells.Custom.Soldevo
{
    /// <summary>
    /// Card for one pet: a header row that toggles an inline editor. Every binding here targets
    /// SoldevoPetFull, so the cell's BindingContext must be one.
    /// </summary>
    public class PetsCell : ViewCell
    {

        /// <summary>
        /// Starts as the view model's full race list and is replaced by a filtered copy whenever
        /// the species changes; the view model's own RaceList is only read here, never reassigned.
        /// </summary>
        ObservableCollection<Services.Custom.Soldevo.Models.SoldevoRaceFull> raceList;

        /// <summary>
        /// Resolved once per cell from the app container; it supplies both SpecieList and RaceList
        /// for the pickers.
        /// </summary>
        SoldevoEditResponsibleViewModel vm = App.Resolve<SoldevoEditResponsibleViewModel>();

        Picker racePicker = new Picker()
        {
            ItemDisplayBinding = new Binding("Name"),
            Title = "Raça"
        };
        public PetsCell()
        {
            // Expanded state of this cell's editor, captured by the tap command closure so each
            // cell keeps its own; false means the editor is not in the card.
            bool taped = false;
            var sourceExpand = "\uf078";
            var sourceHide = "\uf077";

            raceList = vm.RaceList;

            var iconSexPet = new Label
            {
                FontFamily = IconHelper.GetFontName(IconHelper.FontAwesomeType.solid),
                FontSize = 25,
                Text = IconHelper.ConvertToUnicode("f1b0"),
                VerticalTextAlignment = TextAlignment.Center
            };

            iconSexPet.SetBinding(Label.TextColorProperty, Binding.Create<Services.Custom.Soldevo.Models.SoldevoPetFull>(x => x.Sex, converter: new SexToColorConverter {}));

            var petName = new Label
            {
                FontSize = 16,
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center

            };

            petName.SetBinding(Label.TextProperty, Binding.Create<Services.Custom.Soldevo.Models.SoldevoPetFull>(o => o.Name));


            var gridTop = new StackLayout() { Orientation = StackOrientation.Horizontal, Spacing = 20 };
            gridTop.Children.Add(iconSexPet);
            gridTop.Children.Add(petName);

            var imgBackOfPetName = new BoxView { BackgroundColor = App.Current.StyleKit.AccentColor };

            var iconExpand = new Label
            {
                FontFamily = IconHelper.GetFontName(IconHelper.FontAwesomeType.solid),
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 20,
                Margin = new Thickness(0, 0, 10, 0),
                Text = sourceExpand,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center
            };


            // The Auto column sizes to the icon and name, and the Star column takes the remaining
            // width, so the end-aligned expand glyph sits at the right edge of the header.
            var grid = new Grid() { Padding = 5 };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.Children.Add(gridTop, 0, 0);
            grid.Children.Add(iconExpand, 1, 0);


            Entry entryPetName = new Entry();
            // TwoWay, so typing in the editor writes Name back to the same pet the header label
            // reads.
            entryPetName.SetBinding(Entry.TextProperty, Binding.Create<Services.Custom.Soldevo.Models.SoldevoPetFull>(x => x.Name, BindingMode.TwoWay));


            CustomSfTextInputLayout entryPetNameWithHeader = new CustomSfTextInputLayout(entryPetName, "Nome");


            Label dateBirthLabel = new Label() { Text = "Data de Nascimento" };
            DatePicker datePicker = new DatePicker();
            datePicker.SetBinding(DatePicker.DateProperty, Binding.Create<Services.Custom.Soldevo.Models.SoldevoPetFull>(x => x.DateOfBirth, BindingMode.TwoWay));

            var dateBirthLayout = new StackLayout() { };
            dateBirthLayout.Children.Add(dateBirthLabel);
            dateBirthLayout.Children.Add(datePicker);


            Label sexLabel = new Label { Text = "Sexo" };

            // Sex is bound as a plain string, so a pet whose Sex is anything other than M or F
            // matches no item and the picker shows nothing selected.
            var sexSource = new List<string> { "M", "F" };

            Picker sexPicker = new Picker()
            {

                Title = "Sexo",
                ItemsSource = sexSource,
            };
            sexPicker.SetBinding(Picker.SelectedItemProperty, Binding.Create<Services.Custom.Soldevo.Models.SoldevoPetFull>(x => x.Sex, BindingMode.TwoWay));


            var sexLayout = new StackLayout() { };
            sexLayout.Children.Add(sexLabel);
            sexLayout.Children.Add(sexPicker);

            Label active = new Label() { Text = "Ativo" };
            Switch isActive = new Switch();
            isActive.SetBinding(Switch.IsToggledProperty, Binding.Create<Services.Custom.Soldevo.Models.SoldevoPetFull>(x => x.Active, BindingMode.TwoWay));

            var isAtiveLayout = new StackLayout() { Orientation = StackOrientation.Horizontal };
            isAtiveLayout.Children.Add(active);
            isAtiveLayout.Children.Add(isActive);



            //Specie Widget
            Label specieLabel = new Label { Text = "Espécie" };

            Picker specieObj = new Picker()
            {
                ItemDisplayBinding = new Binding("Name"),
                ItemsSource = vm.SpecieList,
                Title = "Espécie"
            };

            // The converter receives vm.SpecieList as its parameter. The handler is attached here,
            // before any BindingContext exists, so when a pet arrives and this binding selects its
            // species, the race list is filtered for that species.
            specieObj.SetBinding(Picker.SelectedItemProperty, Binding.Create<Services.Custom.Soldevo.Models.SoldevoPetFull>(x => x.Specie, BindingMode.TwoWay, new SpecieNameToSpecieConverter(), vm.SpecieList));
            specieObj.SelectedIndexChanged += SpeciePicker_SelectedIndexChanged;

            var specieLayout = new StackLayout() { };
            specieLayout.Children.Add(specieLabel);
            specieLayout.Children.Add(specieObj);


            //Race Widget
            Label raceLabel = new Label { Text = "Raça" };

            // The converter parameter is the list raceList refers to at this moment, which is the
            // full race list; later species changes replace the field and ItemsSource but leave
            // this parameter pointing at the full list.
            racePicker.SetBinding(Picker.SelectedItemProperty, Binding.Create<Services.Custom.Soldevo.Models.SoldevoPetFull>(x => x.Race, BindingMode.TwoWay, new RaceFromListConverter(), raceList));


            var raceLayout = new StackLayout() { };
            raceLayout.Children.Add(raceLabel);
            raceLayout.Children.Add(racePicker);

            var gridEdit = new StackLayout
            {
                Spacing = 10,
                Children =
                    {
                        entryPetNameWithHeader,
                        dateBirthLayout,
                        sexLayout,
                        specieLayout,
                        raceLayout,
                        isAtiveLayout
                    }
            };


            var gridEditContainer = new Grid
            {
                Children =
                    {
                        gridEdit
                    }
            };

            var generalGrid = new Grid()
            {
                BackgroundColor = Color.White,

                Margin = 3,
                Padding = 5,

            };
            generalGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            generalGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            generalGrid.Children.Add(grid, 0, 0);
            TapViewBehavior tapBehavior;
            // Attached to the header grid only, so taps inside the editor fields do not collapse
            // the card.
            grid.Behaviors.Add(tapBehavior = new TapViewBehavior
            {
                Command = new Command(() =>
                {
                    if (!taped)
                    {
                        // Row 1 of generalGrid is Auto-sized, so adding the editor there grows the
                        // card and removing it shrinks the card back to the header row.
                        generalGrid.Children.Add(gridEditContainer, 0, 1);
                        iconExpand.Text = sourceHide;
                    }
                    else
                    {
                        generalGrid.Children.Remove(gridEditContainer);
                        iconExpand.Text = sourceExpand;
                    }
                    taped = !taped;

                })
            });


            // Both children share cell 0,0; the accent BoxView is added first so it sits behind
            // the white card, and the card's margin of 3 lets it show as an accent border.
            Grid containerGrid = new Grid() { Margin = new Thickness(0, 0, 0, 10) };
            containerGrid.Children.Add(imgBackOfPetName);
            containerGrid.Children.Add(generalGrid);

            // Set after the race binding; no species has been selected yet at this point, so
            // raceList is still the full list.
            racePicker.ItemsSource = raceList;

            View = containerGrid;
        }

        private void SpeciePicker_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // A null or non-SoldevoSpecie selection, or a race with no Specie, throws inside this
            // block and is caught, leaving racePicker with its previous list.
            try
            {
                var specieObj = sender as Picker;
                var specie = specieObj.SelectedItem as Services.Custom.Soldevo.Models.SoldevoSpecie;

                // Keeps only races whose Specie.Id equals the selected species Id. For example,
                // with races of species 1, 2 and 2 and species 2 selected, the picker gets the two
                // matching races.
                raceList = vm.RaceList.Where(x => x.Specie.Id == specie.Id).ToObservableCollection();
                racePicker.ItemsSource = raceList;

            }
            catch (System.Exception)
            {

            }
        }

    }
}
