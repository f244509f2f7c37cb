/*
 * Renders one saved Address as a card with a map pin, three lines of text, and edit, preference
 * and delete icons. Tapping the text makes the address current on the dashboard and reloads each
 * nearby-location section before going back to the previous page. The trash icon refuses to delete
 * the preferred address and otherwise asks for confirmation, and the edit icon passes the address
 * to the list view model's edit command. Every handler reads the address from BindingContext at
 * tap time, so it acts on the item the cell currently shows.
 */
using FenroRio.Converters;
using FenroRio.Core.Data.DataModels;
using FenroRio.Helpers;
using static FenroRio.Helpers.Icon;
using FenroRio.Services.NativeApiAccess;
using FenroRio.Services.PermissionServices;
using FenroRio.ViewModels;
using FenroRio.ViewModels.Dashboard;
using Plugin.Media.Abstractions;
using Xamarin.Forms;

namespace FenroRio.Controls.CustomCells
{
    public class AddressCell : ViewCell
    {
        /// <summary>
        /// These properties are expression-bodied, so each access calls App.Resolve again instead
        /// of holding a view model in the cell.
        /// </summary>
        public DashboardViewModel DashboardVM => App.Resolve<DashboardViewModel>();
        public AddressListViewModel VM => App.Resolve<AddressListViewModel>();

        public AddressCell()
        {
            var grid = new Grid();
            // Star widths split whatever the Auto column leaves: with 110 units free, the pin
            // column gets 10 and the text column 100.
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(.1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });

            // One parameter object is passed to both the district label and the city/state label
            // so they share the small secondary style.
            var paramertersLabel = new CustomLabelParameter()
            {
                FontSize = CustomLabelFontSize.Small,
                FontColor = CustomLabelColor.Secondary
            };

            var labelSimpleAddress = new CustomLabel(new CustomLabelParameter()
            {
                FontSize = CustomLabelFontSize.Small,
                FontType = FontHelper.FontType.SemiBold,
            });
            labelSimpleAddress.SetBinding(Label.TextProperty, Binding.Create<Address>(o => o.SimpleAddressWithIdentity));

            var labelDistric = new CustomLabel(paramertersLabel);
            labelDistric.SetBinding(Label.TextProperty, Binding.Create<Address>(o => o.District));

            var labelCityAndState = new CustomLabel(paramertersLabel);
            labelCityAndState.SetBinding(Label.TextProperty, Binding.Create<Address>(o => o.CityAndState));

            var content = new StackLayout();
            content.Children.Add(labelSimpleAddress);
            content.Children.Add(labelDistric);
            content.Children.Add(labelCityAndState);

            var iconMapPin = new CustomImageIcon(FontAwesomeSolid.MapMarkerAlt, size: Xamarin.Forms.NamedSize.Small,
                        iconColor: IconColor.Accent)
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
            };

            var iconCheckPreference = new CustomImageIcon(FontAwesomeSolid.CheckDouble, new CustomLabelIconParameter()
            {
                XamarinColor = Color.Green,
                Size = Xamarin.Forms.NamedSize.Medium
            })
            {
                VerticalOptions = LayoutOptions.Start
            };
            iconCheckPreference.SetBinding(VisualElement.IsVisibleProperty, Binding.Create<Address>(o => o.IsPreference));

            var iconEdit = new CustomImageIcon(FontAwesomeSolid.Edit, size: Xamarin.Forms.NamedSize.Medium, iconColor: IconColor.Accent)
            {
                VerticalOptions = LayoutOptions.EndAndExpand
            };

            content.Behaviors.Add(new TapViewBehavior()
            {
                Command = new Command(async () =>
                {
                    var VmDashboardExtend = App.Resolve<DashboardExtendedViewModel>();

                    var address = (Address)BindingContext;

                    // An address without an Id is not written to PreferenceService, but the reload
                    // below still runs for it.
                    if (!string.IsNullOrEmpty(address.Id))
                    {
                        PreferenceService.AddressId = address.Id;
                    }

                    // The reload runs only when the tapped address is not the current one
                    // (compared with !=) or has no Id; otherwise the handler just navigates back.
                    if (DashboardVM.CurrentAddress != address || string.IsNullOrEmpty(address.Id))
                    {
                        try
                        {
                            DashboardVM.UserDialogService.ShowLoading("Aguarde...");
                            // The loading dialog stays up for at least one second before any
                            // dashboard state changes.
                            await System.Threading.Tasks.Task.Delay(1000);
                            DashboardVM.CurrentAddress = address;
                            // ToArray iterates over a copy of the index list, so the awaited loads
                            // below run against a fixed set of indexes.
                            foreach (var index in VmDashboardExtend.CurrentDashboardItens.IndexInfo.LocationNearIndexList.ToArray())
                            {
                                var pubList = VmDashboardExtend.MenuDashboardItens[index].Itens.Collection.PublicationList.Count;
                                // For each nearby section, the paging offset grows by
                                // DashboardItens.DefaultSkip and the publication list is replaced
                                // with an empty collection before LoadLocationNear fills it again.
                                VmDashboardExtend.MenuDashboardItens[index].Itens.LastSkip =
                                    VmDashboardExtend.MenuDashboardItens[index].Itens.LastSkip + DashboardItens.DefaultSkip;
                                VmDashboardExtend.MenuDashboardItens[index].Itens.Collection.PublicationList = new System.Collections.ObjectModel.ObservableCollection<Publication>();
                                await VmDashboardExtend.LoadLocationNear(VmDashboardExtend.MenuDashboardItens[index]);
                            }
                        }
                        catch (System.Exception ex)
                        {
                            // An exception from any section stops the remaining reloads, but
                            // CurrentAddress has already been changed; the finally block still
                            // hides the loading dialog.
                            await Services.Dialog.DialogExceptionService.Show(ex);
                        }
                        finally
                        {
                            DashboardVM.UserDialogService.HideLoading();
                        }
                    }

                    // The handler navigates back on every path, including after an error.
                    await DashboardVM.NavigationService.GoBack();
                })
            });

            StackLayout infoContainer = new StackLayout();

            infoContainer.Children.Add(iconEdit);
            infoContainer.Children.Add(iconCheckPreference);
            var iconTrash = new CustomImageIcon(FontAwesomeSolid.TrashAlt, size: Xamarin.Forms.NamedSize.Medium, iconColor: IconColor.Accent)
            {
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            // InverseBoolToVisibilityConverter hides this icon while IsActualLocation is true, so
            // the current-location entry has no delete icon.
            iconTrash.SetBinding(VisualElement.IsVisibleProperty, Binding.Create<Address>(o => o.IsActualLocation, converter: new InverseBoolToVisibilityConverter()));

            infoContainer.Children.Add(iconTrash);
            iconTrash.Behaviors.Add(new TapViewBehavior()
            {
                Command = new Command(async () =>
                {
                    var address = (Address)BindingContext;
                    // The preferred address is blocked before the confirmation prompt, so this
                    // cell never passes it to DeleteAddressCommand.
                    if (address.IsPreference)
                    {
                        await VM.UserDialogService.AlertAsync("Você não pode remover este endereço no momento, pois está marcado como o preferêncial");
                        return;
                    }

                    if (!await VM.UserDialogService.ConfirmAsync($"Tem certeza que deseja excluir {address.SimpleAddressWithIdentity}?"))
                    {
                        return;
                    }
                    VM.DeleteAddressCommand.Execute(address);
                })
            });

            iconEdit.Behaviors.Add(new TapViewBehavior()
            {
                Command = new Command(async () =>
                {
                    var address = (Address)BindingContext;
                    VM.NavigateToAddressEditCommand.Execute(address);
                })
            });

            // The pin goes in column 0, the text in column 1, and the icon stack in the Auto
            // column 2, which is sized to fit the icons.
            grid.Children.Add(iconMapPin, 0, 0);
            grid.Children.Add(content, 1, 0);
            grid.Children.Add(infoContainer, 2, 0);
            var frame = new CustomFrameSimple()
            {
                Content = grid
            };

            View = frame;
        }
    }
}
