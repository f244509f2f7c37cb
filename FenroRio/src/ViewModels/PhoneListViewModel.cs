/*
 * Lists the phones of either a data item or an application user, as chosen by the
 * PhoneListParameter passed on navigation, and opens the edit page for a tapped phone.
 * OnNavigatedToAsync stores the parameter before calling LoadData. LoadData clears PhoneList and
 * refills it through LoadPhones. Both LoadPhones and NavigateToPhone read CurrentParameter, so it
 * must be set before either runs.
 */
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.DataModels;
using FenroRio.Mvvm;
using FenroRio.Services;
using FenroRio.Services.Dialog;
using FenroRio.Services.Phone;
using FenroRio.Views;
using Naylah.Core.Entities;
using Naylah.Xamarin.Extensions;
using Naylah.Xamarin.Services.NavigationService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FenroRio.ViewModels
{
    public class PhoneListViewModel : AppViewModelBase
    {
        public PhoneService PhoneService { get; set; }

        private PhoneListParameter _currentParameter;
        public PhoneListViewModel(PhoneService _phoneService)
        {
            this.PhoneService = _phoneService;
        }
        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            // This cast sits outside LoadData's try block. A null parameter passes the cast and
            // then fails in LoadPhones at CurrentParameter.Type, where the error is caught and
            // shown in a dialog.
            this.CurrentParameter = (PhoneListParameter)parameter;
            await this.LoadData();
        }
        private async Task LoadData()
        {
            try
            {
                SetIsLoading(true, "");

                // Clearing first means a failed load leaves an empty list rather than the phones
                // of a previous parameter.
                this.ResetProps();
                await this.LoadPhones();
            }
            catch (Exception e)
            {
                await DialogExceptionService.Show(e);
            }
            finally
            {
                SetIsLoading(false, "");
            }
        }

        private async Task LoadPhones()
        {
            var list = new List<Phone>();

            // Only the DataItem case reads DataItem.Id, so DataItem must be non-null for that
            // type. An unrecognised type leaves the list empty.
            switch (CurrentParameter.Type)
            {
                case PhoneListParameter.PhoneTargetType.DataItem:
                    list = (await this.PhoneService.GetAllByDataItemId(CurrentParameter.DataItem.Id)).ToList();
                    break;

                case PhoneListParameter.PhoneTargetType.ApplicationUser:
                    list = (await this.PhoneService.GetAllByApplicationUserId(CurrentParameter.ApplicationUserId)).ToList();
                    break;

                default:
                    break;
            }

            // Assigning a new collection raises a change for PhoneList itself, not item-level
            // events.
            this.PhoneList = list.ToObservableCollection();

        }
        #region Properties

        private ObservableCollection<Phone> _phoneList;
        public ObservableCollection<Phone> PhoneList
        {
            get => _phoneList; set
            {
                Set(ref _phoneList, value);
            }
        }
        #endregion

        #region Commands
        public RelayCommand<Phone> NavigateToPhoneCommand
        {
            get
            {
                return new RelayCommand<Phone>(async (Phone p) =>
                {
                    await this.NavigateToPhone(p);
                }
                );
            }
        }

        #endregion

        #region Actions
        private async Task NavigateToPhone(Phone phone)
        {
            try
            {
                SetIsLoading(true, "");

                // The list's DataItem is passed on even when listing by application user, where it
                // may be null. PhoneViewModel uses its Id only when creating a new phone.
                var newPhoneParameter = new PhoneEditParameter
                {
                    CurrentPhone = phone,
                    CurrentDataItem = CurrentParameter.DataItem
                };

                await this.NavigationService.NavigateAsync(
                    new PhoneEditPage(), newPhoneParameter);

            }
            catch (Exception e)
            {
                await DialogExceptionService.Show(e);
            }
            finally
            {
                SetIsLoading(false, "");
            }
        }

        #endregion
        public PhoneListParameter CurrentParameter { get => _currentParameter; set => Set(ref _currentParameter, value); }

        private void ResetProps()
        {
            // Leaves an empty collection rather than null, so bindings always have a collection.
            this.PhoneList = new ObservableCollection<Phone>();
        }



    }

    /// <summary>
    /// Navigation parameter for PhoneListViewModel. The DataItem target type lists the phones of
    /// DataItem, the ApplicationUser type those of ApplicationUserId.
    /// </summary>
    public class PhoneListParameter
    {
        /// <summary>
        /// Selects which PhoneService query LoadPhones uses, and so whether DataItem or
        /// ApplicationUserId must be filled.
        /// </summary>
        public enum PhoneTargetType
        {
            DataItem, ApplicationUser
        }
        public PhoneTargetType Type { get; set; }
        public string ApplicationUserId { get; set; }
        public DataItem DataItem { get; set; }
    }
}
