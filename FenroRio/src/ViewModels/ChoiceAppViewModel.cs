/*
 * Shows a list of applications handed over on navigation so the user can choose one.
 * OnNavigatedToAsync stores the parameter, and LoadData copies its Applications list into the
 * observable ApplicationList used for display.
 */
using FenroRio.Core.Data.DataModels;
using Naylah.Xamarin.Extensions;
using Naylah.Xamarin.Services.NavigationService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace FenroRio.ViewModels
{
	public class ChoiceAppViewModel : FenroRio.ViewModels.Base.FenroRioViewModelBase
	{
		private System.Collections.ObjectModel.ObservableCollection<FenroRio.Core.Data.DataModels.Application> _applicationList;

		public System.Collections.ObjectModel.ObservableCollection<FenroRio.Core.Data.DataModels.Application> ApplicationList
		{
			get { return _applicationList; }
			set { Set(ref _applicationList, value); }
		}


		private ChoiceAppViewModelParameter _currentParameter;

		public ChoiceAppViewModelParameter CurrentParameter
		{
			get { return _currentParameter; }
			set { Set(ref _currentParameter, value); }
		}


		public ChoiceAppViewModel() : base()
		{

		}
		public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
		{
			// There is no null fallback or catch here. The parameter must be a
			// ChoiceAppViewModelParameter with a non-null Applications list, otherwise the cast or
			// LoadData throws to the caller.
			this.CurrentParameter = (ChoiceAppViewModelParameter)parameter;
			await LoadData();

		}
		private async Task LoadData()
		{
			// This runs synchronously because nothing is awaited. A new collection replaces the
			// property each time rather than the existing one being updated.
			this.ApplicationList = CurrentParameter.Applications.ToObservableCollection();
		}

	}
	public class ChoiceAppViewModelParameter
	{
		public ChoiceAppViewModelParameter() { }

		public List<Application> Applications { get; set; }
	}
}
