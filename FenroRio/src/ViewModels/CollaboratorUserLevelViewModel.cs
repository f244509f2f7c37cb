/*
 * Shows the access levels that collaborators hold on one data item and lets the user create a new
 * one. Navigation hands in a CollaboratorUserLevelViewModelParameter. LoadData uses that
 * parameter's data item Id to fetch the levels from CollaboratorUserLevelService into an
 * observable list. The add command sends a create command built from a given level and then
 * re-sorts the list. The parameter class carries a default new level (Manager, MobileAppUser) and
 * the three named level choices, with Manager preselected.
 */
using Acr.UserDialogs;
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.Commands;
using FenroRio.Core.Data.DataModels;
using FenroRio.Services.Collaborator;
using FenroRio.Services.Dialog;
using Naylah.Xamarin.Extensions;
using Naylah.Xamarin.Services.NavigationService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace FenroRio.ViewModels
{

	/// <summary>
	/// Lists and adds the access levels of collaborators for one data item.
	/// </summary>
	public class CollaboratorUserLevelViewModel : FenroRio.ViewModels.Base.FenroRioViewModelBase
	{
		private CollaboratorUserLevelViewModelParameter _currentParameter;

		public CollaboratorUserLevelViewModelParameter CurrentParameter
		{
			get { return _currentParameter; }
			set { Set(ref _currentParameter, value); }
		}
		private ObservableCollection<CollaboratorUserLevel> _currentCollaboratorUserLevelList;

		public ObservableCollection<CollaboratorUserLevel> CurrentCollaboratorUserLevelList
		{
			get { return _currentCollaboratorUserLevelList; }
			set { Set(ref _currentCollaboratorUserLevelList, value); }
		}


		/// <summary>
		/// Set by the constructor and used both to fetch the levels in LoadData and to create one
		/// in the add command.
		/// </summary>
		public CollaboratorUserLevelService CollaboratorUserLevelService { get; set; }

		public CollaboratorUserLevelViewModel(CollaboratorUserLevelService _collaboratorUserLevelService)
		{
			this.CollaboratorUserLevelService = _collaboratorUserLevelService;
		}

		public override async System.Threading.Tasks.Task OnNavigatedToAsync(object parameter, NavigationMode mode)
		{
			// A null parameter is replaced by a default one whose CurrentDataItem is null, so the
			// later LoadData makes no service call.
			CurrentParameter = (CollaboratorUserLevelViewModelParameter)parameter ?? new CollaboratorUserLevelViewModelParameter();
			// Clearing before the load means a failed or empty load leaves an empty list.
			ResetProps();
			await LoadData();

		}
		public void ResetProps()
		{
			CurrentCollaboratorUserLevelList = new ObservableCollection<CollaboratorUserLevel>();
		}
		public async System.Threading.Tasks.Task LoadData()
		{
			try
			{
				// Both loading flags are set inside try so that finally clears them on every path,
				// including an exception or a skipped fetch.
				SetIsLoading(true);
				IsRefreshing = true;
				// A null parameter, a null data item or an empty Id skips the service call, so the
				// list stays as ResetProps left it.
				if (!string.IsNullOrEmpty(this.CurrentParameter?.CurrentDataItem?.Id))
				{
					var userLevelList = await this.CollaboratorUserLevelService.GetAllByDataItemId(this.CurrentParameter.CurrentDataItem.Id);
					// An empty result keeps the empty list from ResetProps rather than replacing
					// it.
					if (userLevelList.Count > 0)
					{
						CurrentCollaboratorUserLevelList = userLevelList.ToObservableCollection();
					}
				}
			}
			catch (Exception ex)
			{
				// A failed fetch is shown as a dialog instead of being rethrown, so
				// OnNavigatedToAsync still completes.
				await DialogExceptionService.Show(ex);
			}
			finally
			{
				IsRefreshing = false;
				SetIsLoading(false);
			}
		}
		/// <summary>
		/// Reorders the current list by Identity only; it does not fetch again from the service.
		/// </summary>
		public void ReloadInvitedUser()
		{
			// OrderBy is stable, so levels with the same Identity keep their relative order. The
			// result is a new collection, so Set raises the property change and bound views
			// refresh.
			CurrentCollaboratorUserLevelList = CurrentCollaboratorUserLevelList.OrderBy(x => x.Identity).ToObservableCollection();
		}

		/// <summary>
		/// The getter builds a new RelayCommand each time the property is read.
		/// </summary>
		public RelayCommand<CollaboratorUserLevel> AddCollaboratorUserLevelCommand
		{
			get
			{
				return new RelayCommand<CollaboratorUserLevel>(async userLevel =>
				{
					try
					{
						// The loading dialog opened here is closed in finally, so it comes down
						// after a success, after the early return on a null result, and after an
						// exception.
						UserDialogService.ShowLoading("Salvando...");
						var level = await this.CollaboratorUserLevelService.Create(new CollaboratorUserLevelCreateCommand
						{
							DataItemId = userLevel.DataItemId,
							Identity = userLevel.Identity,
							IdentityReference = userLevel.IdentityReference,
							Level = userLevel.Level,

						});
						// A null result means the level was not created, so the list is left
						// unchanged.
						if (level == null)
						{
							await UserDialogService.AlertAsync("Algo de errado aconteceu, tente novamente mais tarde");
							return;
						}
						// The new level is not added to the list here, so only the list order
						// changes.
						ReloadInvitedUser();
						// The toast names the Identity of the level that was passed in, not that
						// of the level the service returned.
						UserDialogService.Toast(userLevel.Identity + " adicionado com sucesso!");
					}
					catch (Exception ex)
					{
						await DialogExceptionService.Show(ex);
					}
					finally
					{
						UserDialogService.HideLoading();
					}


				}, false);

			}
		}
	}

	/// <summary>
	/// The constructor fills in defaults, so a page can bind to this object before a data item is
	/// chosen. CurrentDataItem stays null until the caller sets it.
	/// </summary>
	public class CollaboratorUserLevelViewModelParameter
	{
		public CollaboratorUserLevelViewModelParameter()
		{
			CurrentCollaboratorUserLevel = new CollaboratorUserLevel()
			{
				Level = CollaboratorUserLevelType.Manager,
				IdentityReference = CollaboratorUserLevelIdentityReference.MobileAppUser
			};
			CollaboratorUserLevelPresentationList = new List<CollaboratorUserLevelPresentation>()
			{
				new CollaboratorUserLevelPresentation()
				{
					Level = CollaboratorUserLevelType.Manager,
					Name ="Gerente"
				},
					new CollaboratorUserLevelPresentation()
				{
					Level = CollaboratorUserLevelType.Owner,
					Name = "Dono"
				},
					new CollaboratorUserLevelPresentation()
				{
					Level = CollaboratorUserLevelType.Interested,
					Name = "Parte Interessada"
				}
			};
			// The preselected choice matches the Manager level given to
			// CurrentCollaboratorUserLevel above, so the choice and the new level agree at the
			// start.
			SelectedCollaboratorUserLevelPresentation = CollaboratorUserLevelPresentationList.FirstOrDefault(x => x.Level == CollaboratorUserLevelType.Manager);
		}
		public CollaboratorUserLevel CurrentCollaboratorUserLevel { get; set; }
		public List<CollaboratorUserLevelPresentation> CollaboratorUserLevelPresentationList { get; set; }
		public CollaboratorUserLevelPresentation SelectedCollaboratorUserLevelPresentation { get; set; }

		public DataItem CurrentDataItem { get; set; }

	}
	/// <summary>
	/// Pairs a level with the name shown for it in the list of level choices.
	/// </summary>
	public class CollaboratorUserLevelPresentation
	{
		public string Name { get; set; }
		public CollaboratorUserLevelType Level { get; set; }
	}
}
