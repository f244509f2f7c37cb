/*
 * Shows the view model's vaccination cards in a pull-to-refresh list, together with a message
 * label whose visibility is derived from the same list and a button for registering a new vaccine.
 * Both the add button and a row tap go through NavigateToCreateVaccinationCardCommand. The button
 * passes true, while a tap first stores the tapped card as SelectedVaccinationCard and then passes
 * false.
 */
using Humanizer;
using FenroRio.Controls;
using FenroRio.Converters;
using FenroRio.Controls.CustomCells;
using FenroRio.Helpers;
using FenroRio.ViewModels;
using System;
using Xamarin.Forms;

namespace FenroRio.Views
{
    public class VaccinationCardListPage : ContentPageDataBase<VaccinationCardListViewModel>
    {
        public VaccinationCardListPage() : base(true)
        {
        }

        public override void OnCreate()
        {
            Title = "Vacinas";

            Content = GetCenterLayout();
        }

        private View GetCenterLayout()
        {
            var label = new CustomLabel
            {
                Text = "Nenhuma vacina registrada"
            };
            label.SetBinding(IsVisibleProperty,
                CreateBinding(x => x.VaccinationCardList, converter: new ListEmptyVisibilityConverter()));

            // Rows are recycled, and HasUnevenRows lets each VaccinationCardCell set its own
            // height.
            var listView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                ItemTemplate = new DataTemplate(typeof(VaccinationCardCell)),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HasUnevenRows = true,
                IsPullToRefreshEnabled = true
            };

            listView.SetBinding(ListView.RefreshCommandProperty,
                CreateBinding(vm => vm.RefreshVaccinationCardListCommand));

            // IsRefreshing follows IsBusy, so the pull-to-refresh spinner stays visible while the
            // view model reports work in progress.
            listView.SetBinding(ListView.IsRefreshingProperty,
                CreateBinding(vm => vm.IsBusy));

            listView.SetBinding(ListView.ItemsSourceProperty, CreateBinding(o => o.VaccinationCardList));

            listView.ItemTapped += VaccineCards_ItemTapped;

            var addVaccinationCardButton = new ButtonStackLayout
            {
                LabelButton =
                {
                    Text = "Cadastrar Vacina"
                }
            };
            addVaccinationCardButton.Behaviors.Add(new TapViewBehavior { Command = new Command(() => Vm.NavigateToCreateVaccinationCardCommand.Execute(true)) });

            var stack = new StackLayout
            {
                Padding = 15,
                Children =
                {
                    label,
                    listView,
                    addVaccinationCardButton
                }
            };

            return stack;
        }

        private void VaccineCards_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Any exception from the cast, the command or clearing the selection is caught and
            // discarded without a message.
            try
            {
                // Taps on anything that is not a VaccinationCard, including a null item, are
                // ignored.
                if (!(e?.Item is Core.Data.DataModels.VaccinationCard card)) return;

                // The card must be stored before the command runs, because the command receives
                // only false and no card. After the command returns, the row's selection is
                // cleared so it does not stay highlighted.
                Vm.SelectedVaccinationCard = card;
                Vm.NavigateToCreateVaccinationCardCommand.Execute(false);

                (sender as ListView).SelectedItem = null;
            }
            catch (Exception)
            {
            }
        }
    }
}
