/*
 * Builds the list of actions shown on the thanks screen from the navigation parameter and the
 * device platform. On arrival, the parameter is stored, or a default one when none is passed.
 * LoadSharedList then turns the platform's store link and the ShowMoreOption flags into SharedAux
 * entries. It replaces SharedList in a single assignment, so the bound view sees one change
 * notification.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using static Xamarin.Forms.Device;
using System.Runtime.CompilerServices;
using Naylah.Xamarin.Services.NavigationService;
using Naylah.Xamarin.Extensions;
using Naylah.Xamarin.Helpers;
using FenroRio.Resources.List;
using Naylah.Xamarin;
using GalaSoft.MvvmLight.Command;
using Naylah.Core.Data.Filter;
using Naylah.Core.Linq;
using FenroRio.ViewModels.Base;

namespace FenroRio.ViewModels
{
    public class ThanksPageViewModel : FenroRioViewModelBase
    {
        private ObservableCollection<SharedAux> _sharedList;
        private ThanksPageParameter _currentParameter;

        public override async Task OnNavigatedToAsync(object parameter, Naylah.Xamarin.Services.NavigationService.NavigationMode mode)
        {
            // A null parameter yields a default whose ShowMoreOption flags are both false, so only
            // the store entries can appear.
            CurrentParameter = (ThanksPageParameter)parameter ?? new ThanksPageParameter();
            LoadSharedList();
        }
        private void LoadSharedList()
        {
            List<SharedAux> sharedAuxes = new List<SharedAux>();

            // Android always gets the rating and share entries and reads the link from app info
            // with no emptiness check. iOS gets them only when the publication info carries a
            // non-empty link.
            if (Device.RuntimePlatform == Device.Android)
            {
                string googlePlayLink = App.AppInfo.Info.GooglePlayLink;

                sharedAuxes.Add(new SharedAux("Avaliar na Google Play", "f3ab", SharedAuxType.Store, googlePlayLink));
                sharedAuxes.Add(new SharedAux("Compartilhar", "f1e0", SharedAuxType.More, googlePlayLink));
            }
            if (Device.RuntimePlatform == Device.iOS)
            {
                if (!string.IsNullOrEmpty(CurrentApplication?.PublicationStoreInfo?.Ios?.Link))
                {
                    string iosLink = CurrentApplication.PublicationStoreInfo.Ios.Link;
                    sharedAuxes.Add(new SharedAux("Avaliar na App Store", "f179", SharedAuxType.Store, iosLink));
                    sharedAuxes.Add(new SharedAux("Compartilhar", "f1e0", SharedAuxType.More, iosLink));
                }

            }
            // Example: on iOS with no store link, Booking true and SalesOrder false, the list
            // holds just the bookings entry.
            if (CurrentParameter.ShowMoreOption.SalesOrder)
            {
                sharedAuxes.Add(new SharedAux("Ver meus pedidos", "f07a", SharedAuxType.SalesOrderApplicationUser));
            }
            if (CurrentParameter.ShowMoreOption.Booking)
            {
                
                sharedAuxes.Add(new SharedAux("Ver minhas Reservas", "f783", SharedAuxType.BookingApplicationUser));
            }

            // Built in a local list first and assigned once, so Set raises a single property
            // change for the whole list.
            SharedList = sharedAuxes.ToObservableCollection();

        }


        public ObservableCollection<SharedAux> SharedList
        {
            get =>_sharedList;
            set => Set(ref _sharedList, value);
        }

        public ThanksPageParameter CurrentParameter
        {
            get => _currentParameter;
            set => Set(ref _currentParameter, value);
        }
    }

    public class SharedAux
    {
        /// <summary>
        /// Uri defaults to an empty string for the order and booking entries, which are built
        /// without a link.
        /// </summary>
        public SharedAux(string _text, string _icon, SharedAuxType _type, string _uri = "")
        {
            Text = _text;
            Icon = _icon;
            Type = _type;
            Uri = _uri;
        }

        public string Text { get; set; }
        public string Icon { get; set; }
        public string Uri { get; set; }
        public SharedAuxType Type { get; set; }

    }

    public class ThanksPageParameter 
    {
        public string Message { get; set; }
        public string Icon { get; set; } = Helpers.LottieFiles.Hearth;
        public ShowMoreOption ShowMoreOption { get; set; }
        /// <summary>
        /// The constructor makes ShowMoreOption non-null, and LoadSharedList relies on that when it
        /// reads the flags without a null check.
        /// </summary>
        public ThanksPageParameter()
        {
            ShowMoreOption = new ShowMoreOption();
        }
    }
    public class ShowMoreOption
    {

        public bool Booking { get; set; }
        public bool SalesOrder { get; set; }
    }

}
