/*
 * Shows the view model's SubGroupList in a ListView that uses SubGroupCell rows and recycles its
 * cells.
 */
using FenroRio.Controls.CustomCells;
using FenroRio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenroRio.Views {
    public class SubGroupListPage : FenroRio.Helpers.ContentPageDataBase<SubGroupListViewModel> {
        public SubGroupListPage() : base(true) {
        }

        public override void OnCreate() {
            Title = "Selecione um Sub-Grupo";

            var subGrupoList = new ListView(ListViewCachingStrategy.RecycleElement) {
                ItemTemplate = new DataTemplate(typeof(SubGroupCell)),
                HasUnevenRows = true
            };

            subGrupoList.SetBinding(ListView.ItemsSourceProperty, CreateBinding((SubGroupListViewModel vm) => vm.SubGroupList));
            // The list's refresh indicator follows the view model's IsRefreshing value.
            subGrupoList.SetBinding(ListView.IsRefreshingProperty, CreateBinding((SubGroupListViewModel vm) => vm.IsRefreshing));

            this.Content = subGrupoList;
        }
    }
}
