/*
 * Builds a list page of collect items, all driven by bindings to the view model: an empty-state
 * label, a pull-to-refresh list that loads more as it scrolls, and a button that starts a new
 * request. Tapping a row runs the view model's detail command with no argument, so the chosen item
 * reaches the view model only through the two-way selected-item binding.
 */
using FenroRio.Controls;
using FenroRio.Controls.CustomCells.Custom.Soldevo;
using FenroRio.Helpers;
using FenroRio.ViewModels.Custom.Soldevo;
using Xamarin.Forms;

namespace FenroRio.Views.Custom.Soldevo
{
    public class SoldevoCollectListPage : ContentPageDataBase<SoldevoCollectListViewModel>
    {
        public override void OnCreate()
        {
            SetBinding(TitleProperty, CreateBinding(x => x.PageTitle));

            var labelEmpty = new Label()
            {
                Text = "Nenhum item encontrado",
                FontSize = 16,
                TextColor = Color.Black
            };

            // The label and the list sit in the same stack, so while ListEmpty is true the message
            // shows above the list.
            labelEmpty.SetBinding(IsVisibleProperty, CreateBinding(x => x.ListEmpty));

            // RecycleElement reuses CollectCell instances across rows, and HasUnevenRows lets each
            // cell set its own height.
            var collectList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                SeparatorColor = Color.Gray,
                SeparatorVisibility = SeparatorVisibility.Default,
                HasUnevenRows = true,
                IsPullToRefreshEnabled = true,
                ItemTemplate = new DataTemplate(typeof(CollectCell))
            };

            collectList.SetBinding(ListView.RefreshCommandProperty, CreateBinding(x => x.RefreshListCommand));
            // The pull-to-refresh spinner follows IsBusy, so it stops only when the view model
            // clears that flag after refreshing.
            collectList.SetBinding(ListView.IsRefreshingProperty, CreateBinding(x => x.IsBusy));
            collectList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, CreateBinding(o => o.CollectList));
            // TwoWay writes the tapped row into SelectedCollect, which the detail command must
            // read because it gets a null argument.
            collectList.SetBinding(ListView.SelectedItemProperty, CreateBinding(o => o.SelectedCollect, BindingMode.TwoWay));
            collectList.ItemTapped += CollectList_ItemTapped;

            // LoadMoreCommand is read from Vm once, here, not bound, so Vm must already exist and
            // later replacement of the command is not seen.
            collectList.Behaviors.Add(new ListViewLoadMoreBehavior(3)
            {
                LoadMoreCommand = Vm.LoadMoreCommand
            });

            var ActivityIndicador = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            // The overlay spinner uses IsLoading, separate from the IsBusy flag that drives the
            // pull-to-refresh indicator.
            ActivityIndicador.SetBinding(ActivityIndicator.IsRunningProperty, CreateBinding(x => x.IsLoading));
            ActivityIndicador.SetBinding(IsVisibleProperty, CreateBinding(x => x.IsLoading));

            var submitView = new ButtonStackLayout();
            submitView.LabelButton.Text = "Gerar Solicitação";
            // The lambda looks up NavigateToCreateCollectCommand on each tap rather than capturing
            // it at creation.
            submitView.Behaviors.Add(new TapViewBehavior() { Command = new Command(() => { Vm.NavigateToCreateCollectCommand.Execute(null); }) });

            // Both children share the grid's single cell, so the centered spinner draws on top of
            // the list.
            this.Content = new Grid
            {
                Children =
                {
                    new StackLayout
                    {
                        Padding = 15,
                        Children =
                        {
                            labelEmpty,
                            collectList,
                            submitView
                        }
                    },
                    ActivityIndicador
                }
            };
        }

        void CollectList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            Vm.OpenCollectDetailCommand.Execute(null);
        }

        public SoldevoCollectListPage() : base(true)
        {

        }
    }
}
