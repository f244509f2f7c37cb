/*
 * Shows the view model's groups in a pull-to-refresh list, with one GroupCell per group.
 */
using Xamarin.Forms;
using FenroRio.ViewModels;
using FenroRio.Helpers;
using FenroRio.Controls.CustomCells;

namespace FenroRio.Views
{	
	public class GroupListPage : ContentPageDataBase<GroupListViewModel>
	{
		public GroupListPage() : base(true)
		{
		}

		public override void OnCreate()
		{
			Title = "Selecione um Grupo";

            // RecycleElementAndDataTemplate needs a DataTemplate built from a type, as the
            // GroupCell template here is.
            ListView listView = new ListView(ListViewCachingStrategy.RecycleElementAndDataTemplate)
            {
                ItemTemplate = new DataTemplate(typeof(GroupCell)),
                HasUnevenRows = true,
                IsPullToRefreshEnabled = true
            };

            listView.SetBinding(ListView.IsRefreshingProperty, CreateBinding(vm => vm.IsRefreshing));
            // Pulling the list reruns the view model's navigation load with its current parameter
            // in Refresh mode. The IsRefreshing binding lets the view model stop the spinner.
            listView.RefreshCommand = new Command(async () => await Vm.OnNavigatedToAsync(Vm.CurrentParameter, Naylah.Xamarin.Services.NavigationService.NavigationMode.Refresh));
            listView.SetBinding(ListView.ItemsSourceProperty, CreateBinding(vm => vm.GroupList));

            Content = listView;
        }
	}
}
