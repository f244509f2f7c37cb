/*
 * Builds the signed-in user's profile menu and handles sign-out and profile image changes. When
 * the page is shown, ResetProps empties the working list, and LoadData fills it with menu entries.
 * Each entry depends on which solutions are enabled and, for data item types, on whether the user
 * collaborates on any items of that type. The finished list is then copied into the bound
 * ProfileList. Sign-out goes from an optional confirmation, through a wait for loading to finish
 * on non-iOS platforms, to SignOutClean, which clears the session and then runs a caller-supplied
 * callback. The Loaded flag is the state shared between loading and sign-out.
 */
using Acr.UserDialogs;
using GalaSoft.MvvmLight.Command;
using FenroRio.Common.AppShell;
using FenroRio.Core.Data.Commands;
using FenroRio.Core.Data.Enums;
using FenroRio.Core.Data.Settings;
using FenroRio.Services.Address;
using FenroRio.Services.Booking;
using FenroRio.Services.Dialog;
using FenroRio.Services.DataItem;
using FenroRio.Services.DataStore;
using FenroRio.Services.FInancial;
using FenroRio.Services.Infrastructure;
using FenroRio.Services.Interfaces;
using FenroRio.Services.NativeApiAccess;
using FenroRio.ViewModels.Base;
using FenroRio.Views;
using Naylah.Xamarin.Extensions;
using Naylah.Xamarin.ViewModel.Base;
using System;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Collections.Generic;
using FenroRio.Services.ApplicationUserService;
using Humanizer;
using Naylah.Xamarin.Services.NavigationService;
using FenroRio.Common;
using Naylah.Kernel.Commands;

namespace FenroRio.ViewModels
{
    public class ApplicationUserViewModel : FenroRioViewModelBase
    {

         /// <summary>
         /// The collection the profile menu binds to. It is replaced as a whole at the end of
         /// LoadData, never edited item by item, so the view refreshes once.
         /// </summary>
         ObservableCollection<NavMenuItem> _profileList;
        public ObservableCollection<NavMenuItem> ProfileList
        {
            get { return _profileList; }
            set { Set(ref _profileList, value); }
        }
        /// <summary>
        /// The working list that the Load* methods append to during LoadData. It is null until
        /// ResetProps runs, and it is only copied into ProfileList when loading completes without
        /// an exception.
        /// </summary>
        List<NavMenuItem> _currentProfileList;
        public List<NavMenuItem> CurrentProfileList
        {
            get { return _currentProfileList; }
            set { Set(ref _currentProfileList, value); }
        }
        ICacheService CacheService { get; set; }
        DataItemService DataItemService { get; set; }
        FinancialRequestService FinancialRequestService { get; set; }
        DataItemUserService DataItemUserService { get; set; }
        ApplicationUserService ApplicationUserService { get; set; }
        public AddressService AddressService { get; set; }
        BookingService BookingService { get; set; }
       

        /// <summary>
        /// Only stores the injected services. No data is fetched here, because loading starts on
        /// navigation.
        /// </summary>
        public ApplicationUserViewModel(
            ICacheService _cacheService,
            DataItemService _dataItemService,
            FinancialRequestService _financialRequestService,
            DataItemUserService _dataItemUserService,
            ApplicationUserService _applicationUserService,   
            AddressService _addressService,
            BookingService _bookingService
            )
        {
            this.CacheService = _cacheService;
            this.DataItemService = _dataItemService;
            this.FinancialRequestService = _financialRequestService;
            this.DataItemUserService = _dataItemUserService;
            this.ApplicationUserService = _applicationUserService;
            this.AddressService = _addressService;
            this.BookingService= _bookingService;
        }


        public override async Task OnNavigatingToAsync(object parameter, NavigationMode mode)
        {

            // With no signed-in user id, the page backs out at once and shows a toast instead of
            // building a menu for nobody.
            if (string.IsNullOrEmpty(CurrentApplicationUser?.Id))
            {
                await NavigationService.GoBack(false);
                UserDialogService.Toast("Nenhum usuário logado");
                return;
            }   
        }
        public override async  Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            
            // The reset must come before LoadData. Otherwise the Add calls would run on a null
            // list, and a second visit would append duplicate entries to the previous ones.
            ResetProps();

            await LoadData();
        }
        public async Task LoadData()
        {
            try
            {
                // Loaded is cleared for the whole load, so a sign-out started meanwhile waits in
                // SignOut's polling loop on non-iOS platforms.
                Loaded = false; 
                SetIsLoading(true);
                AccountService.RaiseCurrentAccountChanged();
                // The additional-info entry is added first, so it always heads the menu.
                CurrentProfileList.Add(new NavMenuItem {Title = "Informações Adicionais",IconSource = Helpers.Icon.FontAwesomeSolid.UserAlt ,  Tag = NavMenuTag.ApplicationUserAdditionalInfo });

                // The awaited order fixes the menu order: data item types, then event invites,
                // orders, inscriptions, ratings, addresses and bookings. For example, with only
                // Event and Product enabled and three product items, the menu is additional info,
                // the product entry, then the event invites entry.
                await LoadDataItens();
                await LoadFinancialRequests();
                await LoadDataItemsUser();
                LoadAddreses();
                await LoadBooking();
                // If any step above throws, this line is skipped and the exception dialog is shown
                // instead, so ProfileList keeps its earlier contents.
                ProfileList = CurrentProfileList.ToObservableCollection();
            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
            finally
            {
                SetIsLoading(false);
                // Set in finally so that waiting sign-outs are released even after a failure.
                Loaded = true; 
            }


        }
        /// <summary>
        /// Collects the enabled data item types in a fixed order. It then makes one count request
        /// per type, so eight enabled types mean eight sequential awaits.
        /// </summary>
        public async Task LoadDataItens()
        {
            List<DataItemEnums.DataItemType> ListLoadDataItem = new List<DataItemEnums.DataItemType>();
            if(CurrentSolutionsAvailable.Event)
            {
                ListLoadDataItem.Add(DataItemEnums.DataItemType.Event);
            }
            if (CurrentSolutionsAvailable.Product)
            {
                ListLoadDataItem.Add(DataItemEnums.DataItemType.Product);
            }
            if (CurrentSolutionsAvailable.Service)
            {
                ListLoadDataItem.Add(DataItemEnums.DataItemType.Service);
            }
            if(CurrentSolutionsAvailable.Pet)
            {
                ListLoadDataItem.Add(DataItemEnums.DataItemType.Pet);
            }
            if (CurrentSolutionsAvailable.Book)
            {
                ListLoadDataItem.Add(DataItemEnums.DataItemType.Book);
            }
            if (CurrentSolutionsAvailable.Company)
            {
                ListLoadDataItem.Add(DataItemEnums.DataItemType.Company);
            }
            if (CurrentSolutionsAvailable.Inscription)
            {
                ListLoadDataItem.Add(DataItemEnums.DataItemType.Inscription);
            }
            if (CurrentSolutionsAvailable.Vehicle)
            {
                ListLoadDataItem.Add(DataItemEnums.DataItemType.Vehicle);
            }
             
           
            foreach (DataItemEnums.DataItemType type in ListLoadDataItem)
            {
                // A type gets a menu entry only when the count of items with the current user's
                // email as collaborator is above zero. A count of zero leaves the type out.
                if (await DataItemService.GetAllByCollaboratorEmailCount(CurrentApplication.DataStoreId, CurrentApplicationUser.Email, type.ToString()) > 0)
                {
                    var dataItemType = new NavMenuItem {Title = "Meus " + DataItemEnums.ToPresentation(type, true),IconSource =  DataItemEnums.GetIcon(type) , DataItemType = type, Tag = NavMenuTag.DataItemListCurrentApplicationUser };
                    // For one particular selected company app, the inscription entry gets a
                    // different title. All other apps and types keep the generated "Meus" title.
                    if(CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.TelmeLin && type == DataItemEnums.DataItemType.Inscription)
                    {
                        dataItemType.Title = "Minhas Vagas";
                    }
                    CurrentProfileList.Add(dataItemType);
                }
            }
            // The invites entry depends only on the Event solution flag, not on any count. It is
            // added even when the user has no event items.
            if (CurrentSolutionsAvailable.Event)
            {
                NavMenuItem inviteItem = new NavMenuItem { Title = "Meus Convites de evento", IconSource= "\uf0e0", Tag = NavMenuTag.DataItemList };
                CurrentProfileList.Add(inviteItem);
            }


           
            
        }
        /// <summary>
        /// No request is made here. The orders entry appears whenever any sales-order solution is
        /// enabled.
        /// </summary>
        public async Task LoadFinancialRequests()
        { 

            if (!CurrentSolutionsAvailable.AnySalesOrder)
            {
                return;
            }

            NavMenuItem nmi = new NavMenuItem { Title = "Meus Pedidos", IconSource = "\uF4c0", Tag = NavMenuTag.FinancialRequestList };
            CurrentProfileList.Add(nmi);
             
        }

        /// <summary>
        /// The inscription and rating entries are independent flag checks. Either one, both or
        /// neither may be added, in that order.
        /// </summary>
        public async Task LoadDataItemsUser()
        {

            if (CurrentSolutionsAvailable.Inscription)
            {
                NavMenuItem dataItemUserItem = new NavMenuItem { Title = "Minhas Inscrições", IconSource = "\uF573", Tag = NavMenuTag.DataItemList, DataItemType = DataItemEnums.DataItemType.Inscription };
                CurrentProfileList.Add(dataItemUserItem);
            }
            if (CurrentSolutionsAvailable.Rating)
            {
                NavMenuItem dataItemUserItem = new NavMenuItem { Title = "Disponível para Avaliar", IconSource = "\uF005" , Tag = NavMenuTag.DataItemList };
                CurrentProfileList.Add(dataItemUserItem);
            }

           
        }
        /// <summary>
        /// Adds the bookings entry only when the Booking solution is enabled. No data is requested.
        /// </summary>
        public async Task LoadBooking()
        {
            if (!CurrentSolutionsAvailable.Booking)
            {
                return;
            }
            NavMenuItem bookingMenu = new NavMenuItem { Title = "Minhas Reservas", IconSource = Helpers.Icon.FontAwesomeSolid.CalendarCheck, Tag = NavMenuTag.BookingListApplicationUser };
            CurrentProfileList.Add(bookingMenu);
        }
        /// <summary>
        /// The addresses entry requires a non-empty user id rather than a solution flag.
        /// </summary>
        public void LoadAddreses()
        {

            if (string.IsNullOrEmpty(CurrentApplicationUser?.Id))
            {
                return;
            }
            NavMenuItem addressesMenu = new NavMenuItem { Title = "Meus Endereços",  IconSource = Helpers.Icon.FontAwesomeSolid.MapMarkedAlt, Tag = NavMenuTag.ApplicationUserAddresses };
            CurrentProfileList.Add(addressesMenu);
        }

        /// <summary>
        /// The message, title and button texts are parameters, so other callers can reuse this flow
        /// with different wording.
        /// </summary>
        public async Task SignOut(bool confirmMessage = true, Action callback = null, string message = "Tem certeza que deseja sair?", bool buttonCalcel= true)
        {
            if (confirmMessage)
            {
                // With the cancel button, a "Cancelar" answer ends the method and nothing is
                // cleared. Without it, the alert can only be acknowledged, so sign-out always
                // proceeds.
                if (buttonCalcel)
                {
                    if (!await UserDialogService.ConfirmAsync(message, "Confirmação", "Sim", "Cancelar"))
                        return;
                }
                else
                {
                    await UserDialogService.AlertAsync(message, "Confirmação");
                }
               
            }
            if (Device.RuntimePlatform != Device.iOS)
            {
                // Polls once per second until LoadData's finally block sets Loaded. This keeps the
                // session from being cleared while the profile is still loading.
                while (!Loaded)
                {
                    await Task.Delay(1000);
                }
            }
           
            
           await SignOutClean(callback);
        }
        /// <summary>
        /// The steps run in order, and the callback runs last, after the account and cache are
        /// cleared. A callback that restarts the app therefore sees no session.
        /// </summary>
        public async Task SignOutClean(Action callback)
        {
            
            // For two particular selected company apps, a separate logoff service is called before
            // the shared cleanup.
            if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.Evrodex || CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.BrireNix)
            {
                    
                    var evrodexService = new Services.Custom.EvrodexService();
                    evrodexService.Logoff();
            }
            App.AppInfo.ExternalLoginInfo.AuthenticatedExternal = false;
            // Marks the main master-detail view model as first-run again for the next start.
            this.GetService<MainMasterDetailViewModel>().IsFirstExecution = true;
            await AccountService.SignOut();
            await CacheService.Reset();
            // Deletes cookies for a fixed site through the platform cookie store. The
            // null-conditional skips this when no store is resolved.
            App.Resolve<IPlatformCookieStore>()?.DeleteAllCookiesForSite("https://sso.example");  
            callback?.Invoke();
            
        }
 
        /// <summary>
        /// Each read of this property builds a new command that navigates to AccountPage.
        /// </summary>
        public RelayCommand GoToAccountCommand
        {
            get
            {
                return new RelayCommand(async () =>
                {
                    await NavigationService.NavigateAsync(new AccountPage());
                });
            }
        }
        /// <summary>
        /// Selects an image with a square crop editor. The save callback uploads it and stores the
        /// resulting blob URI on the user. Failures in either stage are shown through the exception
        /// dialog.
        /// </summary>
        public RelayCommand SelectImageCommand
        {
            get
            {
                return new RelayCommand(async () =>
                {
                    try
                    {
                        await MediaService.SelectImageFromDevice(true, new WithEditor
                        {
                            CutType = CutType.Square,
                            CommandSave = new Command<string>(async image =>
                            {
                                try
                                {
                                    UserDialogService.ShowLoading("Aguarde, Enviando a imagem...");
                                    var blob = await MediaService.BlobUpload(image);

                                    // A missing blob or an empty URI means the upload failed. In
                                    // that case the user is not updated, and an alert is shown.
                                    if (!string.IsNullOrEmpty(blob?.AbsoluteUri))
                                    {
                                        var appUser = await ApplicationUserService.Update(new UpdateApplicationUserCommand(CurrentApplicationUser.Id)
                                        {
                                            ImageUri = blob.AbsoluteUri
                                        });
                                        // The new URI is written to the current account and the
                                        // current user before the update result is checked, so the
                                        // local image changes even when the server update returns
                                        // no id.
                                        AccountService.CurrentAccount.ServiceUser.ImageUri = blob?.AbsoluteUri;
                                        CurrentApplicationUser.ImageUri = blob.AbsoluteUri;


                                        // Reloads the account view model so other screens pick up
                                        // the new image.
                                        await this.GetService<AccountViewModel>().AccountReload();


                                        // A returned user with an id counts as a successful save.
                                        // Anything else shows the generic error alert.
                                        if (!string.IsNullOrEmpty(appUser?.Id))
                                        {
                                            UserDialogService.Toast("Salvo com sucesso!");
                                        }
                                        else
                                        {
                                            await UserDialogService.AlertAsync(ErrorMessage, "Ops!");
                                        }
                                    }
                                    else
                                    {
                                        await UserDialogService.AlertAsync(ErrorMessage, "Ops!");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    await DialogExceptionService.Show(ex);
                                }
                               
                                finally
                                {                                    
                                    UserDialogService.HideLoading();
                                }
                            })
                        });
                    }
                    catch (Exception ex)
                    {
                        await DialogExceptionService.Show(ex);
                    }

                }
            );
            }
        }
        /// <summary>
        /// Signs out with confirmation. The callback re-initializes the app after the session has
        /// been cleared.
        /// </summary>
        public RelayCommand SignOutCommand
        {
            get
            {

                return new RelayCommand(async () =>   
                {

                    try
                    {
                        SetIsLoading(true);
                        await SignOut(true, async () =>
                        {
                            await App.Current.InitializeApp();
                        }, "Tem certeza que deseja sair?");
                    }
                    catch (Exception ex)
                    {
                        await DialogExceptionService.Show(ex);
                    }
                    finally
                    {
                        // Clears the loading indicator whether sign-out finished, was cancelled or
                        // threw.
                        SetIsLoading(false);

                    }




                });
            }
        }
        /// <summary>
        /// False from the start of LoadData until its finally block. SignOut reads it to delay
        /// cleanup on non-iOS platforms.
        /// </summary>
        public bool Loaded { get; set; }
       

        /// <summary>
        /// Replaces the working list with a new empty one. It must run before LoadData, which
        /// appends to this list.
        /// </summary>
        public void ResetProps()
        {
            this.CurrentProfileList = new List<NavMenuItem>();
        }
        
    }
}
