/*
 * Builds a list cell for one responsible contact. The header row shows the bound description with
 * a chevron icon. The edit panel holds a type picker, contact and observation entries and a
 * removal switch, and it is attached to or detached from a two-row container on each tap of the
 * header. The panel's controls are created once and bound two-way to the same item, so edits flow
 * back to the model. A local flag captured by the tap command records whether the panel is shown.
 */
using FenroRio.Services.Custom.Soldevo.Models;
using Xamarin.Forms;

namespace FenroRio.Controls.CustomCells.Custom.Soldevo
{
    /// <summary>
    /// Cell for one SoldevoResponsibleContact: a header row shows the description, and tapping it
    /// toggles an editable panel below.
    /// </summary>
    public class ContactCell : ViewCell
    {
        public ContactCell()
        {
            // Captured by the tap command's closure, so each cell instance keeps its own expanded
            // state; starting at false makes the first tap expand.
            var taped = false;
            // Icon glyphs swapped on the header to signal expand versus collapse; they render in
            // the icon font set on iconExpand.
            var sourceExpand = "\uF078";
            var sourceHide = "\uF077";

            var type = new Label { Text = "Tipo" };
            var typePicker = new Picker { Title = "Tipo", ItemsSource = SoldevoResponsibleContact.SoldevoContactTypes };
            // Two-way, so picking a type writes ContactTypeFromList on the bound contact.
            typePicker.SetBinding(Picker.SelectedItemProperty, Binding.Create<SoldevoResponsibleContact>(x => x.ContactTypeFromList, mode: BindingMode.TwoWay));
            var contact = new Entry();
            contact.SetBinding(Entry.TextProperty, Binding.Create<SoldevoResponsibleContact>(x => x.Description, mode: BindingMode.TwoWay));
            var observation = new Entry();
            observation.SetBinding(Entry.TextProperty, Binding.Create<SoldevoResponsibleContact>(x => x.Observation, mode: BindingMode.TwoWay));
            var remove = new Label { Text = "Remover" };
            var deleted = new Switch();
            // Two-way, so flipping the switch only sets Deleted on the model; the row itself stays
            // in the list.
            deleted.SetBinding(Switch.IsToggledProperty, Binding.Create<SoldevoResponsibleContact>(x => x.Deleted, mode: BindingMode.TwoWay));
            var removeFieldStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { remove, deleted }
            };

            // Built once but not placed in containerGrid here; the tap command adds it to row 1
            // and removes it again, so the same controls and bindings are reused on every toggle.
            var stackRoot = new StackLayout
            {
                Spacing = 3,
                Children =
                {
                    type,
                    typePicker,
                    new CustomSfTextInputLayout(contact, "Email / Número", 0),
                    new CustomSfTextInputLayout(observation, "Observação", 0),
                    removeFieldStack
                }
            };

            // hr and containerGrid share the content grid's single cell, so the accent-coloured
            // box sits behind the white container and shows around its margin of 3 as a border.
            var hr = new BoxView { BackgroundColor = App.Current.StyleKit.AccentColor };

            var cpf = new Label { TextColor = Color.Black, FontSize = 20 };
            // One-way, but the contact Entry writes Description two-way, so typing there updates
            // this header.
            cpf.SetBinding(Label.TextProperty, Binding.Create<SoldevoResponsibleContact>(x => x.Description));
            var iconExpand = new Label
            {
                FontFamily = FenroRio.Helpers.IconHelper.GetFontName(FenroRio.Helpers.IconHelper.FontAwesomeType.solid),
                Margin = new Thickness(0, 0, 10, 0),
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 20,
                Text = sourceExpand
            };

            var grid = new Grid
            {
                Padding = 5,
                ColumnDefinitions =
                {
                    new ColumnDefinition
                    {
                        Width = GridLength.Auto
                    },
                    new ColumnDefinition
                    {
                        Width = GridLength.Star
                    }
                }
            };
            // Description takes the Auto column; the icon fills the Star column and is
            // end-aligned, which pushes it to the right edge.
            grid.Children.Add(cpf, 0, 0);
            grid.Children.Add(iconExpand, 1, 0);

            var containerGrid = new Grid
            {
                BackgroundColor = Color.White,
                Margin = 3,
                Padding = 5,
                RowDefinitions =
                {
                    new RowDefinition{ Height = GridLength.Auto },
                    new RowDefinition{ Height = GridLength.Auto }
                }
            };
            containerGrid.Children.Add(grid, 0, 0);

            grid.Behaviors.Add(new TapViewBehavior
            {
                Command = new Command(() =>
                {
                    if (!taped)
                    {
                        // Row 1 is an Auto row, so it takes no height while the panel is detached
                        // and grows to fit once it is added.
                        containerGrid.Children.Add(stackRoot, 0, 1);
                        iconExpand.Text = sourceHide;
                    }
                    else
                    {
                        containerGrid.Children.Remove(stackRoot);
                        iconExpand.Text = sourceExpand;
                    }
                    // Flipped after the branch, so the next tap takes the other branch.
                    taped = !taped;

                })
            });

            var content = new Grid
            {
                Padding = 5,
                Margin = new Thickness(0, 0, 0, 10),
                Children =
                {
                    hr,
                    containerGrid
                }
            };

            View = content;
        }
    }
}
