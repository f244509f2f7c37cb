/*
 * Builds a page entirely in code, with every value bound to a LeadViewModel: a scrollable area
 * holding an item card and a payment frame, plus a bottom action button. Data flows one way from
 * the view model into the labels, image, rating and picker items. Two pieces of state flow back:
 * the observations editor binds two-way to LeadObservations, and the picker's selection handler
 * writes Vm.SelectedPayment. Tapping the button runs SendLeadCommand. OnCreate assembles
 * everything by calling MainInfo, which calls ItemInfo, and then ActionButton. Vm and its
 * SendLeadCommand must already exist by then, because the command is read once rather than bound.
 */
using FenroRio.Controls;
using FenroRio.Controls.Extras;
using FenroRio.ViewModels;
using Xamarin.Forms;
using FenroRio.Helpers;
using FenroRio.Extensions;
using Naylah.Xamarin.Extensions;
using FenroRio.Converters;

namespace FenroRio.Views
{
    public class LeadPage : ContentPageDataBase<LeadViewModel>
    {
        public LeadPage() : base(true)
        {
        }

        public override void OnCreate()
        {
            // The page title and the card's product name both bind to
            // CurrentParameter.CurrentDataItem.Description.Title.
            SetBinding(TitleProperty, CreateBinding(vm => vm.CurrentParameter.CurrentDataItem.Description.Title));

            var mainGrid = new Grid();
            // The star row takes all remaining height for the scrollable content. The auto row
            // below sizes to the button, so the button stays pinned at the bottom instead of
            // scrolling away.
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.Children.Add(MainInfo(), 0, 0);
            mainGrid.Children.Add(ActionButton(), 0, 1);

            // The grid is passed to SetContentLoader with the WhiteSimple loader type rather than
            // being assigned to Content directly.
            this.SetContentLoader(mainGrid, FenroRioContentLoader.LoaderType.WhiteSimple);
        }

        /// <summary>
        /// Returns the item card followed by the framed payment section, wrapped in a scroll view.
        /// </summary>
        private View MainInfo()
        {

            // Two equal star columns put a caption on the left and its right-aligned value on the
            // right. The discount and total grids below repeat the same layout.
            var gridPrice = new Grid();
            gridPrice.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            gridPrice.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var labelPrice = new CustomLabel(new CustomLabelParameter
            {
                FontType = FontHelper.FontType.Bold,
                HorizontalTextAlignment = TextAlignment.End,

            });

            // The price comes from the current item's PricePresentation, while the discount and
            // total lines bind to DiscountText and TotalText on the view model itself.
            labelPrice.SetBinding(Label.TextProperty, CreateBinding(x => x.CurrentParameter.CurrentDataItem.PricePresentation));

            gridPrice.Children.Add(new CustomLabel(new CustomLabelParameter
            {
                FontType = FontHelper.FontType.Bold,
                Text = "🏷 Preço: ",
            }), 0, 0);
            gridPrice.Children.Add(labelPrice, 1, 0);


            var gridDiscount = new Grid();
            gridDiscount.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            gridDiscount.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // The literal Text is only an initial value; the binding replaces it once the binding
            // context supplies DiscountText.
            var labelDiscount = new CustomLabel(new CustomLabelParameter
            {
                FontType = FontHelper.FontType.Bold,
                Text = "desconto",
                HorizontalTextAlignment = TextAlignment.End,
            });

            labelDiscount.SetBinding(Label.TextProperty, CreateBinding(x => x.DiscountText));

            gridDiscount.Children.Add(new CustomLabel(new CustomLabelParameter
            {
                FontType = FontHelper.FontType.Bold,
                Text = "❤ Desconto:",
            }), 0, 0);
            gridDiscount.Children.Add(labelDiscount, 1, 0);


            var gridTotal = new Grid();
            gridTotal.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            gridTotal.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // The total is the only value drawn in dark green; its initial text is likewise
            // replaced by the TotalText binding.
            var labelTotal = new CustomLabel(new CustomLabelParameter
            {
                FontType = FontHelper.FontType.Bold,
                Text = "geral",
                FontColorXamarin = Color.DarkGreen,
                HorizontalTextAlignment = TextAlignment.End,
            });

            labelTotal.SetBinding(Label.TextProperty, CreateBinding(x => x.TotalText));

            gridTotal.Children.Add(new CustomLabel(new CustomLabelParameter
            {
                FontType = FontHelper.FontType.Bold,
                Text = "💰 Total a Pagar:",
            }), 0, 0);
            gridTotal.Children.Add(labelTotal, 1, 0);

            // The editor caps input at 500 characters, and the same limit is passed to the
            // CustomSfTextInputLayout that wraps it below.
            var leadObservations = new CustomEditor(
               NamedSize.Medium,
               FontHelper.FontType.Regular)
            {
                MaxLength = 500
            };

            // Two-way mode sends whatever the user types back to LeadObservations, so the view
            // model holds the observation text without a separate event.
            leadObservations.SetBinding(Editor.TextProperty, CreateBinding(x => x.LeadObservations, BindingMode.TwoWay));

            #region Como deseja pagar
            var pickerPayment = new CustomPicker { Title = "Como deseja pagar?", HorizontalOptions = LayoutOptions.FillAndExpand };
            // Only the item list is bound here. The selection is not bound but pushed to the view
            // model by the handler below.
            pickerPayment.SetBinding(Picker.ItemsSourceProperty, CreateBinding(x => x.PaymentMethod));
            pickerPayment.SelectedIndexChanged += (sender, e) =>
            {
                // The cast requires PaymentMethod to contain strings. When SelectedIndex is -1,
                // SelectedItem is null, so SelectedPayment is set to null rather than throwing.
                var pickerValue = (string)pickerPayment.SelectedItem;
                Vm.SelectedPayment = pickerValue;
            };
            // Visibility is derived from the same PaymentMethod list through
            // HasItemOnListToVisibleConverter, so the picker's items and its visibility share one
            // source.
            pickerPayment.SetBinding(IsVisibleProperty, CreateBinding(x => x.PaymentMethod, BindingMode.Default, new HasItemOnListToVisibleConverter()));

            var paymentLayout = new StackLayout
            {
                Children =
                {
                    pickerPayment,
                    new CustomSfTextInputLayout(leadObservations, "Coloque uma observação (Opcional)" , maxLength: 500)
                },

            };
            #endregion

            var infoForPay = new StackLayout
            {
                Children =
                {
                    gridPrice,
                    gridDiscount,
                    gridTotal,
                    paymentLayout,
                }
            };
            // Groups the price, discount, total, picker and observation rows under one titled
            // frame.
            var componentFrame = new CustomFrame(infoForPay, "Informações para o Pagamento", true);

            var PageCompletLayout = new StackLayout
            {

                Children =
                {
                  ItemInfo(), componentFrame
                }
            };

            // The scroll view lets this content exceed the screen inside the star row while the
            // button row stays fixed.
            return PageCompletLayout.ToScrollView();
        }

        /// <summary>
        /// Builds the item card: a header with image, name, rating and subtitle, then a body of
        /// optional detail lines.
        /// </summary>
        private View ItemInfo()
        {
            // The image is sized 70 by 70 with AspectFit, so wide images are scaled down to fit
            // that box without cropping.
            var productImage = new CustomImageWithLoading(70, 70, true, Aspect.AspectFit);

            productImage.CustomCachedImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, CreateBinding(vm => vm.CurrentParameter.CurrentDataItem.MediaImageData.WideImageUri)); //Foto Original 16/9
            // The image source and its visibility both read WideImageUri, so the image is shown or
            // hidden together with the value of that URI.
            productImage.CustomCachedImage.SetBinding(IsVisibleProperty, CreateBinding(vm => vm.CurrentParameter.CurrentDataItem.MediaImageData.WideImageUri, BindingMode.Default, new HasTextToVisibleConverter()));

            // The name is limited to one line and truncated at the tail, keeping the header height
            // steady for long titles.
            var productName = new CustomLabel(new CustomLabelParameter
            {
                FontType = FontHelper.FontType.Bold,
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = CustomLabelFontSize.Medium,
            })
            { MaxLines = 1 };


            productName.SetBinding(Label.TextProperty, CreateBinding(vm => vm.CurrentParameter.CurrentDataItem.Description.Title));


            var labelSubTitle = new CustomLabel(new CustomLabelParameter
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                FontColor = CustomLabelColor.Secondary
            })
            { MaxLines = 1 };
            labelSubTitle.SetBinding(Label.TextProperty, CreateBinding(vm => vm.CurrentParameter.CurrentDataItem.Description.SubTitle));
            labelSubTitle.SetBinding(IsVisibleProperty, CreateBinding(vm => vm.CurrentParameter.CurrentDataItem.Description.SubTitle, BindingMode.Default, new HasTextToVisibleConverter()));

            var labelBody = new CustomLabel(new CustomLabelParameter
            {
                LineBreakMode = LineBreakMode.TailTruncation
            })
            {
                // Body and characteristics each show up to five lines, and each is hidden through
                // HasTextToVisibleConverter on its own text.
                MaxLines = 5
            };
            labelBody.SetBinding(Label.TextProperty, CreateBinding(vm => vm.CurrentParameter.CurrentDataItem.Description.Body));
            labelBody.SetBinding(IsVisibleProperty, CreateBinding(vm => vm.CurrentParameter.CurrentDataItem.Description.Body, BindingMode.Default, new HasTextToVisibleConverter()));

            var labelCharacteristics = new CustomLabel(new CustomLabelParameter
            {
                LineBreakMode = LineBreakMode.TailTruncation
            })
            {
                MaxLines = 5
            };
            labelCharacteristics.SetBinding(Label.TextProperty, CreateBinding(vm => vm.CurrentParameter.CurrentDataItem.Description.Characteristics));
            labelCharacteristics.SetBinding(IsVisibleProperty, CreateBinding(vm => vm.CurrentParameter.CurrentDataItem.Description.Characteristics, BindingMode.Default, new HasTextToVisibleConverter()));


            var startAndFinishEvent = new CustomLabel(new CustomLabelParameter
            {
                FontSize = CustomLabelFontSize.Small,
                LineBreakMode = LineBreakMode.TailTruncation
            })
            { MaxLines = 1 };

            startAndFinishEvent.SetBinding(Label.TextProperty, CreateBinding(vm => vm.CurrentParameter.CurrentDataItem.Event.StartAndFinishEventPresentation));
            // Unlike the other detail lines, the event dates are shown or hidden by the item's
            // IsEvent flag, not by whether the presentation text is present.
            startAndFinishEvent.SetBinding(IsVisibleProperty, CreateBinding(vm => vm.CurrentParameter.CurrentDataItem.IsEvent));

            var firstAddress = new CustomLabel(new CustomLabelParameter
            {
                FontSize = CustomLabelFontSize.Small,
                LineBreakMode = LineBreakMode.TailTruncation
            })
            { MaxLines = 1 };

            firstAddress.SetBinding(Label.TextProperty, CreateBinding(vm => vm.CurrentParameter.CurrentDataItem.FirstAddressPresentation));
            firstAddress.SetBinding(IsVisibleProperty, CreateBinding(vm => vm.CurrentParameter.CurrentDataItem.FirstAddressPresentation, BindingMode.Default, new HasTextToVisibleConverter()));

            var firstPhone = new CustomLabel(new CustomLabelParameter
            {
                FontSize = CustomLabelFontSize.Small,
                LineBreakMode = LineBreakMode.TailTruncation
            })
            { MaxLines = 1 };

            firstPhone.SetBinding(Label.TextProperty, CreateBinding(vm => vm.CurrentParameter.CurrentDataItem.FirstPhonePresentation));
            firstPhone.SetBinding(IsVisibleProperty, CreateBinding(vm => vm.CurrentParameter.CurrentDataItem.FirstPhonePresentation, BindingMode.Default, new HasTextToVisibleConverter()));

            var locationText = new CustomLabel(new CustomLabelParameter
            {
                FontSize = CustomLabelFontSize.Small,
                LineBreakMode = LineBreakMode.TailTruncation
            })
            { MaxLines = 1 };

            locationText.SetBinding(Label.TextProperty, CreateBinding(vm => vm.CurrentParameter.CurrentDataItem.DistanceFromActualLocation.Presentation));

            // WithLeftIconContent puts a map-marker icon beside the distance label. Visibility is
            // bound on the returned wrapper, not on locationText, so the icon and the text hide
            // together.
            var marker = locationText.WithLeftIconContent(
                new CustomImageIcon(new CustomFontImageSource(Helpers.Icon.FontAwesomeSolid.MapMarkerAlt, IconColor.Accent, null, IconHelper.FontAwesomeType.solid)),
                false);
            marker.SetBinding(IsVisibleProperty, CreateBinding(vm => vm.CurrentParameter.CurrentDataItem.DistanceFromActualLocation.Presentation, BindingMode.Default, new HasTextToVisibleConverter()));

            // The rating is display-only. Exact precision lets fractional values such as 3.5
            // render as partially filled stars instead of being rounded.
            var labelRating = new CustomSfRating(20)
            {
                ReadOnly = true,
                TooltipPlacement = Syncfusion.SfRating.XForms.TooltipPlacement.TopLeft,
                Precision = Syncfusion.SfRating.XForms.Precision.Exact,
            };

            labelRating.SetBinding(Syncfusion.SfRating.XForms.SfRating.ValueProperty, CreateBinding(vm => vm.CurrentParameter.CurrentDataItem.Helper.Auxiliary.ActualRatting));
            // Rating visibility follows HasRating instead of the rating value, so the control is
            // hidden whenever that flag is false.
            labelRating.SetBinding(IsVisibleProperty, CreateBinding(vm => vm.CurrentParameter.CurrentDataItem.Helper.Auxiliary.HasRating));
            // The auto column fits the fixed-size image, and the star column gives the name,
            // rating and subtitle stack the remaining width.
            var productHeader = new Grid
            {
                Padding = 10,
                ColumnSpacing = 10,
                ColumnDefinitions =
                {
                    new ColumnDefinition{Width = GridLength.Auto},
                    new ColumnDefinition{Width = GridLength.Star}
                },
                Children =
                {
                    { productImage, 0, 0 },
                    {
                        new StackLayout
                        {
                            Children =
                            {
                               productName,
                               labelRating,
                               labelSubTitle
                            }
                        }, 1, 0
                    }
                }
            };

            // Sets the order in which the optional detail lines appear; hidden lines take no space
            // in the stack.
            var productContent = new StackLayout
            {
                Padding = 10,
                Children =
                {
                    labelBody,
                    labelCharacteristics,
                    firstAddress,
                    marker,
                    firstPhone,
                    startAndFinishEvent
                }
            };

            var cardContent = new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    productHeader,
                    productContent
                }
            };


            // The card frame has no padding, so the inner header and content paddings of 10 set
            // the spacing. A shadow is drawn only when App.DeviceInfo reports Android.
            return new CustomFrameSimple
            {
                Margin = 5,
                Padding = 0,
                HasShadow = App.DeviceInfo.IsAndroid,
                Content =
                new StackLayout
                {
                    Spacing = 0,
                    Children =
                    {
                        cardContent
                    }
                }
            };
        }

        /// <summary>
        /// Builds the bottom button, whose caption is bound and whose tap runs the view model's
        /// send command.
        /// </summary>
        private View ActionButton()
        {
            var bottomButton = new ButtonStackLayout();

            // The caption is bound, so the view model can change the button text without the page
            // rebuilding it.
            bottomButton.LabelButton.SetBinding(Label.TextProperty, CreateBinding(x => x.TextButtonCommand));

            // The command is copied from Vm once at build time. Replacing SendLeadCommand on the
            // view model afterwards would not reach this behavior.
            bottomButton.Behaviors.Add(new Xamarin.Forms.TapViewBehavior
            {
                Command = Vm.SendLeadCommand
            });

            return bottomButton;
        }
    }
}
