using Autofac;

using FenroRio.Core.Resx;
using Naylah.Core;
using Naylah.Core.Databases.Odata;
using FenroRio.Core.Data.DataModels;
using Naylah.Kernel;
using Naylah.Xamarin.Services;
using FenroRio.Core.Data.Services.Kernel.ViewModels;
using GalaSoft.MvvmLight.Command;
using Naylah.Core.ViewModel;
using Plugin.DownloadManager;
using Plugin.DownloadManager.Abstractions;
using Plugin.Media.Abstractions;
using FenroRio.Core.Data.DataModels.Action;
using FenroRio.Core.Data.Services.Kernel.Repository;

namespace FenroRio.ViewModels
{
    /// <summary>
    /// Parameter passed by navigation and stored in DataItemDetailViewModel.Parameter
    /// </summary>
    public class DataItemDetailParameter
    {
        /// <summary>
        /// DataItem for dataline the user want see/edit
        /// </summary>
        public DataItem DataItem { get; set; }

        /// <summary>
        /// Parent of DataItem
        /// </summary>
        public DataItem Parent { get; set; }

        /// <summary>
        /// Pubblication to open with DataItem
        /// </summary>
        public Publication Publication { get; set; }
        /// <summary>
        /// Decides hot the page is loaded
        /// </summary>
        public DataItemDetailNavigationMode NavigationMode { get; set; }

        /// <summary>
        /// The parent enter the detail by parent button
        /// </summary>
        public bool NavigateFromParent { get; set; }

        public DataItemDetailParameter()
        {
            // Parent starts as an empty DataItem rather than null, so a caller that never sets it
            // still passes a non-null parent; code reading Parent only gets null if a caller
            // assigns it explicitly.
            Parent = new DataItem();
        }
    }

    /// <summary>
    /// On/off flags for the customer actions offered on the detail page; every flag defaults to
    /// false, so an action stays hidden until something sets it.
    /// </summary>
    public class ActionUserAvailable
    {
        public bool RatingVisible { get; set; }
        public bool WhatsAppVisible { get; set; }
        public bool CanRatingVisible { get; set; }
        public bool UnselectFavoriteVisible { get; set; }
        public bool SelectFavoriteVisible { get; set; }
        public bool AlreadySignedUp { get; set; }
        public bool SignedUpButtonVisible { get; set; }
        public bool LeadButtonVisible { get; set; }
        public bool CanAddInShoppingCart { get; set; }
        public bool SelectVariations { get; set; }
        /// <summary>
        /// Separate from CanAddInShoppingCart; both can be set independently, so neither implies
        /// the other.
        /// </summary>
        public bool CanNotAddInShoppingCartWithSchedule { get; set; }
        public bool CreatedBooking { get; set; }
    }

    /// <summary>
    /// On/off flags for admin actions; all default to false, so a fresh instance grants none,
    /// including IsAdmin.
    /// </summary>
    public class ActionAdminUserAvailable
    {
        public bool IsAdmin { get; set; }
        public bool AddProduct { get; set; }
        public bool AddService { get; set; }
        public bool AddEat { get; set; }
        public bool AddDeliveryFee { get; set; }
    }
}
