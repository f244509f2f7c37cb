/*
 * Shows a searchable list of medical reports for the bound SoldevoMedicalReportListViewModel.
 * OnCreate builds the whole view. Three filter entries write into the view model's filter
 * properties through two-way bindings and run FilterCommand when the user finishes typing. A
 * toolbar item shows or hides the entries through ChangeFilterVisibilityCommand. A list bound to
 * MedicalReportList drives load-more paging and navigation to a report's detail. State lives in
 * the view model, and the page wires bindings and forwards events to its commands.
 */
using System;
using FenroRio.Helpers;
using FenroRio.ViewModels.Custom.Soldevo;
using FenroRio.Controls;
using FenroRio.Controls.CustomCells.Custom.Soldevo;
using FenroRio.Converters;
using Xamarin.Forms;

namespace FenroRio.Views.Custom.Soldevo
{
    public class SoldevoMedicalReportListPage : ContentPageDataBase<SoldevoMedicalReportListViewModel>
    {
        public SoldevoMedicalReportListPage() : base(true)
        {
        }

        public override void OnCreate()
        {
            
            SetBinding(TitleProperty, CreateBinding(vm => vm.PageTitle));

            var searchProtocol = new Entry()
            {
                Placeholder = "Nº Protocolo",
            };
            // Negative left, top and right margins of 15 match the grid's padding of 15, so the
            // entry reaches into that padding; the other two entries repeat the same margin.
            searchProtocol.Margin = new Thickness(-15, -15, -15, 10);
            searchProtocol.Keyboard = Keyboard.Numeric;
            // Two-way, so the typed text is already in ProtocolNumberFilter when Completed runs
            // FilterCommand.
            searchProtocol.SetBinding(Entry.TextProperty, CreateBinding(x => x.ProtocolNumberFilter, BindingMode.TwoWay));
            searchProtocol.SetBinding(IsVisibleProperty, CreateBinding(x => x.FilterVisible));
            // All three entries share Search_Completed, so pressing return in any of them runs the
            // same FilterCommand with whatever the three fields hold.
            searchProtocol.Completed += Search_Completed;

            var searchPetName = new Entry()
            {
                Placeholder = "Nome do paciente"
            };
            searchPetName.Margin = new Thickness(-15, -15, -15, 10);
            searchPetName.SetBinding(Entry.TextProperty, CreateBinding(x => x.PetNameFilter, BindingMode.TwoWay));
            searchPetName.SetBinding(IsVisibleProperty, CreateBinding(x => x.FilterVisible));
            searchPetName.Completed += Search_Completed;

            var searchResponsibleName = new Entry()
            {
                Placeholder = "Nome do responsável"
            };
            searchResponsibleName.Margin = new Thickness(-15, -15, -15, 10);
            searchResponsibleName.SetBinding(Entry.TextProperty, CreateBinding(x => x.ResponsibleNameFilter, BindingMode.TwoWay));
            searchResponsibleName.SetBinding(IsVisibleProperty, CreateBinding(x => x.FilterVisible));
            searchResponsibleName.Completed += Search_Completed;

            var toolbarSearch = new ToolbarItem() { Text = "Pesquisar" };

            toolbarSearch.SetBinding(MenuItem.CommandProperty, CreateBinding(x => x.ChangeFilterVisibilityCommand));
            // The icon is derived from FilterVisible through VisibilityToIconConverter, so it
            // switches whenever the filters are shown or hidden.
            toolbarSearch.SetBinding(MenuItem.IconProperty, CreateBinding(x => x.FilterVisible, converter: new VisibilityToIconConverter()));

            // Works alongside the bound command: it reads Vm.FilterVisible when it fires and
            // focuses the protocol entry only while the filters are showing.
            toolbarSearch.Clicked += (s, e) => 
            {
                if (Vm.FilterVisible)
                {
                    searchProtocol.Focus();
                }
            };

            ToolbarItems.Add(toolbarSearch);

            // RecycleElement reuses cell instances as rows scroll, so ResponseMedicalReportCell
            // has to refresh from its binding context. HasUnevenRows lets each row size to its
            // content.
            var timeline = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                SeparatorVisibility = SeparatorVisibility.None,
                IsPullToRefreshEnabled = false,
                ItemTemplate = new DataTemplate(typeof(ResponseMedicalReportCell)),
                HasUnevenRows = true
            };

            timeline.SetBinding(ListView.ItemsSourceProperty, CreateBinding(o => o.MedicalReportList));
            timeline.SetBinding(ListView.SelectedItemProperty, CreateBinding(o => o.SelectedMedicalReportList, BindingMode.TwoWay));
            // Pull-to-refresh is off, so IsRefreshing only shows the spinner while the view model
            // reports IsBusy.
            timeline.SetBinding(ListView.IsRefreshingProperty, CreateBinding(o => o.IsBusy));
            // LoadMoreCommand is copied from Vm once here rather than bound, so a command object
            // replaced on the view model later is not seen by the behaviour.
            timeline.Behaviors.Add(new ListViewLoadMoreBehavior(3) { LoadMoreCommand = Vm.LoadMoreCommand });
            timeline.ItemTapped += MedicalReports_ItemTapped;

            var petListEmpty = new Label()
            {
                Text = "Nenhum laudo encontrado",
                FontSize = 16,
                TextColor = Color.Black,
            };
            // Visibility follows the view model's ListMedicalReportEmpty flag, not the list's item
            // count.
            petListEmpty.SetBinding(IsVisibleProperty, CreateBinding(x => x.ListMedicalReportEmpty));

            Content = new Grid()
            {
                Padding = 15,
                Children =
                {
                    new StackLayout()
                    {
                        // This order sets the on-screen order: protocol, responsible name, pet
                        // name, then the empty message above the list.
                        Children =
                        {
                            searchProtocol,
                            searchResponsibleName,
                            searchPetName,
                            petListEmpty,
                            timeline
                        }
                    }

                }
            };

        }

        private void Search_Completed(object sender, EventArgs e)
        {
            // Runs with a null parameter, so the command has to work from the filter properties
            // the entries have already written.
            Vm.FilterCommand.Execute(null);
        }

        private void MedicalReports_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Passes no item; the target report comes from SelectedMedicalReportList, which the
            // two-way SelectedItem binding sets from the tapped row.
            Vm.NavigateToMedicalReportDetailCommand.Execute(null);
        }
    }
}
