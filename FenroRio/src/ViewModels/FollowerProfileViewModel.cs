/*
 * Shows one follower's profile. On a fresh navigation the passed user becomes SelectedFollower,
 * the page title takes the user's full name, and that user's phones are fetched into PhoneList.
 * The commands then act on SelectedFollower: opening a mailto link, opening a tel link for a
 * chosen phone, or opening the chat page with the follower passed as the navigation parameter.
 * LoadData must set SelectedFollower before LoadPhones runs, since the phone query reads its Id.
 */
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.DataModels;
using FenroRio.Services.Phone;
using FenroRio.ViewModels.Base;
using FenroRio.Views.Custom;
using Naylah.Xamarin.Services.NavigationService;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Naylah.Xamarin.Extensions;
using System.Collections.ObjectModel;

namespace FenroRio.ViewModels
{
    public class FollowerProfileViewModel : FenroRioViewModelBase
    {
        #region Props

        private ApplicationUser _selectedFollower;
        public ApplicationUser SelectedFollower
        {
            get { return _selectedFollower; }
            set { Set(ref _selectedFollower, value); }
        }

        private bool _btnChatVisible;
        public bool BtnChatVisible
        {
            get { return _btnChatVisible; }
            set { Set(ref _btnChatVisible, value); }
        }

        private ObservableCollection<Phone> _phoneList;
        public ObservableCollection<Phone> PhoneList
        {
            get { return _phoneList; }
            set { Set(ref _phoneList, value); }
        }









        #endregion


        #region Services
        PhoneService phoneService { get; set; }
        #endregion


        #region Constructors

        public FollowerProfileViewModel(PhoneService _phoneService)
        {
            phoneService = _phoneService;
        }

        #endregion




        #region OnNavigated

        /// <inheritdoc />
        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            // Only a New navigation reloads, so returning to this page by going back keeps the
            // follower and phones already shown.
            if (mode == NavigationMode.New)
            {
                // The as-cast turns any parameter that is not an ApplicationUser into null;
                // reading FullName then throws, and the catch below shows the exception in a
                // dialog.
                await LoadData(parameter as ApplicationUser);
            }
        }

        #endregion






        #region Supportive methods

        private async Task LoadData(ApplicationUser User)
        {
            try
            {
                IsBusy = true;

                // Clears the follower and makes the chat button visible again, so nothing from a
                // previous follower remains before the new one is set.
                this.ResetProps();

                this.SelectedFollower = User;

                this.PageTitle = SelectedFollower.FullName;

                await LoadPhones();

                // Only the TelmeLin company app hides the chat button; every other app keeps the
                // true set by ResetProps.
                if(CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.TelmeLin)
                {
                    this.BtnChatVisible = false;
                }

            }
            catch (Exception ex)
            {
                await FenroRio.Services.Dialog.DialogExceptionService.Show(ex);
            }
            finally { IsBusy = false; }
        }

        private async Task LoadPhones()
        {
            // Queries by the follower's Id, so SelectedFollower must be set first; the result
            // replaces PhoneList as a whole rather than being added to the existing collection.
            var phones = await phoneService.GetAllByApplicationUserId(SelectedFollower.Id);

            PhoneList = phones.ToObservableCollection();
        }

        private void OpenUri()
        {
            // The email is appended as-is after "mailto:"; the Uri constructor throws for a string
            // it cannot parse.
            Device.OpenUri(new Uri("mailto:" + SelectedFollower.Email));
        }

        private async Task OpenChat()
        {
            try
            {
                await NavigationService.NavigateAsync(new ApplicationUserChatPage(), SelectedFollower);
            }
            catch (Exception)
            {

                throw;
            }
           
        }

        private void OpenPhone(Phone phone)
        {
            // Builds a tel: link from the phone's Number, so a Number of 5551234 gives
            // tel:5551234.
            Device.OpenUri(new Uri(String.Format("tel:{0}", phone.Number)));
        }

        #endregion

        #region Props

        private void ResetProps()
        {
            this.SelectedFollower = null;
            this.BtnChatVisible = true;
        }

        #endregion

        #region Commands

        /// <summary>
        /// These commands are expression-bodied, so every read of one of these properties builds a
        /// new command instance.
        /// </summary>
        public RelayCommand OpenUriCommand => new RelayCommand(OpenUri);

        public RelayCommand OpenChatCommand => new RelayCommand(async () => await OpenChat());

        public RelayCommand<Phone> OpenPhoneCommand => new RelayCommand<Phone>(p => OpenPhone(p));


        #endregion
    }
}
