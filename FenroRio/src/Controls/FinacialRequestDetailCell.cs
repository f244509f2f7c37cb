/*
 * List cell for one cart item, bound to a FinancialRequestItem. The left side shows an image and a
 * one-line description and price. The right side holds minus, quantity, plus and trash controls.
 * Each tap edits the bound item, then asks the view models to refresh. Minus and plus reload the
 * data item's total price and then the sales order items, while trash only reloads the items.
 * Removing the only line in the order goes through a confirm dialog and a cancel command instead
 * of deleting the line.
 */
using FenroRio.Converters;
using FenroRio.Core.Data.DataModels;
using FenroRio.Database;
using FenroRio.Helpers;
using FenroRio.ViewModels;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace FenroRio.Controls
{
    public class FinacialRequestDetailCell : ViewCell
    {
        #region ViewModels Singlication
        /// <summary>
        /// Resolved from the app container on every read; the tap handlers and the quantity entry
        /// reach the view models only through these properties.
        /// </summary>
        public FinancialRequestDetailViewModel FinancialRequestVM
        {
            get
            {
                return FenroRio.App.Resolve<FinancialRequestDetailViewModel>();
            }
        }

        public DataItemDetailViewModel DataItemDetailVM
        {
            get
            {
                return FenroRio.App.Resolve<DataItemDetailViewModel>();
            }
        }
        #endregion

        public FinacialRequestDetailCell()
        {
            try
            {
                #region Initialize Variables
                var labelDescription = new CustomLabel(new CustomLabelParameter
                { LineBreakMode = LineBreakMode.TailTruncation })
                { MaxLines = 1 };
                // All bindings use the cell's BindingContext, read as a FinancialRequestItem.
                labelDescription.SetBinding(CustomLabel.TextProperty, Binding.Create<FinancialRequestItem>(x => x.Description));

                var labelPrice = new CustomLabel(new CustomLabelParameter
                { LineBreakMode = LineBreakMode.TailTruncation, FontColorXamarin = Color.DarkGreen, FontType = Helpers.FontHelper.FontType.Bold })
                { MaxLines = 1 };
                labelPrice.SetBinding(CustomLabel.TextProperty, Binding.Create<FinancialRequestItem>(x => x.Price.FinalPricePresentation));

                var customImage = new CustomImageWithLoading(widthRequest: 50, heightRequest: 50, aspect: Aspect.AspectFill);
                customImage.CustomCachedImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, Binding.Create<FinancialRequestItem>(o => o.MediaImageData.WideImageUri));
                // A second binding on the same wide image URI drives the image's visibility
                // through HasTextToVisibleConverter.
                customImage.CustomCachedImage.SetBinding(VisualElement.IsVisibleProperty, Binding.Create<FinancialRequestItem>(o => o.MediaImageData.WideImageUri, converter: new HasTextToVisibleConverter()));

                var quantity = new CustomEntry(new CustomEntryParameter { FontSize = CustomLabelFontSize.Large, MaxLenght = 3 });
                quantity.Keyboard = Keyboard.Numeric;
                quantity.HorizontalTextAlignment = TextAlignment.Center;
                // Leaving the entry reloads the order items, so a typed quantity is picked up once
                // focus moves away.
                quantity.Unfocused += async (sender, e) => await FinancialRequestVM.LoadSalesOrderItems();

                // Two-way binding, so a typed quantity is written back to the item; the buttons
                // also set the entry text directly after changing Quantity.
                quantity.SetBinding(Entry.TextProperty, Binding.Create<FinancialRequestItem>(x=> x.Quantity, BindingMode.TwoWay));
                // Read-only state comes from IsEditableQuantity through
                // InverseBoolToVisibilityConverter, while plus and minus bind to the flag
                // directly.
                quantity.SetBinding(InputView.IsReadOnlyProperty, Binding.Create<FinancialRequestItem>(x => x.IsEditableQuantity, converter: new InverseBoolToVisibilityConverter()));

                var btnRemoveOne = new CustomImageIcon(Helpers.Icon.FontAwesomeSolid.MinusCircle, IconColor.Accent, NamedSize.Large);
                btnRemoveOne.Behaviors.Add(new TapViewBehavior
                {
                    Command = new Command( async () =>
                    {
                        // Read at tap time, so the handler acts on whichever item the cell shows
                        // when tapped.
                        var financialRequestItem = BindingContext as FinancialRequestItem;
                        var itemQuantity = financialRequestItem.Quantity;

                        // At quantity one, a decrement means removing the item. The whole order is
                        // cancelled if it is the only item in the cart. If CurrentParameter is
                        // null, the else branch runs and the quantity does not go below zero.
                        if (itemQuantity.Equals(1) && FinancialRequestVM?.CurrentParameter != null)
                        {
                            // itemQuantity is reused here for the number of lines in the order,
                            // not the item's own quantity.
                            itemQuantity = FinancialRequestVM.CurrentParameter.CurrentSalesOrder.Items.Count;
                            if (itemQuantity.Equals(1))
                            {
                                if (await FinancialRequestVM.UserDialogService.ConfirmAsync("Este é o último item no carrinho, se você continuar este pedido será cancelado.\n Deseja continuar?", "Cancelar Pedido?", "Sim", "Não"))
                                {
                                    FinancialRequestVM.CanceledCommandByFinancialRequestTypeNavigate.Execute(FinancialRequestVM.CurrentParameter.FinancialRequestTypeNavigate);
                                }

                                // Returns whether or not the user confirms, so this branch reloads
                                // no totals.
                                return;
                            }
                            else
                            {
                                if (await FinancialRequestVM.UserDialogService.ConfirmAsync($"Possui somente 1 {financialRequestItem?.Description} no carrinho. \nDeseja remover?"))
                                {
                                    // Like the trash button, this releases the booking and removes
                                    // the cached item before the order line.
                                    if (financialRequestItem.FromItem.Type == FinancialRequestItemParentType.Booking)
                                    {
                                        await FinancialRequestVM.RemoveBooking(financialRequestItem.FromItem.Id);
                                    }

                                    // The cached entry is found by the FromItem id and removed
                                    // before the order line is taken out of the sales order.
                                    await FinancialRequestItemCachedService.Remove(await FinancialRequestItemCachedService.GetByFromItemId(financialRequestItem.FromItem.Id));
                                    FinancialRequestVM.CurrentParameter.CurrentSalesOrder.Items.Remove(financialRequestItem);
                                }
                                else
                                {
                                    return;
                                }
                            }
                        }
                        else
                        {
                            // Zero or below is left untouched; a higher quantity drops by one, so
                            // 3 becomes 2, and 1 becomes 0 when CurrentParameter is null.
                            if (itemQuantity <= 0)
                            {
                                return;
                            }

                            // Writes the decrement to the item and keeps the new value for the
                            // entry text.
                            itemQuantity = financialRequestItem.Quantity -= 1;
                            quantity.Text = itemQuantity.ToString();
                        }

                        // Reached after a decrement or a confirmed removal: the total price is
                        // reloaded before the item list.
                        await DataItemDetailVM.ReloadTotalPrice();

                        await FinancialRequestVM.LoadSalesOrderItems();
                    })
                });
                btnRemoveOne.SetBinding(VisualElement.IsVisibleProperty, Binding.Create<FinancialRequestItem>(x=>x.IsEditableQuantity));

                var btnAddOne = new CustomImageIcon(Helpers.Icon.FontAwesomeSolid.PlusCircle, IconColor.Accent, NamedSize.Large);
                btnAddOne.Behaviors.Add(new TapViewBehavior
                {
                    Command = new Command(async () =>
                    {
                        var financialRequestItem = BindingContext as FinancialRequestItem;
                        // No upper bound is checked: a quantity of 5 becomes 6, and the entry
                        // shows 6.
                        int  itemQuantity = financialRequestItem.Quantity += 1;
                        quantity.Text = itemQuantity.ToString();

                        await DataItemDetailVM.ReloadTotalPrice();
                        await FinancialRequestVM.LoadSalesOrderItems();
                    })
                });
                btnAddOne.SetBinding(VisualElement.IsVisibleProperty, Binding.Create<FinancialRequestItem>(x => x.IsEditableQuantity));

                var btnRemoveAll = new CustomImageIcon(Helpers.Icon.FontAwesomeSolid.TrashAlt, IconColor.Accent, NamedSize.Large);
                btnRemoveAll.Behaviors.Add(new TapViewBehavior
                {
                    Command = new Command(async () =>
                    {
                        // Unlike the minus button, this does nothing at all when CurrentParameter
                        // is null.
                        var itemToRemove = BindingContext as FinancialRequestItem;

                        if (FinancialRequestVM?.CurrentParameter != null)
                        {
                            // A single-line order counts as cancelling the whole order, whatever
                            // that line's quantity.
                            if (FinancialRequestVM.CurrentParameter.CurrentSalesOrder.Items.Count.Equals(1))
                            {
                                if (await FinancialRequestVM.UserDialogService.ConfirmAsync("Este é o último item no carrinho, se você continuar este pedido será cancelado.\n Deseja continuar?", "Cancelar Pedido?", "Sim", "Não"))
                                {
                                    FinancialRequestVM.CanceledCommandByFinancialRequestTypeNavigate.Execute(FinancialRequestVM.CurrentParameter.FinancialRequestTypeNavigate);
                                }

                                return;
                            }
                            else if (await FinancialRequestVM.UserDialogService.ConfirmAsync($"Tem certeza que deseja remover o {itemToRemove?.Description} do carrinho?", "Confirmar", "Sim", "Cancelar"))
                            {
                                if (itemToRemove.FromItem.Type == FinancialRequestItemParentType.Booking)
                                {
                                    await FinancialRequestVM.RemoveBooking(itemToRemove.FromItem.Id);
                                }

                                await FinancialRequestItemCachedService.Remove(await FinancialRequestItemCachedService.GetByFromItemId(itemToRemove.FromItem.Id));
                                FinancialRequestVM.CurrentParameter.CurrentSalesOrder.Items.Remove(itemToRemove);
                            }
                            else
                            {
                                return;
                            }

                            // Only a confirmed removal reaches this reload; this button does not
                            // reload the total price.
                            await FinancialRequestVM.LoadSalesOrderItems();
                        }
                    })
                });
                // Trash visibility follows CanRemoveItem, independently of the editable-quantity
                // flag that governs plus and minus.
                btnRemoveAll.SetBinding(VisualElement.IsVisibleProperty, Binding.Create<FinancialRequestItem>(x => x.CanRemoveItem));

                var stackIcons = new StackLayout
                {
                    Spacing = 10,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Children = { btnRemoveOne, quantity, btnAddOne, btnRemoveAll }
                };

                var StackDescription = new StackLayout
                {
                    Children = { labelDescription, labelPrice }
                };

                // Three columns: the image at its own width, the description at one star and the
                // icons at 0.9 star. With 190 units left after the image, the description gets 100
                // and the icons 90.
                var grid = new Grid { };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.9, GridUnitType.Star) });

                grid.Children.Add(customImage, 0, 0);
                grid.Children.Add(StackDescription, 1, 0);
                grid.Children.Add(stackIcons, 2, 0);

                // The grid goes into a frame with rounded corners, and the frame becomes the
                // cell's view.
                CustomFrameSimple frame = new CustomFrameSimple { CornerRadius = 5, Padding = new Thickness(5), Content = grid };
                this.View = frame;

                #endregion
            }
            catch (Exception ex)
            {
                // Any failure while building the cell is rethrown to the caller.
                throw ex;
            }
        }
    }
}
