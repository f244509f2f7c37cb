/*
 * Builds the appointment booking form: a date picker, the list of time slots offered for that
 * date, an observation editor and a booking button, laid out in a four-row grid. The picked date,
 * the selected slot and the observation text reach AppointmentCreateViewModel through two-way
 * bindings, and the Agendar button runs its GenerateAppointmentCommand. In the Soldevo company
 * app, a pet picker fills row 2 for users who are not a clinic. Its handler writes the chosen pet
 * into SoldevoService.CurrentSoldevoUser.Responsible.SelectedPet, which is shared service state
 * and not part of Vm.
 */
using System;
using System.Linq;
using FenroRio.Controls;
using FenroRio.Controls.CustomCells;
using FenroRio.Extensions;
using FenroRio.Helpers;
using FenroRio.Services.Custom.Soldevo;
using FenroRio.Services.NativeApiAccess;
using FenroRio.ViewModels;
using Xamarin.Forms;

namespace FenroRio.Views
{
    public class AppointmentCreatePage : ContentPageDataBase<AppointmentCreateViewModel>
    {
        public AppointmentCreatePage() : base(true)
        {
        }

        public override void OnCreate()
        {
            // The title follows Vm.PageTitle through a binding instead of a fixed string.
            this.SetBindingPair(TitleProperty, () => Vm.PageTitle);

            var titleLabel = new Label
            {
                Text = $"Selecione a data para o agendamento",
                FontSize = FontHelper.GetSize(NamedSize.Medium),
                TextColor = Color.Black
            };
            titleLabel.Margin = new Thickness(0, 0, 0, 10);

            // The constructor receives DateTime.Now. The two-way binding on DateProperty then
            // keeps the picker and Vm.SelectedDateTime in step in both directions.
            var calendar = new CustomDatePicker(DateTime.Now)
            {
                Margin = new Thickness(0, 0, 0, 10),
            }.SetBindingPair(DatePicker.DateProperty, ()=> Vm.SelectedDateTime, BindingMode.TwoWay);

            var dataPickerLayout = new StackLayout
            {
                Children =
                {
                    titleLabel,
                    calendar
                }
            };

            var dataPicker = new Grid
            {
                Children =
                {
                    dataPickerLayout
                }
            };


            // The label is visible only while Vm.TimeBoxListEmpty is true, above the list in the
            // same stack, and serves as the message for a date with no slots.
            var labelNoResult = new Label
            {
                Text = "Nenhum horário disponível para a data selecionada",
                TextColor = Color.Black,
                FontSize = FontHelper.GetSize(NamedSize.Medium),
            }.SetBindingPair(IsVisibleProperty, () => Vm.TimeBoxListEmpty);

            // RecycleElement reuses cells while scrolling, and HasUnevenRows lets each TimeBoxCell
            // set its own height.
            var listView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                HasUnevenRows = true
            };
            listView.ItemTemplate = new DataTemplate(typeof(TimeBoxCell));
            
            // Tapping a slot writes it to Vm.SelectedTimeBox through the two-way SelectedItem
            // binding.
            listView.SetBindingPair(ItemsView<Cell>.ItemsSourceProperty, () => Vm.TimeBoxList)
                .SetBindingPair(ListView.SelectedItemProperty, () => Vm.SelectedTimeBox, BindingMode.TwoWay);

            var scheduleLayout = new StackLayout
            {
                Children =
                {
                    labelNoResult,
                    listView
                }
            };

            var scheduleGrid = new Grid
            {
                Children =
                {
                    scheduleLayout,
                }
            };

            var obervationEditor = new Editor
            {
                Placeholder = "Observação",
            }.SetBindingPair(Editor.TextProperty, () => Vm.Observation, BindingMode.TwoWay);

            var generateAppointmentButton = new ButtonStackLayout()
            {
                LabelButton =
                {
                    Text = "Agendar",
                }
            };

            // The wrapper Command calls Execute(null) on whatever GenerateAppointmentCommand Vm
            // holds at tap time. It defines no CanExecute of its own and does not consult that
            // command's CanExecute.
            generateAppointmentButton.Behaviors.Add(new TapViewBehavior
            {
                Command = new Command(() =>
                {
                    Vm.GenerateAppointmentCommand.Execute(null);
                })
            });

            var buttonLayout = new StackLayout { Children = { obervationEditor, generateAppointmentButton } };

            var buttonGrid = new Grid
            {
                Children =
                {
                    buttonLayout
                }
            };

            // Row 0 holds the date, row 1 the slots (the star row takes the remaining height), row
            // 2 the pet picker or nothing, and row 3 the observation and button. The loading view
            // from GenerateLoading(14) sits in row 1 together with scheduleGrid, so both share
            // that cell.
            var layout = new Grid
            {
                Padding = 10,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                },
                Children =
                {
                    { PageHelper.GenerateLoading(14), 0, 1 },
                    { dataPicker, 0, 0 },
                    { scheduleGrid, 0, 1 },
                    { buttonGrid, 0, 3 },
                }
            };
            // The pet picker is shown only in the Soldevo app and only for a user who is not a
            // clinic; otherwise row 2 stays empty.
            if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.Soldevo && !SoldevoService.CurrentSoldevoUser.IsClinic)
            {
                // ToList takes the pets as they are when the page is built, and each entry shows
                // its Name property.
                var cbPet = new Picker
                {
                    ItemsSource = SoldevoService.CurrentSoldevoUser.Responsible.Pets.ToList(),
                    Title = "Paciente",
                    ItemDisplayBinding = new Binding("Name"),
                };
                cbPet.SelectedIndexChanged += CbPet_SelectedIndexChanged;
                layout.Children.Add(cbPet, 0, 2);

            }

            Content = layout;
        }

        private void CbPet_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The picker holds SoldevoPetFull items, so the cast yields the chosen pet. With no
            // selection, SelectedItem is null and SelectedPet becomes null.
            var pet = (sender as Picker).SelectedItem as Services.Custom.Soldevo.Models.SoldevoPetFull;
            SoldevoService.CurrentSoldevoUser.Responsible.SelectedPet = pet;
        }
    }
}
