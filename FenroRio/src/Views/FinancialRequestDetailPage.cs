/*
 * Builds the order detail screen for a financial request entirely in code, with every displayed
 * value bound to FinancialRequestDetailViewModel. OnCreate assembles a five-row grid from the
 * private builder methods: a header with order and payment status, the list of ordered items, a
 * frame with totals and an observation field, an optional event button and the main action button.
 * It also adds a cancel toolbar item. The cancel item and the action button both pass the view
 * model's CurrentParameter.FinancialRequestTypeNavigate to a view model command, so the view model
 * decides which operation runs. Depending on CompanyAppInfo.CompanyAppSelected, the grid is either
 * set as the content directly or wrapped in an account confirmation overlay.
 */
using Acr.UserDialogs;
using FFImageLoading.Transformations;
using FenroRio.Controls;
using FenroRio.Controls.Extras;
using FenroRio.Converters;
using FenroRio.Helpers;
using FenroRio.ViewModels;
using FenroRio.Views.Confirmations;
using Naylah.Xamarin.Extensions;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.TextInputLayout;
using System;
using Xamarin.Forms;

namespace FenroRio.Views
{
    /// <summary>
    /// Bindings are built with CreateBinding from lambdas over FinancialRequestDetailViewModel
    /// members, and the tap handlers reach the view model through Vm.
    /// </summary>
    public class FinancialRequestDetailPage : ContentPageDataBase<FinancialRequestDetailViewModel>
    {
        /// <summary>
        /// Builds the toolbar, layout and bindings in one pass, then sets the page content in one
        /// of two ways depending on the selected company app.
        /// </summary>
        public override void OnCreate()
        {
            try
            {
                Title = "Detalhes do pedido";
                // The cancel item's command, parameter and visibility are all bound. It shows only
                // when FinancialRequestStatusToVisibleConverter accepts SelectSaleOrder.Status,
                // and it follows that status through the binding.
                var cancelItem = new BindableToolbarItem()
                {
                    Text = "Cancelar Pedido"
                };
                // Cancelling uses CanceledCommandByFinancialRequestTypeNavigate, while the action
                // button uses ExecuteCommandByFinancialRequestTypeNavigate with the same
                // navigation-type parameter.
                cancelItem.SetBinding(MenuItem.CommandProperty, CreateBinding(x => x.CanceledCommandByFinancialRequestTypeNavigate));
                // The parameter arrives here through a binding. ActionButton instead reads the
                // same value at tap time.
                cancelItem.SetBinding(MenuItem.CommandParameterProperty, CreateBinding(x => x.CurrentParameter.FinancialRequestTypeNavigate));
                cancelItem.SetBinding(BindableToolbarItem.IsVisibleProperty, CreateBinding(x => x.SelectSaleOrder.Status, converter: new FinancialRequestStatusToVisibleConverter()));
                ToolbarItems.Add(cancelItem);

                // Rows are 0 header, 1 item list, 2 totals and observation, 3 optional event
                // button, 4 action button. Row 1 is Star, so the list takes the height left over
                // by the Auto rows.
                var grid = new Grid();
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // A child's row comes from the index passed to Children.Add, not from the order of
                // the calls. That is why row 4 can be added before row 3.
                grid.Children.Add(FinancialRequestDetail(), 0, 0);
                grid.Children.Add(FinancialRequestList(), 0, 1);
                grid.Children.Add(TotalAndObservationInfo(), 0, 2);
                grid.Children.Add(ActionButton(), 0, 4);

                // Only the SocialClub variant fills row 3. Otherwise that Auto row has no children
                // and contributes no content height.
                if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.SocialClub)
                {
                    grid.Children.Add(TurbineEvent(), 0, 3);
                }



                grid
                .ToScrollView();

                // Shows the logged-in user's presentation text inside the confirmation overlay. It
                // is created for every variant but used only in the zenrofen branch.
                CustomLabel textIsLogged = new CustomLabel().Assign(v => v.SetBinding(Label.TextProperty, CreateBinding(x => x.AccountService.CurrentAccount.User.ApplicationUserPresentation, BindingMode.TwoWay)));


                // In the zenrofen variant the whole grid is wrapped in a confirmation overlay that
                // asks the user to confirm their account details. Other variants set the grid
                // directly as Content.
                if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.zenrofen)
                {
                    // Arguments in order are the page body, the question label, the user label and
                    // the confirm label. They are followed by one extra action that opens
                    // AccountPage so the user can change their data, then the background and
                    // accent colours.
                    var confirm = new ConfirmationCustom(
                    grid
                   , new CustomLabel(new CustomLabelParameter { Text = "Confirma seus dados?" })
                   , textIsLogged
                   , new CustomLabel(new CustomLabelParameter { Text = "Confirmar", FontColor = CustomLabelColor.OnAccentColor, FontType = FontHelper.FontType.Bold })
                   , new System.Collections.Generic.List<ButtonAction>
                   {
                            new ButtonAction
                            {
                                Text =
                                new CustomLabel(new CustomLabelParameter { Text="Alterar" , FontType = FontHelper.FontType.Bold , FontColor=CustomLabelColor.OnAccentColor})
                                , ExecuteAction = new Command(async()=>await Vm.NavigationService.NavigateAsync(new AccountPage()))
                            }
                   }
                   , StyleKit.BackgroundSecondary
                   , StyleKit.AccentColor
                   );
                    // The overlay's PageBlock is bound to StatusIsOpen, so it is visible only
                    // while the order is open.
                    confirm.PageBlock.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, CreateBinding(x => x.SelectSaleOrder.StatusIsOpen));

                    // Content is set through SetContentLoader with the WhiteSimple loader type,
                    // not assigned directly.
                    this.SetContentLoader(confirm, FenroRioContentLoader.LoaderType.WhiteSimple);
                }
                else
                {
                    Content = grid;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }


        /// <summary>
        /// Header block on the primary colour. Each line pairs a bold caption with a semi-bold
        /// value label pushed to the right by EndAndExpand.
        /// </summary>
        View FinancialRequestDetail()
        {


            // One parameter object is shared by all five value labels, so a change to it affects
            // the font and colour of each of them.
            var paramDefault = new CustomLabelParameter
            {
                FontType = FontHelper.FontType.SemiBold,
                FontColor = CustomLabelColor.OnPrimaryColor
            };

            var txtTrackingNumber = new CustomLabel(paramDefault)
            {
                HorizontalOptions = LayoutOptions.EndAndExpand
            }.Assign(v => v.SetBinding(Label.TextProperty, CreateBinding(x => x.SelectSaleOrder.TrackingCode.LetterAndNumberPresentation)));
            var txtDateCreated = new CustomLabel(paramDefault)
            {
                HorizontalOptions = LayoutOptions.EndAndExpand
            }.Assign(v => v.SetBinding(Label.TextProperty, CreateBinding(x => x.SelectSaleOrder.DateCreatedPresentation)));

            var txtStatusSalesOrder = new CustomLabel(paramDefault)
            {
                HorizontalOptions = LayoutOptions.EndAndExpand
            }.Assign(v => v.SetBinding(Label.TextProperty, CreateBinding(x => x.SelectSaleOrder.Status, converter: new SalesOrderStatusToStringConverter())));
            var txtStatusFinancial = new CustomLabel(paramDefault)
            {
                HorizontalOptions = LayoutOptions.EndAndExpand
            }.Assign(v => v.SetBinding(Label.TextProperty, CreateBinding(x => x.SelectSaleOrder.FinancialStatusPresentation.PresentationSimple)));
            // The cancellation status is read from RefundSolicitation, not from SelectSaleOrder,
            // and SolicitationStatusConverter turns it into text.
            var txtStatusCanceledFinancial = new CustomLabel(paramDefault)
            {
                HorizontalOptions = LayoutOptions.EndAndExpand
            }
            .Assign(v => v.SetBinding(Label.TextProperty, CreateBinding(x => x.RefundSolicitation.Status, converter: new SolicitationStatusConverter())));
            var paramBold = new CustomLabelParameter
            {
                FontType = FontHelper.FontType.Bold,
                FontColor = CustomLabelColor.OnPrimaryColor
            };


            // The number row's visibility comes from TrackingCode.Number through
            // MoreThenANumberToBoolConverter with converter parameter 0. The date row and the two
            // status rows have no visibility binding and always show.
            var stackRow =
               new StackLayout
               {
                   Orientation = StackOrientation.Horizontal,
                   HorizontalOptions = LayoutOptions.FillAndExpand,
                   Children =
                   {
                       new CustomLabel(paramBold){Text="Número: "},
                       txtTrackingNumber
                   }
               }.Assign(v => v.SetBinding(VisualElement.IsVisibleProperty, CreateBinding(x => x.SelectSaleOrder.TrackingCode.Number, BindingMode.Default, new MoreThenANumberToBoolConverter(), 0)));
            var stackDate =
                     new StackLayout
                     {
                         Orientation = StackOrientation.Horizontal,
                         HorizontalOptions = LayoutOptions.FillAndExpand,
                         Children =
                        {
                            new CustomLabel(paramBold){Text="Data: "},
                           txtDateCreated
                        }
                     };
            var stackStatusSalesOrder =
              new StackLayout
              {
                  Orientation = StackOrientation.Horizontal,
                  HorizontalOptions = LayoutOptions.FillAndExpand,
                  Children =
                  {
                    new CustomLabel(paramBold){Text="Status Pedido:"},
                   txtStatusSalesOrder
                  }
              };

            var stackStatusFinancial =
              new StackLayout
              {
                  Orientation = StackOrientation.Horizontal,
                  HorizontalOptions = LayoutOptions.FillAndExpand,
                  Children =
                  {
                    new CustomLabel(paramBold){Text="Status Pagamento:"},
                    txtStatusFinancial
                  }
              };
            // Shown only when RefundSolicitation.Id passes HasTextToVisibleConverter, so an order
            // without a refund solicitation skips this line.
            var stackStatusCanceled =
              new StackLayout
              {
                  Orientation = StackOrientation.Horizontal,
                  HorizontalOptions = LayoutOptions.FillAndExpand,
                  Children =
                  {
                    new CustomLabel(paramBold){Text="Status do Cancelamento:"},
                    txtStatusCanceledFinancial
                  }
              }.Assign(v => v.SetBinding(VisualElement.IsVisibleProperty, CreateBinding(x => x.RefundSolicitation.Id, converter: new HasTextToVisibleConverter())));

            // The order of the children fixes the vertical order: number, date, order status,
            // payment status, cancellation status.
            return new StackLayout
            {
                Padding = new Thickness(5, 0, 5, 5),
                BackgroundColor = App.Current.StyleKit.PrimaryColor,
                Children =
               {
                   stackRow,
                   stackDate,
                   stackStatusSalesOrder,
                   stackStatusFinancial,
                   stackStatusCanceled
               }
            };
        }

        /// <summary>
        /// Read-only list of the order's items, with rows drawn by FinacialRequestDetailCell and
        /// bound to SalesOrderItems.
        /// </summary>
        private View FinancialRequestList()
        {
            var ListView = new CustomListView
            {
                ItemTemplate = new DataTemplate(typeof(FinacialRequestDetailCell)),
                SelectionMode = ListViewSelectionMode.None

            }.Assign(v => v.SetBinding(Xamarin.Forms.ListView.ItemsSourceProperty, CreateBinding(x => x.SalesOrderItems)));
            // Selection is switched off twice, once by SelectionMode.None and once by
            // AsNoSelectable.
            ListView.AsNoSelectable();
            return new StackLayout
            {
                Padding = new Thickness(10, 0),
                Children =
                {
                 ListView
                }
            };
        }
        /// <summary>
        /// Payment summary frame. Each amount is a two-column grid with equal Star widths, caption
        /// on the left and a right-aligned value.
        /// </summary>
        private View TotalAndObservationInfo()
        {


            // The items total row has no visibility binding, unlike the delivery fee, discount and
            // total rows below it.
            var txtTotalItens = new CustomLabel(new CustomLabelParameter { FontType = FontHelper.FontType.Bold, HorizontalTextAlignment = TextAlignment.End }).Assign(v => v.SetBinding(Label.TextProperty, CreateBinding(x => x.SelectSaleOrder.TotalItensPresentation)));
            var gridTotalItens = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition{Width=GridLength.Star},
                    new ColumnDefinition{Width=GridLength.Star}
                },
                Children =
                {
                    {new CustomLabel(new CustomLabelParameter { FontType = FontHelper.FontType.Bold, Text=$"{Core.Helpers.FromUnicodeConst.EmojCart} Total dos itens: " }) , 0 , 0},
                    {txtTotalItens,1,0}
                }
            };
            // The literal Text is replaced once the DeliveryFeeText binding applies. The whole row
            // hides when DeliveryFeeText has no text under HasTextToVisibleConverter, the same
            // rule the discount and total rows use.
            var txtDeliveryFee = new CustomLabel(new CustomLabelParameter { FontType = FontHelper.FontType.Bold, Text = "entrega", HorizontalTextAlignment = TextAlignment.End }).Assign(v => v.SetBinding(Label.TextProperty, CreateBinding(x => x.DeliveryFeeText)));
            var gridDeliveryFee = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition{Width=GridLength.Star},
                    new ColumnDefinition{Width=GridLength.Star}
                },
                Children =
                {
                    {new CustomLabel(new CustomLabelParameter { FontType = FontHelper.FontType.Bold,Text=$"{Core.Helpers.FromUnicodeConst.EmojiBike} Taxa de Entrega:" }) , 0 , 0},
                    {txtDeliveryFee,1,0}
                }
            }.Assign(v => v.SetBinding(VisualElement.IsVisibleProperty, CreateBinding(x => x.DeliveryFeeText, converter: new HasTextToVisibleConverter())));
            var txtDiscountPrice = new CustomLabel(new CustomLabelParameter { FontType = FontHelper.FontType.Bold, Text = "desconto", HorizontalTextAlignment = TextAlignment.End }).Assign(v => v.SetBinding(Label.TextProperty, CreateBinding(x => x.DiscountPriceText)));
            var gridDiscountPrice = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition{Width=GridLength.Star},
                    new ColumnDefinition{Width=GridLength.Star}
                },
                Children =
                {
                    {new CustomLabel(new CustomLabelParameter { FontType = FontHelper.FontType.Bold,Text=$"{Core.Helpers.FromUnicodeConst.EmojlHeart} Desconto:" }) , 0 , 0},
                    {txtDiscountPrice,1,0}
                }
            }.Assign(v => v.SetBinding(VisualElement.IsVisibleProperty, CreateBinding(x => x.DiscountPriceText, converter: new HasTextToVisibleConverter())));
            // The amount to pay is drawn in dark green through FontColorXamarin. Its row hides
            // when GeneratedTotalText has no text.
            var txtTotalValue = new CustomLabel(new CustomLabelParameter { FontType = FontHelper.FontType.Bold, Text = "geral", FontColorXamarin = Color.DarkGreen, HorizontalTextAlignment = TextAlignment.End }).Assign(v => v.SetBinding(Label.TextProperty, CreateBinding(x => x.GeneratedTotalText,BindingMode.TwoWay)));
            var gridTotal = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition{Width=GridLength.Star},
                    new ColumnDefinition{Width=GridLength.Star}
                },
                Children =
                {
                    {new CustomLabel(new CustomLabelParameter { FontType = FontHelper.FontType.Bold,Text=$"{Core.Helpers.FromUnicodeConst.EmojCash} Total a Pagar:" }) , 0 , 0},
                    {txtTotalValue,1,0}
                }
            }.Assign(v => v.SetBinding(VisualElement.IsVisibleProperty, CreateBinding(x => x.GeneratedTotalText, converter: new HasTextToVisibleConverter())));

            // Observation input is capped at 500 characters by MaxLength and written back to
            // Observation through the TwoWay binding. The same 500 is also passed to the input
            // layout.
            var obsEditor = new CustomEditor(NamedSize.Medium, FontHelper.FontType.Regular) { MaxLength = 500 }.Assign(v => v.SetBinding(Editor.TextProperty, CreateBinding(x => x.Observation, BindingMode.TwoWay)));
            // The observation field is visible only while the order is open, the same StatusIsOpen
            // rule the confirmation overlay uses.
            CustomSfTextInputLayout obsInput = new CustomSfTextInputLayout(obsEditor, "Coloque uma observação (Opcional)", 500)
                .Assign(v => v.SetBinding(VisualElement.IsVisibleProperty, CreateBinding(x => x.SelectSaleOrder.StatusIsOpen)));

            return new CustomFrame(new StackLayout
            {
                Children =
                {
                   gridTotalItens,
                   gridDeliveryFee,
                   gridDiscountPrice,
                   gridTotal,
                   obsInput
                }
            }, "Informações para o Pagamento");


        }

        /// <summary>
        /// Main action button. Its caption and glyph are bound to TextButtonCommand and
        /// IconButtonCommand, so the view model sets both.
        /// </summary>
        private View ActionButton()
        {
            var comButtonPayment = new ButtonStackLayout(null, null);
            comButtonPayment.LabelButton.SetBinding(Label.TextProperty, CreateBinding(x => x.TextButtonCommand));
            comButtonPayment.FontImageSource.SetBinding(FontImageSource.GlyphProperty, CreateBinding(x => x.IconButtonCommand));
            // The parameter is read from Vm.CurrentParameter when the tap happens, so the command
            // gets whatever value is current at that moment.
            comButtonPayment.Behaviors.Add(new TapViewBehavior { Command = new Command(() => Vm.ExecuteCommandByFinancialRequestTypeNavigate.Execute(Vm.CurrentParameter.FinancialRequestTypeNavigate)) });
            // Hidden once the payment status reports IsPaid, through
            // InverseBoolToVisibilityConverter.
            comButtonPayment.SetBinding(VisualElement.IsVisibleProperty, CreateBinding(x => x.SelectSaleOrder.FinancialStatusPresentation.IsPaid, converter: new InverseBoolToVisibilityConverter()));


            return comButtonPayment;
        }

        /// <summary>
        /// Event boost button for the SocialClub variant, with a fixed caption and a rocket glyph.
        /// </summary>
        private View TurbineEvent()
        {
            var button = new ButtonStackLayout(null, null);
            button.LabelButton.Text = "Turbinar Evento";
            button.FontImageSource.Glyph = Helpers.Icon.FontAwesomeSolid.Rocket;

            button.Behaviors.Add(new TapViewBehavior
            {
                Command = new Command(() =>
                {
                    // The button is hidden before AtachRelationGroup runs, so it can no longer be
                    // tapped after the first tap.
                    button.IsVisible = false;
                    Vm.AtachRelationGroup.Execute(null);
                })
            });
            // Initial visibility follows CurrentRelationItens through
            // HasItemOnListToVisibleConverter.
            button.SetBinding(ButtonStackLayout.IsVisibleProperty, CreateBinding(x => x.CurrentRelationItens, converter: new HasItemOnListToVisibleConverter()));

            return button;
        }

        protected override void OnDisappearing()
        {
            // Forces a full garbage collection every time the page leaves the screen.
            GC.Collect();
        }

        /// <summary>
        /// Passes true to the base constructor. All page construction happens in OnCreate.
        /// </summary>
        public FinancialRequestDetailPage() : base(true)
        {

        }
    }
}
