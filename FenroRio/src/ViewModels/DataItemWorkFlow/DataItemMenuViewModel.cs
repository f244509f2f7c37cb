/*
 * Builds the management menu for one DataItem as a list of NavMenuItem entries that the view binds
 * through ProfileList. On arrival it casts the parameter to the item, resets the title and the
 * permission flags, then builds the menu. When control comes back from an edit screen, it reloads
 * the item by Id and builds the menu again. The menu is built in two stages.
 * LoadWhereItemIsVisible supplies the add and gallery entries, gated on Visible, IsCompany and the
 * user's solutions, and LoadMenu appends the edit entries after them. ChangeMainImageCommand
 * separately uploads a new main image, saves the item and reloads it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using FenroRio.Common.OData;
using FenroRio.Constants;
using FenroRio.Core.Data.DataModels;
using FenroRio.Core.Data.Enums;
using FenroRio.Core.Extensions;
using static FenroRio.Helpers.Icon;
using Naylah.Xamarin.Services.NavigationService;
using Xamarin.Forms;
using GalaSoft.MvvmLight.Command;
using Naylah.Xamarin.Extensions;
using FenroRio.Common.AppShell;
using FenroRio.Core.Exceptions;
using FenroRio.Services;
using FenroRio.Services.DataItem;
using FenroRio.Services.Dialog;
using FenroRio.Services.NativeApiAccess;
using FenroRio.Services.Services;
using FenroRio.Services.User;
using FenroRio.ViewModels.Base;
using FenroRio.Views;
using FenroRio.Views.DataItemWorkFlow;
using Naylah.Core.Entities;
using Naylah.Core.Extensions;

namespace FenroRio.ViewModels.DataItemWorkFlow
{
    /// <summary>
    /// Management menu for one item; its entries depend on type, visibility, company status and the
    /// solutions available to the current user.
    /// </summary>
    public class DataItemMenuViewModel : FenroRioViewModelBase
    {

        /// <summary>
        /// Used to fetch the item by Id in LoadDataItem and to save it in ChangeMainImageCommand.
        /// </summary>
        public DataItemService DataItemService { get; set; }

        /// <summary>
        /// Backing field for ProfileList. It is replaced with a whole new collection on each menu
        /// build rather than edited in place.
        /// </summary>
        private ObservableCollection<NavMenuItem> _profileList;

        /// <summary>
        /// Backing field for the permission flags. ResetProps creates a fresh instance, and
        /// LoadActionAdminUserAvailable fills it in.
        /// </summary>
        private ActionAdminUserAvailable _currentActionAdminUserAvailable;

        /// <summary>
        /// Backing field for the item being managed. LoadDataItem swaps it for the server copy, so
        /// earlier references to the old object go stale.
        /// </summary>
        private DataItem _currentNewDataItem;

        /// <summary>
        /// Keeps the injected service for the reload and save calls.
        /// </summary>
        public DataItemMenuViewModel(DataItemService _dataItemService)
        {
            DataItemService = _dataItemService;
        }

        public override async Task OnNavigatedToAsync(object parameter, Naylah.Xamarin.Services.NavigationService.NavigationMode mode)
        {
            try
            {
                // The finally block below clears the loading state even when the cast, the title
                // or the menu build throws.
                SetIsLoading(true, "");
                // The parameter must be a DataItem; anything else throws and is shown by the catch
                // below.
                CurrentNewDataItem = (DataItem)parameter ?? new DataItem();
                // ResetProps must run before LoadMenu, because LoadActionAdminUserAvailable writes
                // into the flags object that ResetProps creates. Reversing the order would leave
                // that object null on first arrival.
                ResetProps();
                // Builds ProfileList from the item just received, using the freshly reset flags.
                await LoadMenu();
            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
            finally
            {
                SetIsLoading(false, "");
            }
        }

        private void ResetProps()
        {
            // Dereferences Description, so an item without one throws here, inside the try of
            // OnNavigatedToAsync.
            PageTitle = "Gerenciar " + CurrentNewDataItem.Description.Title;
            // A new flags object on each arrival keeps permissions from a previously shown item
            // from carrying over. Every flag starts at its default until
            // LoadActionAdminUserAvailable sets it.
            CurrentActionAdminUserAvailable = new ActionAdminUserAvailable();
        }

        /// <summary>
        /// Runs when control comes back from an edit screen; reloading from the server refreshes
        /// the subtitles that show the saved values.
        /// </summary>
        public override async Task OnNavigatedFromAsync()
        {
            try
            {
                // The finally block below always hides this indicator, whether the reload or the
                // rebuild fails.
                UserDialogService.ShowLoading("Aguarde...");
                // Fetches the item using the Id of the instance currently held, so that Id must
                // already be set.
                await LoadDataItem();
                // The menu is rebuilt after the reload so each entry's parameter carries the fresh
                // item instead of the old instance.
                await LoadMenu();

            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
            finally
            {
                UserDialogService.HideLoading();
            }
        }

        /// <summary>
        /// Replaces CurrentNewDataItem with whatever GetDataItemById returns for the current Id.
        /// The setter then raises PropertyChanged for bindings such as the page title source.
        /// </summary>
        private async Task LoadDataItem()
        {
            CurrentNewDataItem =
                await DataItemService.GetDataItemById(CurrentNewDataItem.Id);
        }

        /// <summary>
        /// Items that are not of type "Company" get just one generic edit entry; companies get the
        /// full set of edit screens.
        /// </summary>
        private async Task LoadMenu()
        {
            // The visibility-dependent entries come first, so the add and gallery options appear
            // above every edit entry.
            var navItems = await LoadWhereItemIsVisible();
     
            // Compares against the literal string "Company"; this is separate from IsCompany,
            // which LoadWhereItemIsVisible checks.
            if (!CurrentNewDataItem.Type.Equals("Company"))
            {
               // Unlike the company entries, this one opens DataItemEditPage with a
               // DataItemEditParameter instead of a workflow page with Save mode. The subtitle
               // shows the combined title, subtitle and description, or NotFoundText when that
               // text is empty.
               navItems.Add(new NavMenuItem()
                {
                    Title = "Editar " + CurrentNewDataItem.Description.Title,
                    IconSource = FontAwesomeSolid.PencilAlt,
                    SubTitle = !string.IsNullOrEmpty(CurrentNewDataItem?.Description?.TitleAndSubtitleAndDescription) ? CurrentNewDataItem.Description.TitleAndSubtitleAndDescription : NotFoundText,
                    NavigationInfo = new NavigationInfo()
                    {
                        Parameter = new DataItemEditParameter()
                        {
                            CurrentDataItem =
                               CurrentNewDataItem
                        },
                        Page = new DataItemEditPage()
                    }
                });

                // Returns early so the company-only entries below are never added for other types.
                ProfileList = navItems.ToObservableCollection();

                return;
            }

            
            // Every entry shares the same CurrentNewDataItem instance, so edits made on any screen
            // act on that one object.
            navItems.Add(new NavMenuItem()
            {
                Title = "Editar Informações Básicas",
                IconSource = FontAwesomeSolid.PencilAlt,
                SubTitle = !string.IsNullOrEmpty(CurrentNewDataItem?.Description?.TitleAndSubtitleAndDescription) ? CurrentNewDataItem.Description.TitleAndSubtitleAndDescription : NotFoundText,
                NavigationInfo = new NavigationInfo()
                {
                    Parameter = new DataItemWorkFlowParameter()
                    {
                        CurrentDataItem =
                            CurrentNewDataItem, Mode = DataItemWorkFlowMode.Save
                    },
                    Page = new DataItemDescriptionPage()
                }
            });

            // Subtitle summarises the accepted payment methods, falling back to NotFoundText when
            // PaymentInfo or its presentation text is missing.
            navItems.Add(new NavMenuItem()
            {
                Title = "Editar Formas de Pagamento",
                IconSource = FontAwesomeSolid.CreditCard,
                SubTitle = !string.IsNullOrEmpty(CurrentNewDataItem?.PaymentInfo?.MethodsAcceptPresentation) ? CurrentNewDataItem?.PaymentInfo.MethodsAcceptPresentation : NotFoundText,
                NavigationInfo = new NavigationInfo()
                {
                    Parameter = new DataItemWorkFlowParameter()
                    {
                        CurrentDataItem =
                            CurrentNewDataItem,
                        Mode = DataItemWorkFlowMode.Save
                    },
                    Page = new DataItemPaymentMethodPage()
                }
            });

            // This entry sets no SubTitle, so it shows no summary of the saved delivery options.
            navItems.Add(new NavMenuItem()
            {
                Title = "Editar Formas de Entrega",
                IconSource = FontAwesomeSolid.TruckLoading,
                NavigationInfo = new NavigationInfo()
                {
                    Parameter = new DataItemWorkFlowParameter()
                    {
                        CurrentDataItem =
                            CurrentNewDataItem,
                        Mode = DataItemWorkFlowMode.Save
                    },
                    Page = new DataItemDeliveryMethodPage()
                }
            });
          
           // Replace strips line breaks without adding spaces, so the discount summary fits on one
           // subtitle line. For example, "10%\nOFF" becomes "10%OFF".
           navItems.Add(new NavMenuItem()
            {
                Title = "Editar Desconto",
                IconSource = FontAwesomeSolid.Heart,
                SubTitle = !string.IsNullOrEmpty(CurrentNewDataItem?.Price?.DiscountInfoPresentation) ? CurrentNewDataItem?.Price?.DiscountInfoPresentation.Replace("\n", "") : NotFoundText,
                NavigationInfo = new NavigationInfo()
                {
                    Parameter = new DataItemWorkFlowParameter()
                    {
                        CurrentDataItem =
                            CurrentNewDataItem,
                        Mode = DataItemWorkFlowMode.Save
                    },
                    Page = new DataItemDiscountPage()
                }
            });

            // ASSOCIAR SUBGRUPO
            navItems.Add(new NavMenuItem()
            {
                Title = "Editar Grupo/Sub-Grupo",
                IconSource = FontAwesomeSolid.LayerGroup,
                NavigationInfo = new NavigationInfo()
                {
                    Parameter = new DataItemWorkFlowParameter()
                    {
                        CurrentDataItem =
                            CurrentNewDataItem,
                        Mode = DataItemWorkFlowMode.Save
                    },
                    Page = new DataItemGroupAndSubgroupPage()
                }
            });

            // Subtitle shows the schedule's description and configuration, or NotFoundText when
            // Schedule is null or the text is empty.
            navItems.Add(new NavMenuItem()
            {
                Title = "Editar Horário de Funcionamento",
                IconSource = FontAwesomeSolid.Clock,
                SubTitle = !string.IsNullOrEmpty(CurrentNewDataItem?.Schedule?.DescriptionAndConfigPresentation) ? CurrentNewDataItem?.Schedule?.DescriptionAndConfigPresentation : NotFoundText,
                NavigationInfo = new NavigationInfo()
                {
                    Parameter = new DataItemWorkFlowParameter()
                    {
                        CurrentDataItem =
                            CurrentNewDataItem,
                        Mode = DataItemWorkFlowMode.Save
                    },
                    Page = new DataItemSchedulePage()
                }
            });

            // CurrentAddress comes through a null-conditional chain, so it is null whenever
            // Helper, Auxiliary or FirstAddress is missing. The subtitle falls back to
            // NotFoundText in that case.
            navItems.Add(new NavMenuItem()
            {
                Title = "Editar Endereço",
                IconSource = FontAwesomeSolid.MapMarkedAlt,
                SubTitle = !string.IsNullOrEmpty(CurrentNewDataItem?.Helper?.Presentation?.FirstAddressPresentation) ? CurrentNewDataItem.Helper.Presentation.FirstAddressPresentation : NotFoundText,
                NavigationInfo = new NavigationInfo()
                {
                    Page = new AddressEditPage(),
                    Parameter = new AddressEditParameter()
                    {
                        CurrentAddress = CurrentNewDataItem?.Helper?.Auxiliary?.FirstAddress,
                        CurrentDataItem = CurrentNewDataItem
                    }
                }
            });

            // IconIsBrand is set because this icon comes from the FontAwesomeBrands set rather
            // than FontAwesomeSolid like the other entries.
            navItems.Add(new NavMenuItem()
            {
                Title = "Editar WhatsApp",
                IconSource = FontAwesomeBrands.Whatsapp,
                IconIsBrand = true,
                SubTitle = !string.IsNullOrEmpty(CurrentNewDataItem?.Helper?.Presentation?.FirstPhonePresentation) ? CurrentNewDataItem.Helper.Presentation.FirstPhonePresentation : NotFoundText,
                NavigationInfo = new NavigationInfo()
                {

                    Page = new PhoneEditPage(),
                    Parameter = new PhoneEditParameter()
                    {
                        CurrentPhone = CurrentNewDataItem?.Helper?.Auxiliary?.FirstPhone,
                        CurrentDataItem = CurrentNewDataItem
                    }
                }
            });


            // Assigning a new collection lets Set raise PropertyChanged, so the bound list
            // refreshes with the rebuilt entries.
            ProfileList = navItems.ToObservableCollection();



        }

        /// <summary>
        /// Builds the entries placed above the edit entries: add-item options only for visible
        /// companies, and the image gallery for any visible item.
        /// </summary>
        private async Task<List<NavMenuItem>> LoadWhereItemIsVisible()
        {
            // Entries appear in the same order as the checks below.
            var navItems = new List<NavMenuItem>();

            //INserções de subitens
            if ( CurrentNewDataItem.Visible && CurrentNewDataItem.IsCompany)
            {
                // Must run before the checks below, since they read the flags it fills in.
                LoadActionAdminUserAvailable();

                // One page is shared by the product, service and food entries; each entry builds
                // its own parameter object carrying its own Type.
                var dateItemEditPage = new DataItemEditPage();

                // Each Add flag controls exactly one entry. A flag still at its default leaves its
                // entry out.
                if (CurrentActionAdminUserAvailable.AddProduct)
                {
                    navItems.Add(new NavMenuItem()
                    {
                        Title = "Adicionar Produto",
                        SubTitle = "Adicione produtos em " + CurrentNewDataItem.Description.Title,
                        IconSource = FontAwesomeSolid.Ring,
                        NavigationInfo = new NavigationInfo()
                        {
                            Page = dateItemEditPage,
                            Parameter = NewChildItemParameter(DataItemEnums.DataItemType.Product.ToString())
                        }
                    });
                }

                // The service entry reuses the shared page, with a parameter whose child item has
                // type Service.
                if (CurrentActionAdminUserAvailable.AddService)
                {
                    navItems.Add(new NavMenuItem()
                    {
                        Title = "Adicionar Serviço",
                        SubTitle = "Adicione serviços em " + CurrentNewDataItem.Description.Title,
                        IconSource = FontAwesomeSolid.Tools,
                        NavigationInfo = new NavigationInfo()
                        {
                            Page = dateItemEditPage,
                            Parameter = NewChildItemParameter(DataItemEnums.DataItemType.Service.ToString())
                        }
                    });
                }

                // The food entry uses DataItemType.Food even though its flag is named AddEat.
                if (CurrentActionAdminUserAvailable.AddEat)
                {
                    navItems.Add(new NavMenuItem()
                    {
                        Title = "Adicionar Comida",
                        SubTitle = "Adicione comidas em " + CurrentNewDataItem.Description.Title,
                        IconSource = FontAwesomeSolid.UtensilSpoon,
                        NavigationInfo = new NavigationInfo()
                        {
                            Page = dateItemEditPage,
                            Parameter = NewChildItemParameter(DataItemEnums.DataItemType.Food.ToString())
                        }
                    });
                }

                // AddDeliveryFee mirrors AnySalesOrder, so this entry appears only when some
                // sales-order solution is available.
                if (CurrentActionAdminUserAvailable.AddDeliveryFee)
                {

                    // The title text switches on CurrentApplication.IsZendaniaService, but the
                    // target page and its parameter are the same either way.
                    navItems.Add(new NavMenuItem()
                    {
                        Title = CurrentApplication.IsZendaniaService ? "Adicionar Taxa de Visita" : "Adicionar Taxas de Entrega" ,
                        IconSource = FontAwesomeSolid.List,
                        NavigationInfo = new NavigationInfo()
                        {
                            Page = new DeliveryFeePage(),
                            Parameter = new DeliveryFeeViewModelParameter()
                            {
                                DataItem = CurrentNewDataItem
                            }
                        }
                    });
                }

                // Unlike the entries above, the administrators entry is added for every visible
                // company regardless of the permission flags.
                navItems.Add(new NavMenuItem()
                {
                    Title = "Adicionar Administradores",
                    IconSource = FontAwesomeSolid.UserShield,
                    SubTitle = "Gerencie quem pode ver está página",
                    NavigationInfo = new NavigationInfo()
                    {
                        Page = new CollaboratorUserLevelEditPage(),
                        Parameter = new CollaboratorUserLevelViewModelParameter()
                        {
                            CurrentDataItem = CurrentNewDataItem
                        }
                    }
                });

            }

            // The gallery entry needs only Visible, so non-company items get it as well. Its
            // parameter is the DataItem itself rather than a wrapper object.
            if (CurrentNewDataItem.Visible)
            {
                navItems.Add(new NavMenuItem()
                {
                    Title = "Adicionar Imagens",
                    IconSource = FontAwesomeSolid.Images,
                    SubTitle = "Crie um album de fotos para " + CurrentNewDataItem.Description.Title,
                    NavigationInfo = new NavigationInfo()
                    {
                        Page = new ImageGalleryPage(),
                        Parameter = CurrentNewDataItem
                    }
                });
            }

            return navItems;
        }

        /// <summary>
        /// Builds a new child item that belongs to the current user and data store. ParentId links
        /// it to the managed item, and Visible is set to true. The type string comes from the enum
        /// name, so DataItemType.Product.ToString() gives "Product".
        /// </summary>
        private DataItemEditParameter NewChildItemParameter(string type)
        {
            return new DataItemEditParameter()
            {
                CurrentDataItem = new DataItem()
                {
                    ApplicationUserId = CurrentApplicationUser.Id,
                    DataStoreId = CurrentApplication.DataStoreId,
                    ParentId = CurrentNewDataItem.Id,
                    Visible = true,
                    Type = type
                }
            };
        }

        /// <summary>
        /// Copies the user's available solutions into the menu flags; with no signed-in user every
        /// flag keeps its default from ResetProps.
        /// </summary>
        public void LoadActionAdminUserAvailable()
        {
            if (string.IsNullOrEmpty(CurrentApplicationUser?.Id))
                return;

            // Each flag is copied straight from CurrentSolutionsAvailable, so the menu follows
            // whatever solutions that object reports for the user.
            CurrentActionAdminUserAvailable.AddProduct =
                CurrentSolutionsAvailable.Product;

            CurrentActionAdminUserAvailable.AddService =
                CurrentSolutionsAvailable.Service;


            CurrentActionAdminUserAvailable.AddEat =
                CurrentSolutionsAvailable.Eat;

            // Delivery fees are offered only when any kind of sales order is available.
            CurrentActionAdminUserAvailable.AddDeliveryFee =
                CurrentSolutionsAvailable.AnySalesOrder;
        }


        /// <summary>
        /// Asks twice: before choosing an image, and again before uploading the edited result.
        /// </summary>
        public RelayCommand ChangeMainImageCommand
        {
            // Each read of this property creates a new RelayCommand that captures the current view
            // model.
            get
            {
                return new RelayCommand(async () =>
                {
                    // Cancelling this first prompt returns before the device picker ever opens.
                    if (!await UserDialogService.ConfirmAsync(
                        "Deseja alterar a imagem principal de " + CurrentNewDataItem.Description.Title + "?"))
                        return;

                    try
                    {

                        // The upload runs only inside the editor's save callback below, never
                        // directly after selection.
                        await MediaService.SelectImageFromDevice(false, new WithEditor()
                        {
                            CommandSave = new Command<string>(async (image) =>
                            {

                                // Declining here discards the edited image: nothing is uploaded
                                // and the item stays unchanged.
                                if (!await UserDialogService.ConfirmAsync("Salvar agora?", "Confirmação", "Sim", "Cancelar"))
                                    return;

                                try
                                {

                                    // The finally block below hides the indicator, including after
                                    // the early return on an empty upload result.
                                    UserDialogService.ShowLoading("Enviando Imagem...");

                                    var blobUpload = await MediaService.BlobUpload(image);
                                    // An empty upload result stops here so the item never gets an
                                    // empty image URI.
                                    if (string.IsNullOrEmpty(blobUpload?.ToString()))
                                    {
                                       // The alert is shown under the ErrorMessage text, and the
                                       // stored image URI stays as it was.
                                       await UserDialogService.AlertAsync("Ops!", ErrorMessage);
                                        return;
                                    }
                                    //SET
                                    CurrentNewDataItem.MediaImageData.WideImageUri = blobUpload?.ToString();

                                    //UPDATE
                                    await DataItemService.Update(CurrentNewDataItem);

                                    //REFRESH
                                    await LoadDataItem();

                                    // The toast appears only after the update and the reload have
                                    // both finished without an exception.
                                    UserDialogService.Toast("Imagem enviada com sucesso.");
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
                        // Catches failures from the selection call itself. Errors raised inside
                        // the save callback are handled by the inner catch instead.
                        await DialogExceptionService.Show(ex);
                    }
                });
            }
        }

        /// <summary>
        /// Returns true, after telling the user why, when the item is not yet visible.
        /// </summary>
        private async Task<bool> IsInReviewValidated()
        {
            if (!CurrentNewDataItem.Visible)
            {
                await UserDialogService.AlertAsync("O cadastro de " +CurrentNewDataItem.Description.Title  + " ainda não passou pela fase de análise, pedimos para que aguarde mais um pouco ;)",
                   "Ops!Não é possível realizar esta ação no momento");
                return true;
            }

            return false;
        }

        /// <summary>
        /// Placeholder subtitle shared by every edit entry whose summary text is empty. It tells
        /// the user to tap the entry to fill the value in.
        /// </summary>
        public string NotFoundText
        {
            get {  return "⚠ Não Informado, toque para editar"; }
        }


        /// <summary>
        /// The view binds this list. LoadMenu replaces it as a whole on every build.
        /// </summary>
        public ObservableCollection<NavMenuItem> ProfileList
        {
            get => _profileList;
            set => Set(ref _profileList, value);
        }


        /// <summary>
        /// Flags that decide which add entries appear. They are read only while the menu is being
        /// built.
        /// </summary>
        public ActionAdminUserAvailable CurrentActionAdminUserAvailable
        {
            get => _currentActionAdminUserAvailable;
            set => Set(ref _currentActionAdminUserAvailable, value);
        }

        /// <summary>
        /// Set raises PropertyChanged only on a change; the extra raise makes listeners refresh
        /// even for the same instance.
        /// </summary>
        public DataItem CurrentNewDataItem
        {
            get => _currentNewDataItem;
            set
            {
                Set(ref _currentNewDataItem, value);
                RaisePropertyChanged(() => CurrentNewDataItem);
            }
        }
    }
}
