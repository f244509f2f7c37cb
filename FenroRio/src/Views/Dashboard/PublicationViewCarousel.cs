/*
 * Builds a rounded card cell for a Publication, with a wide image beside a column of detail lines,
 * small badges laid over its top edge, and a dark message overlay. The constructor that takes a
 * PublicationViewCarouselParameter reads its Show* flags once to decide which detail rows exist at
 * all. Everything shown afterwards comes from bindings typed against
 * Core.Data.DataModels.Publication, so the cell fills in only after a Publication becomes its
 * BindingContext. Most optional rows also tie their own visibility to their bound text through
 * HasTextToVisibleConverter. The parameterless constructor never assigns View.
 */
using FFImageLoading.Forms;
using FenroRio.Controls;
using FenroRio.Converters;
using FenroRio.Core.Data.DataView;
using FenroRio.Extensions;
using FenroRio.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenroRio.Views.Dashboard
{
    public class PublicationViewCarousel : ViewCell
    {
        /// <summary>
        /// Leaves View unassigned, so a cell made this way has no content of its own.
        /// </summary>
        public PublicationViewCarousel()
        {
        }
    
        /// <summary>
        /// Layers from back to front are the image and details row, then the parent image and
        /// discount badge, then the optional event-date badge, then the message overlay. Each layer
        /// sits in a single-cell Grid, where later children draw on top.
        /// </summary>
        public PublicationViewCarousel(PublicationViewCarouselParameter parameter)
        {
            var imgLogo = new CustomImageWithLoading(120, 50,false, Aspect.Fill);
            
            // Binding.Create turns the typed lambda into the path
            // MediaImageData.WideImageUriWithPlaceholder. It resolves against the cell's
            // BindingContext, not against this image.
            imgLogo.CustomCachedImage.SetBinding(CachedImage.SourceProperty, Binding.Create((Core.Data.DataModels.Publication x) => x.MediaImageData.WideImageUriWithPlaceholder));

            // The title is cut at the tail when it is too long, so it stays on one line in the
            // narrow detail column.
            var titleLabel = new CustomLabel(new CustomLabelParameter
            {
                FontType = FontHelper.FontType.Bold,
                FontColor = CustomLabelColor.Primary,
                FontSize = CustomLabelFontSize.Micro,
                LineBreakMode = LineBreakMode.TailTruncation
            });

            titleLabel.SetBinding(Label.TextProperty,Binding.Create((Core.Data.DataModels.Publication x) => x.Description.Title));

            // One parameter object is handed to every caption-style label below. A change here
            // affects all of them except the title and rating labels, which are given their own
            // parameters.
            var captionLabelParameter = new CustomLabelParameter
            {
                FontColor = CustomLabelColor.Secondary,
                FontSize = CustomLabelFontSize.Micro,
                FontType = FontHelper.FontType.SemiBold
            };

            // Assigning the same instance to detailStackLayout means both names point to one
            // layout. The order of the Add calls below fixes the vertical order: title,
            // distance/delivery row, address, price, capacity, rating, creation date, delivery
            // info.
            var ss = new StackLayout {Margin = new Thickness(5)};
            ss.Children.Add(titleLabel);
            var detailStackLayout = ss;

            if (parameter.ShowDistance)
            {
                var distanceLabel = new CustomLabel(captionLabelParameter);
                distanceLabel.SetBinding(Label.TextProperty,
                    Binding.Create((Core.Data.DataModels.Publication x) => x.DistancePresentation));
                var distanceLabelWithIcon = distanceLabel.WithLeftIconContent(
                    new CustomImageIcon(new CustomFontImageSource(Helpers.Icon.FontAwesomeSolid.MapMarkerAlt, IconColor.Accent, NamedSize.Micro, IconHelper.FontAwesomeType.solid)
                    )
                );
                // Visibility is bound on the wrapper returned by WithLeftIconContent, not on the
                // label. That way the map-marker icon is hidden along with the text.
                distanceLabelWithIcon.SetBinding(VisualElement.IsVisibleProperty,
                    Binding.Create((Core.Data.DataModels.Publication x) => x.DistancePresentation,
                        BindingMode.Default, new HasTextToVisibleConverter()));

                var deliveryLabel = new CustomLabel(captionLabelParameter);
                deliveryLabel.SetBinding(Label.TextProperty, Binding.Create((Core.Data.DataModels.Publication x) => x.DeliveryInfo));
                deliveryLabel.SetBinding(VisualElement.IsVisibleProperty,
                    Binding.Create((Core.Data.DataModels.Publication x) => x.DeliveryInfo,
                        BindingMode.Default, new HasTextToVisibleConverter()));

                // Distance and delivery share one horizontal row, and each hides independently
                // through its own visibility binding.
                detailStackLayout.Children.Add(new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children =
                    {
                        distanceLabelWithIcon,
                        deliveryLabel
                    }
                });
            }


            if (parameter.ShowAddress)
            {
                var addressLabel = new CustomLabel(captionLabelParameter);
                addressLabel.SetBinding(Label.TextProperty,
                    Binding.Create((Core.Data.DataModels.Publication x) => x.DataItem.FirstAddressPresentation));
                // Unlike its neighbours, this visibility binding reads FirstAddressPresentation
                // directly, with no HasTextToVisibleConverter.
                addressLabel.SetBinding(VisualElement.IsVisibleProperty,
                    Binding.Create((Core.Data.DataModels.Publication x) => x.DataItem.FirstAddressPresentation));
                detailStackLayout.Children.Add(addressLabel);
            }



            if (parameter.ShowPrice)
            {
                var priceLabel = new CustomLabel(captionLabelParameter);
                priceLabel.SetBinding(Label.TextProperty,
                    Binding.Create((Core.Data.DataModels.Publication x) => x.DataItem.PricePresentation));
                var priceLabelWithIcon = priceLabel.WithLeftIconContent(new CustomImageIcon(new CustomFontImageSource(Helpers.Icon.FontAwesomeSolid.MoneyBillWave, IconColor.Accent, NamedSize.Micro, IconHelper.FontAwesomeType.solid)
                ));
                priceLabelWithIcon.SetBinding(VisualElement.IsVisibleProperty, Binding.Create((Core.Data.DataModels.Publication x) => x.DataItem.PricePresentation, BindingMode.Default, new HasTextToVisibleConverter()));
                detailStackLayout.Children.Add(priceLabelWithIcon);
            }


            if (parameter.ShowPersonCapacity)
            {
                var personCapacityLabel = new CustomLabel(captionLabelParameter);
                personCapacityLabel.SetBinding(Label.TextProperty,
                    Binding.Create((Core.Data.DataModels.Publication x) => x.DataItem.Property.Capacity.PersonCapacityPresentation));
                personCapacityLabel.SetBinding(VisualElement.IsVisibleProperty,
                    Binding.Create((Core.Data.DataModels.Publication x) => x.DataItem.Property.Capacity.PersonCapacityPresentation,
                        BindingMode.Default, new HasTextToVisibleConverter()));
                detailStackLayout.Children.Add(personCapacityLabel);
            }

            if (parameter.ShowRating)
            {
                // The rating label uses its own parameter, accent and bold with no FontSize set,
                // instead of the shared caption style.
                var ratingLabel = new CustomLabel(new CustomLabelParameter
                {
                    FontColor = CustomLabelColor.Accent,
                    FontType = FontHelper.FontType.Bold
                });
                ratingLabel.SetBinding(Label.TextProperty,
                    Binding.Create((Core.Data.DataModels.Publication x) => x.DataItem.Helper.Auxiliary.RatingCountSimplePresentation));

                StackLayout ratingStackLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = { new CustomImageIcon(Helpers.Icon.FontAwesomeSolid.Star, IconColor.Accent, NamedSize.Default), ratingLabel }
                };
                // The whole star-and-count row follows the HasRating flag rather than the text of
                // the count. The star icon is therefore hidden or shown together with the number.
                ratingStackLayout.SetBinding(VisualElement.IsVisibleProperty,
                    Binding.Create((Core.Data.DataModels.Publication x) => x.DataItem.Helper.Auxiliary.HasRating));

                detailStackLayout.Children.Add(ratingStackLayout);
            }

            if (parameter.ShowCreateAt)
            {
                var createAtLabel = new CustomLabel(captionLabelParameter);
                // OneWay with DateTimeToNotionPresentationConverter turns the CreatedAt value into
                // display text. This row has no visibility binding, so it is always shown when
                // ShowCreateAt is set.
                createAtLabel.SetBinding(Label.TextProperty,
                    Binding.Create((Core.Data.DataModels.Publication x) => x.CreatedAt, BindingMode.OneWay, new DateTimeToNotionPresentationConverter()));
                var createAtLabelWithIcon = createAtLabel.WithLeftIconContent(
                    new CustomImageIcon(new CustomFontImageSource(Helpers.Icon.FontAwesomeSolid.CalendarAlt, IconColor.Accent, NamedSize.Micro, IconHelper.FontAwesomeType.solid)
                    ));
                detailStackLayout.Children.Add(createAtLabelWithIcon);
            }


            if (parameter.ShowDeliveryPrice)
            {
                var deliveryPriceLabelWithIcon = new CustomLabel(captionLabelParameter);
                // This label binds the same DeliveryInfo text as deliveryLabel in the distance
                // row. With both ShowDistance and ShowDeliveryPrice set, that text appears twice.
                deliveryPriceLabelWithIcon.SetBinding(Label.TextProperty,
                    Binding.Create((Core.Data.DataModels.Publication x) =>
                        x.DeliveryInfo));
                deliveryPriceLabelWithIcon.SetBinding(VisualElement.IsVisibleProperty, Binding.Create((Core.Data.DataModels.Publication x) => x.DeliveryInfo, BindingMode.Default, new HasTextToVisibleConverter()));
                detailStackLayout.Children.Add(deliveryPriceLabelWithIcon);
            }
            // A row-direction FlexLayout puts the image on the left and the detail column to its
            // right.
            var layoutFooterSmall = new FlexLayout
            {
                Direction = FlexDirection.Row,
                Children = { imgLogo, detailStackLayout
                }


            };


            // The Text given here is replaced by the DiscountInfoPresentation binding set next
            // once a Publication is bound.
            var lDiscount = new CustomLabel(new CustomLabelParameter
            {
                Text = "20%\nOFF",
                FontSize = CustomLabelFontSize.Micro,
                FontColor = CustomLabelColor.OnAccentColor,
                FontType = FontHelper.FontType.Bold
            });

            lDiscount.SetBinding(Label.TextProperty,
                Binding.Create((Core.Data.DataModels.Publication x) =>
                    x.DataItem.Price.DiscountInfoPresentation));

            // End/Start options pin the badge to the top-right of its grid column. The background
            // colour is read from StyleKit once, at construction, rather than bound, so later
            // changes to AccentColor do not reach an existing cell.
            var discountFrame = new Frame
            {
                Margin = new Thickness(5),
                CornerRadius = 5,
                Padding = new Thickness(5),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = App.Current.StyleKit.AccentColor,
                Content = lDiscount

            };
            // The whole frame, not just the label, is hidden through the converter, so no empty
            // accent box is left behind.
            discountFrame.SetBinding(VisualElement.IsVisibleProperty, Binding.Create((Core.Data.DataModels.Publication x) => x.DataItem.Price.DiscountInfoPresentation, BindingMode.Default, new HasTextToVisibleConverter()));
            
            // A fixed 40x40 square anchored top-left, filled from the parent item's wide image.
            var parentImage = new CustomImage(Aspect.AspectFill, true, true)
            {
                Margin = new Thickness(5),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 40,
                HeightRequest = 40
            };

            parentImage.SetBinding(CachedImage.SourceProperty, Binding.Create((Core.Data.DataModels.Publication x) => x.DataItem.Parent.MediaImageData.WideImageUri));

            // Two equal star columns split the width in half. The parent image sits at the left of
            // column 0, and the discount badge is pushed to the right edge of column 1 by its End
            // option.
            var discountAndFavoriteFrame = new Grid();
            discountAndFavoriteFrame.ColumnDefinitions.Add(new ColumnDefinition {Width = GridLength.Star});
            discountAndFavoriteFrame.ColumnDefinitions.Add(new ColumnDefinition {Width = GridLength.Star});

            discountAndFavoriteFrame.Children.Add(parentImage,  0,  0);
            discountAndFavoriteFrame.Children.Add(discountFrame, 1, 0);


            // With no row or column definitions, both children occupy the same single cell. The
            // badge grid is added second, so it is drawn over the image and details.
            var grid = new Grid
            {
                Children =
                {
                    layoutFooterSmall,
                    discountAndFavoriteFrame
                    
                }
            };

            if (parameter.ShowEventDate)
            {
                // As with the discount label, these Text values show only until the Event bindings
                // replace them.
                var eventDayNumberLabel = new CustomLabel(new CustomLabelParameter
                {
                    Text = "25",
                    FontSize = CustomLabelFontSize.Micro,
                    FontColor = CustomLabelColor.OnAccentColor,
                    FontType = FontHelper.FontType.Bold,
                    HorizontalTextAlignment = TextAlignment.Center
                });
                eventDayNumberLabel.SetBinding(Label.TextProperty,Binding.Create((Core.Data.DataModels.Publication x) => x.DataItem.Event.DayNumber));
                var eventMonthTipoLabel = new CustomLabel(new CustomLabelParameter
                {
                    Text = "ABR",
                    FontSize = CustomLabelFontSize.Micro,
                    FontColor = CustomLabelColor.OnAccentColor,
                    FontType = FontHelper.FontType.Bold
                });
                eventMonthTipoLabel.SetBinding(Label.TextProperty, Binding.Create((Core.Data.DataModels.Publication x) => x.DataItem.Event.AbbreviateMonth));


                // Anchored top-left like parentImage, with the same margin, so when visible it
                // occupies the same corner and draws over the parent image.
                var eventDateFrame = new Frame
                {
                    Margin = new Thickness(5),
                    CornerRadius = 5,
                    Padding = new Thickness(5),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start,
                    BackgroundColor = App.Current.StyleKit.AccentColor,
                    Content = new StackLayout
                    {
                        Spacing = 0,
                        Children =
                            {
                                eventDayNumberLabel,
                                eventMonthTipoLabel
                            }
                    }


                };
                // The badge is created whenever ShowEventDate is set, but it appears only for
                // items whose DataItem.IsEvent is true.
                eventDateFrame.SetBinding(VisualElement.IsVisibleProperty,
                    Binding.Create((Core.Data.DataModels.Publication x) => x.DataItem.IsEvent)
                );
                // Added last to grid, so it sits above both the content row and the badge grid.
                grid.Children.Add(eventDateFrame);
            }

            var messageOperating = new CustomLabel(new CustomLabelParameter
            {
                FontSize = CustomLabelFontSize.Micro,
                FontType = FontHelper.FontType.BoldItalic,
                FontColorXamarin = Color.White
                
            })
            {
                HorizontalOptions = LayoutOptions.Center
            };

            // The text and the visibility of each message label come from the same property. A
            // label with no text takes no space in the centred stack.
            messageOperating.SetBinding(Label.TextProperty,Binding.Create((Core.Data.DataModels.Publication x) => x.OperatingNowPresentation));
            messageOperating.SetBinding(VisualElement.IsVisibleProperty, Binding.Create((Core.Data.DataModels.Publication x) => x.OperatingNowPresentation, BindingMode.Default, new HasTextToVisibleConverter()));

            var messageOperatingTime = new CustomLabel(new CustomLabelParameter
            {
                FontSize = CustomLabelFontSize.Micro,
                FontType = FontHelper.FontType.SemiBoldItalic,
                FontColorXamarin = Color.White
            })
            {
                HorizontalOptions = LayoutOptions.Center
            };

            messageOperatingTime.SetBinding(Label.TextProperty, Binding.Create((Core.Data.DataModels.Publication x) => x.OperatingTimePresentation));
            messageOperatingTime.SetBinding(VisualElement.IsVisibleProperty, Binding.Create((Core.Data.DataModels.Publication x) => x.OperatingTimePresentation, BindingMode.Default, new HasTextToVisibleConverter()));


            // The black background at 0.8 alpha dims whatever lies beneath. The inner stack uses
            // CenterAndExpand so the two messages are centred vertically over the card.
            StackLayout notOperatingMessageStackLayout = new StackLayout
            {
                BackgroundColor = Color.FromRgba(0, 0, 0, 0.8),
                Children =
                {
                    new StackLayout
                    {
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Children =
                        {
                            messageOperating,
                            messageOperatingTime
                        }
                    }
                }
            };

            // The overlay is shown only when ShowMessageBlockIfNotOperating is true, independent
            // of whether either message label has text.
            notOperatingMessageStackLayout.SetBinding(VisualElement.IsVisibleProperty, Binding.Create((Core.Data.DataModels.Publication x) => x.ShowMessageBlockIfNotOperating));

            // Putting the overlay second in one more single-cell Grid makes it cover the whole
            // card, including every badge added to grid.
            Grid baseGrid = new Grid
            {
                Children = { grid, notOperatingMessageStackLayout }
            };

            // Padding 0 lets the overlay and image reach the frame's rounded edges.
            CustomFrameSimple frameStackLayout = new CustomFrameSimple
            {
                Margin = new Thickness(5),
                CornerRadius = 10,
                Padding = 0,
                Content = baseGrid
            };
            // Assigning View is what makes the built tree the cell's content. Without it, the cell
            // would render nothing, as with the parameterless constructor.
            View = frameStackLayout;
        }
        
    }
}
