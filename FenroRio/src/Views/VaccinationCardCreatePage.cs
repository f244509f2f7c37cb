/*
 * Builds a scrollable form for one vaccination card, with text entries for vaccine name, dose,
 * weight, responsible person and observation, plus a return-date picker, all two-way bound to the
 * page's view model. Typed values go straight into CurrentVaccinationCard or into the view model's
 * Dose and PetWeight properties. Saving and deleting are handed to view model commands. Pressing
 * Next in each entry moves focus down the form in display order.
 */
using FenroRio.Controls;
using FenroRio.Controls.Extras;
using FenroRio.Helpers;
using FenroRio.ViewModels;
using System;
using Xamarin.Forms;

namespace FenroRio.Views
{
    public class VaccinationCardCreatePage : ContentPageDataBase<VaccinationCardCreateViewModel>
    {
        public VaccinationCardCreatePage() : base(true)
        {
        }

        public override void OnCreate()
        {
            Title = "Cartão de Vacinação";

            // Secondary order puts this item in the toolbar's overflow menu instead of showing it
            // as a visible button; the command is read once here and is not bound.
            var deleteButton = new BindableToolbarItem()
            {
                Text = "Excluir",
                Order = ToolbarItemOrder.Secondary,
                Command = Vm.DeleteCommand
            };

            ToolbarItems.Add(deleteButton);
            Content = GetCenterLayout();
        }

        private View GetCenterLayout()
        {
            var vaccineName = new CustomEntry
            {
                ReturnType = ReturnType.Next
            };

            // The two-way binding on a nested path writes the typed text into the current card
            // object itself, so the card already holds the edits when save runs.
            vaccineName.SetBinding(Entry.TextProperty,
                CreateBinding(vm => vm.CurrentVaccinationCard.VaccineName, BindingMode.TwoWay));

            var vaccineNameCustomEntry = new CustomSfTextInputLayout(vaccineName, "Vacina", 0);

            var dose = new CustomEntry
            {
                ReturnType = ReturnType.Next,
                Keyboard = Keyboard.Numeric
            };

            // Dose and weight bind to view model properties, not to card fields. The numeric
            // keyboard only changes the on-screen keys, and the value still arrives as entry text.
            dose.SetBinding(Entry.TextProperty,
                CreateBinding(vm => vm.Dose, BindingMode.TwoWay));

            var doseCustomEntry = new CustomSfTextInputLayout(dose, "Dose (ml)", 0);

            var weight = new CustomEntry
            {
                ReturnType = ReturnType.Next,
                Keyboard = Keyboard.Numeric
            };

            weight.SetBinding(Entry.TextProperty,
                CreateBinding(vm => vm.PetWeight, BindingMode.TwoWay));

            var weightCustomEntry = new CustomSfTextInputLayout(weight, "Peso (kg)", 0);

            var responsible = new CustomEntry
            {
                ReturnType = ReturnType.Next
            };

            responsible.SetBinding(Entry.TextProperty,
                CreateBinding(vm => vm.CurrentVaccinationCard.Responsible, BindingMode.TwoWay));

            var responsibleCustomEntry = new CustomSfTextInputLayout(responsible, "Responsável", 0);

            var observation = new CustomEntry
            {
                ReturnType = ReturnType.Next
            };

            observation.SetBinding(Entry.TextProperty,
                CreateBinding(vm => vm.CurrentVaccinationCard.Observation, BindingMode.TwoWay));

            var observationCustomEntry = new CustomSfTextInputLayout(observation, "Observação", 0);

            // The picker starts at the current date, and the NextDate binding below replaces that
            // value once the binding context supplies a card.
            var nextDateEntry = new CustomDatePicker(DateTime.Now, null, "dd/MM/yyyy")
            {
            };

            nextDateEntry.SetBinding(DatePicker.DateProperty,
                CreateBinding(vm => vm.CurrentVaccinationCard.NextDate, BindingMode.TwoWay));

            var nextDatelabel = new CustomLabel
            {
                Text = "Data do Retorno"
            };

            // The outer horizontal stack holds a single vertical stack, so the label sits above
            // the picker and both stretch across the width.
            var nextDateStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        Children =
                        {
                            nextDatelabel,
                            nextDateEntry
                        },
                        HorizontalOptions = LayoutOptions.FillAndExpand
                    }
                },
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var saveButton = new ButtonStackLayout
            {
                LabelButton =
                {
                    Text = "Salvar"
                }
            };
            // The tap gets a new Command that forwards to SaveVaccinationCardCommand with a null
            // parameter. That wrapper has no CanExecute of its own.
            saveButton.Behaviors.Add(new TapViewBehavior { Command = new Command(() => Vm.SaveVaccinationCardCommand.Execute(null))});

            // Putting the cursor at 0 and the selection over the whole text selects the existing
            // dose, so typing replaces it instead of appending.
            vaccineName.Completed += (s, e) => { dose.Focus(); dose.CursorPosition = 0; dose.SelectionLength = dose.Text.Length; };
            // Weight gets the same select-all step; the later fields only receive focus, so typing
            // there appends to any existing text.
            dose.Completed += (s, e) => { weight.Focus();       weight.CursorPosition = 0; weight.SelectionLength = weight.Text.Length; };
            weight.Completed += (s, e) => { responsible.Focus(); };
            responsible.Completed += (s, e) => { observation.Focus(); };
            observation.Completed += (s, e) => { nextDateEntry.Focus(); };

            // The order of the children sets the order on screen, which matches the focus chain
            // above. The ScrollView lets the form scroll when it is taller than the screen.
            var stack = new StackLayout
            {
                Padding = 15,
                Children =
                {
                    vaccineNameCustomEntry,
                    doseCustomEntry,
                    weightCustomEntry,
                    responsibleCustomEntry,
                    observationCustomEntry,
                    nextDateStackLayout,
                    saveButton
                }
            };

            var scroll = new ScrollView
            {
                Content = stack
            };

            return scroll;
        }
    }
}
