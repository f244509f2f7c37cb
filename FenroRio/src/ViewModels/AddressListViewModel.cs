/*
 * Shows the signed-in user's saved addresses. The one whose Id matches the stored preference is
 * marked, and the device's current location is added as an extra entry. LoadData runs on every
 * navigation to and from the page. When a user with no addresses arrives and the app's
 * location-notification customization is on, it opens the edit page once per visit instead. The
 * delete command removes an address and reloads. The edit command opens the edit page with the
 * chosen address.
 */
using System;
using FenroRio.ViewModels.Base;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using System.Collections.ObjectModel;
using FenroRio.Core.Data.DataModels;
using FenroRio.Services.Address;
using FenroRio.Services.Cart;
using FenroRio.Services.NativeApiAccess;
using Xamarin.Forms;
using FenroRio.Views;
using System.Linq;
using Naylah.Xamarin.Extensions;
using FenroRio.ViewModels.Dashboard;
using System.Collections.Generic;
using FenroRio.Services.Infrastructure.Implementation;
using Acr.UserDialogs;

namespace FenroRio.ViewModels
{
    public class AddressListViewModel : FenroRioViewModelBase
    {
        private ObservableCollection<Address> _addressList;
        /// <summary>
        /// Set just before the automatic redirect and cleared only in OnNavigatedToAsync. Reloads
        /// triggered later in the same visit therefore cannot redirect a second time.
        /// </summary>
        private bool _redirectedToEdit;

        public AddressService AddressService { get; set; }

        #region Constructor
        public AddressListViewModel(AddressService _addressService )
        {
            this.AddressService = _addressService;
        }
        #endregion
        #region Methods
        public override async Task OnNavigatedToAsync(object parameter, Naylah.Xamarin.Services.NavigationService.NavigationMode mode)
        {
            _redirectedToEdit = false;
            await LoadData();
        }

        /// <summary>
        /// Reloading here does not reset _redirectedToEdit, so the list is refreshed without
        /// repeating the automatic redirect.
        /// </summary>
        public override async Task OnNavigatedFromAsync()
        {
            await LoadData();
        }


        private async Task LoadData()
        {
            try
            {

                SetIsLoading(true);
                IsRefreshing = true;
                IList<Address> addressList;

                // With no user Id the list starts empty, and nothing is requested from the
                // service.
                if (!string.IsNullOrEmpty(CurrentApplicationUser?.Id))
                {
                    addressList = await AddressService.GetAllByApplicationUserId(CurrentApplicationUser.Id);
                }
                else
                {
                    addressList = new List<Address>();
                }

                // All four conditions must hold: no addresses, the location-notification
                // customization enabled, a user present and no redirect yet. The return leaves
                // AddressList unchanged.
                if (addressList.Count.Equals(0) && CurrentApplication.Customization.NotificationCustomization.NotifyUsingLocation && this.HasUser && !_redirectedToEdit)
                {
                    
                    _redirectedToEdit = true;
                    await this.NavigationService.NavigateAsync(new AddressEditPage(), null, true);
                    return;
                }

                // Select is used only for its side effect. ToList forces it to run, setting
                // IsPreference on each address and discarding the resulting list.
                addressList?.Select(x => { x.IsPreference = PreferenceService.AddressId.Equals(x.Id); return x; }).ToList();
                Address currentUserLocation = await GetService<DashboardViewModel>().GetActualLocation();
                if (currentUserLocation != null)
                {
                    currentUserLocation.IsActualLocation = true;
                    addressList.Add(currentUserLocation);
                }
                // Sorts newest CreatedAt first. The current-location entry takes its place
                // according to its own CreatedAt, not at a fixed position.
                AddressList = addressList?.OrderByDescending(x => x?.CreatedAt)?.ToObservableCollection(); ;
            }
            catch (Exception ex)
            {
                await FenroRio.Services.Dialog.DialogExceptionService.Show(ex);
            }
            finally
            {
                IsRefreshing = false;
                SetIsLoading(false);
            }
        }
        #region Commands

        public RelayCommand<Address> DeleteAddressCommand
        {
            get
            {
                return new RelayCommand<Address>(async (Address address) =>
                {
                    try
                    {
                        UserDialogService.ShowLoading("Aguarde...");
                        // A true result reloads the whole list before the toast. A false result
                        // shows the base class's ErrorMessage.
                        if (await AddressService.Delete(address.Id))
                        {
                            await LoadData();
                            UserDialogService.Toast("Excluido com sucesso!");
                        }
                        else
                        {
                            await UserDialogService.AlertAsync(ErrorMessage, "Ops!");
                        }
                    }
                    catch (Exception ex)
                    {
                        await FenroRio.Services.Dialog.DialogExceptionService.Show(ex);
                    }
                    finally
                    {
                        UserDialogService.HideLoading();
                    }
                });
            }
        }
        #endregion

        #region NavigationCommands
        public RelayCommand<Address> NavigateToAddressEditCommand
        {
            get
            {
                return new RelayCommand<Address>(async (Address address) =>
                {
                    try
                    {
                        UserDialogService.ShowLoading("Aguarde...");
                        // The parameter carries only the address, with no data item. For an
                        // address with an Id, the edit screen then saves by update and shows the
                        // extra-info section.
                        await NavigationService.NavigateAsync(new AddressEditPage(), new AddressEditParameter() { CurrentAddress = address }, true);
                    }
                    catch (Exception ex)
                    {
                        await FenroRio.Services.Dialog.DialogExceptionService.Show(ex);
                    }
                    finally
                    {
                        UserDialogService.HideLoading();
                    }
                });
            }
        }
        #endregion
        #endregion

        #region Propertys
        public ObservableCollection<Address> AddressList
        {
            get { return _addressList; }
            set { Set(ref _addressList, value); }
        }
        /// <summary>
        /// Computed on each read. No change notification is raised for it in this class.
        /// </summary>
        public bool RememberLastChoiceVisible => !string.IsNullOrEmpty(CurrentApplicationUser?.Id);
        #endregion

    }
}
