/*
 * Builds, entirely in code, a list cell that displays one DataItem: a header with a thumbnail,
 * title, rating and subtitle, then an optional wide image, a column of detail lines, and a
 * registration-status banner. Every visual binds to a path on the cell's BindingContext, which
 * must be a DataItem. Most labels bind their IsVisible to the same value through
 * HasTextToVisibleConverter, so absent details take no space in their stacks. A tap on the content
 * area asks DataItemListViewModel to navigate to the bound item. A dark overlay, stacked in the
 * same Grid cell over the framed content, appears when ShowMessageBlockIfNotOperating is true.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenroRio.ViewModels;
using FenroRio.Core.Data.DataModels;
using FenroRio.Helpers;
using FFImageLoading.Forms;
using FenroRio.Converters;
using FenroRio.Extensions;
using FenroRio.Services.NativeApiAccess;
using static FenroRio.Helpers.IconHelper;
using static FenroRio.Helpers.FontHelper;
using FontType = FenroRio.Helpers.FontHelper.FontType;

namespace FenroRio.Controls.CustomCells
{
    /// <summary>
    /// The whole view tree is created once in the constructor; afterwards, displayed data changes
    /// only through the bindings whenever a new BindingContext is assigned. The tap handler is the
    /// one place that reads the item directly.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class DataItemCell : ViewCell
    {
        public DataItemCell()
        {
            // Binds to the same source path as imgMediaImage further down, so the thumbnail and
            // the wide image always show the same picture.
            var imgCachedImage = new CustomImageWithLoading(50, 50, true, Aspect.AspectFit);
            imgCachedImage.CustomCachedImage.SetBinding(CachedImage.SourceProperty, Binding.Create<DataItem>(o => o.MediaImageData.WideImageUriWithPlaceholder));

            var lblTitle = new CustomLabel(new CustomLabelParameter()
            {
                FontType = FontHelper.FontType.Bold,
                LineBreakMode = LineBreakMode.TailTruncation,
            })
            {
                // One line with tail truncation keeps every row's header the same height, whatever
                // the title length.
                MaxLines = 1
            };

            lblTitle.SetBinding(Label.TextProperty, Binding.Create<DataItem>(o => o.Description.Title));

            var lblSubTitle = new CustomLabel(new CustomLabelParameter()
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                FontColor = CustomLabelColor.Secondary,
            })
            {
                MaxLines = 1
            };
            
            lblSubTitle.SetBinding(Label.TextProperty, Binding.Create<DataItem>(o => o.Description.SubTitle));
            // Visibility follows the same SubTitle value as the text, so the subtitle row
            // collapses in the header stack when there is nothing to show.
            lblSubTitle.SetBinding(VisualElement.IsVisibleProperty, Binding.Create<DataItem>(o => o.Description.SubTitle, converter: new HasTextToVisibleConverter()));


            var lblBody = new CustomLabel(new CustomLabelParameter()
            {
                LineBreakMode = LineBreakMode.TailTruncation,
            })
            {
                // The body is the only detail allowed more than one line, up to five before it is
                // truncated.
                MaxLines = 5,
            };

            lblBody.SetBinding(Label.TextProperty, Binding.Create<DataItem>(o => o.Description.Body));
            lblBody.SetBinding(VisualElement.IsVisibleProperty, Binding.Create<DataItem>(o => o.Description.Body, converter: new HasTextToVisibleConverter()));

            var lblPrice = new CustomLabel(new CustomLabelParameter()
            {
                FontType = FontHelper.FontType.Bold,
                FontSize = CustomLabelFontSize.Small,
                FontColorXamarin = Color.DarkGreen,
                LineBreakMode = LineBreakMode.TailTruncation,
            })
            {
                MaxLines = 1
            };

            
            lblPrice.SetBinding(Label.TextProperty, Binding.Create<DataItem>(o => o.PricePresentation));
            lblPrice.SetBinding(VisualElement.IsVisibleProperty, Binding.Create<DataItem>(o => o.PricePresentation, converter: new HasTextToVisibleConverter()));

            var lblStartAndFinishEvent = new CustomLabel(new CustomLabelParameter()
            {
                FontSize = CustomLabelFontSize.Small,
                LineBreakMode = LineBreakMode.TailTruncation,
            })
            {
                MaxLines = 1
            };
            
            lblStartAndFinishEvent.SetBinding(Label.TextProperty, Binding.Create<DataItem>(o => o.Event.StartAndFinishEventPresentation));
            // Unlike the other detail labels, visibility depends on IsEvent rather than on the
            // text. The label is therefore shown for any event item, even when its presentation
            // text is empty.
            lblStartAndFinishEvent.SetBinding(VisualElement.IsVisibleProperty, Binding.Create<DataItem>(o => o.IsEvent));

            var lblAddess = new CustomLabel(new CustomLabelParameter()
            {
                FontSize = CustomLabelFontSize.Small,
                LineBreakMode = LineBreakMode.TailTruncation,
            })
            {
                MaxLines = 1
            };

            lblAddess.SetBinding(Label.TextProperty, Binding.Create<DataItem>(o => o.FirstAddressPresentation));
            lblAddess.SetBinding(VisualElement.IsVisibleProperty, Binding.Create<DataItem>(o => o.FirstAddressPresentation, converter: new HasTextToVisibleConverter()));

            var lblPhone = new CustomLabel(new CustomLabelParameter()
            {
                FontSize = CustomLabelFontSize.Small,
                LineBreakMode = LineBreakMode.TailTruncation,
            })
            {
                MaxLines = 1
            };

            lblPhone.SetBinding(Label.TextProperty, Binding.Create<DataItem>(o => o.FirstPhonePresentation));
            lblPhone.SetBinding(VisualElement.IsVisibleProperty, Binding.Create<DataItem>(o => o.FirstPhonePresentation, converter: new HasTextToVisibleConverter()));

            var lblPersonCapacity = new CustomLabel(new CustomLabelParameter()
            {
                FontSize = CustomLabelFontSize.Small,
                LineBreakMode = LineBreakMode.TailTruncation,
            })
            {
                MaxLines = 1
            };

            lblPersonCapacity.SetBinding(Label.TextProperty, Binding.Create<DataItem>(o => o.Property.Capacity.PersonCapacityPresentation));
            lblPersonCapacity.SetBinding(VisualElement.IsVisibleProperty, Binding.Create<DataItem>(o => o.Property.Capacity.PersonCapacityPresentation, converter: new HasTextToVisibleConverter()));

            var lblDistanceFromActualLocation = new CustomLabel(new CustomLabelParameter()
            {
                FontSize = CustomLabelFontSize.Small,
                LineBreakMode = LineBreakMode.TailTruncation,
            })
            {
                MaxLines = 1
            };

            // The label itself has no visibility binding. Visibility is bound on the wrapper that
            // WithLeftIconContent returns, so the map-marker icon and the text hide together.
            lblDistanceFromActualLocation.SetBinding(Label.TextProperty, Binding.Create<DataItem>(o => o.DistanceFromActualLocation.Presentation));

            var stkDistanceFromActualLocation = lblDistanceFromActualLocation.WithLeftIconContent(
                new CustomImageIcon(new CustomFontImageSource(Icon.FontAwesomeSolid.MapMarkerAlt, IconColor.Accent, null, FontAwesomeType.solid)), false, null);

            stkDistanceFromActualLocation.SetBinding(VisualElement.IsVisibleProperty, Binding.Create<DataItem>(o => o.DistanceFromActualLocation.Presentation, converter: new HasTextToVisibleConverter()));

            var lblInfoCompleteRegistration = new CustomLabel(new CustomLabelParameter()
            {
                FontSize = CustomLabelFontSize.Small,
                FontColor = CustomLabelColor.OnAccentColor
            });

            // This text follows the fixed bold "⚠ Status: " prefix. Whether the banner shows is
            // decided separately by CompleteRegistrationVisible, not by whether this text is
            // present.
            lblInfoCompleteRegistration.SetBinding(Label.TextProperty, Binding.Create<DataItem>(o => o.InfoCompleteRegistration));


            // AccentColor is read once, here, as a plain value. A later change to StyleKit does
            // not recolour cells that already exist.
            var stktInfoCompleteRegistration = new StackLayout()
            {
                Padding = new Thickness(10),
                BackgroundColor = App.Current.StyleKit.AccentColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    new CustomLabel(new CustomLabelParameter()
                    {
                        Text = "⚠ Status: ",
                        FontType = FontType.Bold,
                        FontColor = CustomLabelColor.OnAccentColor
                    })
                    , lblInfoCompleteRegistration
                }
            };

            stktInfoCompleteRegistration.SetBinding(VisualElement.IsVisibleProperty, Binding.Create<DataItem>(o => o.CompleteRegistrationVisible));


            var imgMediaImage = new CustomImageWithLoading(250, 0, false, Aspect.Fill);
            imgMediaImage.CustomCachedImage.SetBinding(CachedImage.SourceProperty, Binding.Create<DataItem>(o => o.MediaImageData.WideImageUriWithPlaceholder));

            // Not bound: the preference is read once per cell construction. Toggling
            // ListStyleInCard affects only cells created afterwards, and imgMediaImage still loads
            // its source even while hidden.
            imgMediaImage.IsVisible = PreferenceService.ListStyleInCard;

            // Display-only rating. Exact precision draws fractional values as partial stars rather
            // than rounding them to whole or half stars.
            var stktRatingEvaluation = new CustomSfRating(12)
            {
                ReadOnly = true,
                Precision = Syncfusion.SfRating.XForms.Precision.Exact,
                TooltipPlacement = Syncfusion.SfRating.XForms.TooltipPlacement.TopLeft
            };

            stktRatingEvaluation.SetBinding(Syncfusion.SfRating.XForms.SfRating.ValueProperty, Binding.Create<DataItem>(x => x.Helper.Auxiliary.ActualRatting));
            // HasRating hides the whole rating control, so items without a rating show no empty
            // stars under the title.
            stktRatingEvaluation.SetBinding(VisualElement.IsVisibleProperty, Binding.Create<DataItem>(o => o.Helper.Auxiliary.HasRating));


            var stkContent = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.Start,
                Children =
                {
                    new Grid
                    {

                        // The Auto column takes the thumbnail's fixed 50-unit width; the Star
                        // column gives all remaining width to the title, rating and subtitle
                        // stack.
                        ColumnDefinitions = new ColumnDefinitionCollection
                        {
                            new ColumnDefinition { Width = GridLength.Auto },
                            new ColumnDefinition { Width= GridLength.Star }
                        },

                        Children =
                        {
                            { imgCachedImage, 0, 0 }
                            ,{ new StackLayout
                            {
                                Children =
                                {
                                    lblTitle,
                                    stktRatingEvaluation,
                                    lblSubTitle,
                                }
                            }, 1, 0 }
                        },

                        Padding = 10,
                        ColumnSpacing = 10,
                    }
                    , imgMediaImage
                    ,new StackLayout
                    {
                        Children =
                        {
                            lblBody,
                            lblAddess,
                            stkDistanceFromActualLocation,
                            lblPhone,
                            lblPrice,
                            lblStartAndFinishEvent,
                            lblPersonCapacity,
                        },

                        Padding = new Thickness( 10 )
                    }
                    , stktInfoCompleteRegistration
                }
            };

            // The tap behaviour is attached to stkContent only. The not-operating overlay is a
            // sibling in the outer Grid, not part of this stack.
            stkContent.Behaviors.Add(new TapViewBehavior()
            {
                Command = new Command(NavigateDataItemDetail)
            });

            var lblOperating = new CustomLabel(new CustomLabelParameter
            {
                FontSize = CustomLabelFontSize.Micro,
                FontType = FontType.BoldItalic,
                FontColorXamarin = Color.White,
            })
            {
                HorizontalOptions = LayoutOptions.Center,
            };

            lblOperating.SetBinding(Label.TextProperty, Binding.Create<DataItem>(x => x.OperatingPresentation));
            lblOperating.SetBinding(VisualElement.IsVisibleProperty, Binding.Create<DataItem>(x => x.OperatingPresentation, converter: new HasTextToVisibleConverter()));

            // Semi-transparent black (alpha 0.8) that covers the framed content, because both
            // children of the outer Grid occupy its single cell.
            var stkNotOperating = new StackLayout()
            {
                BackgroundColor = Color.FromRgba(0, 0, 0, 0.8),
                Children =
                {
                    new StackLayout()
                    {
                        // CenterAndExpand lets the inner stack take the overlay's spare height and
                        // centre lblOperating vertically within it.
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Children =
                        {
                            lblOperating
                        }
                    }
                }
            };

            // The overlay's visibility is its own flag, separate from lblOperating's. The overlay
            // can therefore darken the row even when OperatingPresentation is empty and no text
            // appears.
            stkNotOperating.SetBinding(VisualElement.IsVisibleProperty, Binding.Create<DataItem>(x => x.ShowMessageBlockIfNotOperating));

            // No row or column definitions, so the frame and stkNotOperating share row 0, column
            // 0. The overlay is drawn on top because it is added last.
            View = new Grid
            {
                Children =
                {
                    new CustomFrameSimple
                    {
                        // The 5-unit margin separates neighbouring rows. Zero padding lets the
                        // wide image and the status banner reach the frame's edges.
                        Margin = new Thickness(5, 5),
                        Padding = new Thickness(0),
                        Content = new StackLayout
                        {
                            Spacing = 0,
                            Children =
                            {
                                stkContent
                            }
                        }
                    }
                    , stkNotOperating
                }
            };
        }

        /// <summary>
        /// Runs on each tap. The view model is resolved from the App container at that moment, not
        /// stored in the cell. The cast throws if the BindingContext is not a DataItem; a null
        /// context is passed on as null.
        /// </summary>
        private void NavigateDataItemDetail()
        {
            DataItemListViewModel dataItemListViewModel = App.Resolve<DataItemListViewModel>();
            DataItem currentViewBindingItem = (DataItem) BindingContext;
            // The cell only supplies the tapped item; the view model's command carries out the
            // navigation itself.
            dataItemListViewModel.NavigateDataItemDetailCommand.Execute(currentViewBindingItem);
        }
    }
}
