/*
 * Builds, in code, a list cell that lays a Publication's details over a full-size image, with a
 * shadow overlay and a dark message panel stacked in one Grid. Every label binds to a path on the
 * cell's BindingContext, which is cast to Publication. Visibility bindings switch between a
 * posting block (author and date, shown by IsPublication) and an item block (event date, rating,
 * price, guests, operation, address, shown by NotIsPublication). The dashboard view model is
 * resolved from the App container twice: at construction, to decide whether a distance label is
 * added, and on tap, to open the bound Publication.
 */
using System;
using System.Globalization;
using FenroRio.Converters;
using FenroRio.Core.Data.DataModels;
using FenroRio.Helpers;
using FenroRio.ViewModels.Dashboard;
using Xamarin.Forms;

namespace FenroRio.Controls.CustomCells
{
    public class PublicationBaseCell : ViewCell
    {
        #region Iniciando Algumas propriedades
        /// <summary>
        /// Public ContentView that the constructor creates with a margin of 10 and leaves empty; it
        /// is not one of the Grid children set as the cell's View.
        /// </summary>
        public ContentView dataItemContent;
        /// <summary>
        /// Calls App.Resolve on every read rather than holding a reference, so each access returns
        /// whatever the container provides at that moment.
        /// </summary>
        public DashboardExtendedViewModel VM
        {
            get { return App.Resolve<DashboardExtendedViewModel>(); }
        }

        /// <summary>
        /// Turns a whole Publication into a short type caption for typeDescriptionLabel.
        /// </summary>
        private class PublicationToTypeDescriptionConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                try
                {
                    // A value that is not a Publication throws on this cast, and a null value
                    // throws on the DataItem access below; the catch turns both cases into
                    // "Indefinido".
                    Publication item = (Publication)value;

                    // The item-type caption is used only when a DataItem exists and
                    // NotIsPublication is true. For example, a Publication whose DataItem is null
                    // falls through to "Postagem".
                    if (item.DataItem != null && item.NotIsPublication)
                    {
                        DataItemPreDefinedTypesToDescriptionConverter converter = new DataItemPreDefinedTypesToDescriptionConverter();
                        // The item's predefined type is passed to the other converter with a null
                        // parameter and a null culture, and that converter's result is returned as
                        // is.
                        return converter.Convert(item.DataItem.GetDataItemTypeByDataItem(), typeof(string), null, null);
                    }

                    return "Postagem";



                }
                catch (Exception)
                {
                    return "Indefinido";
                }

            }

            /// <summary>
            /// Returns the value unchanged; the binding on typeDescriptionLabel is OneWay, so this
            /// is not called back.
            /// </summary>
            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return value;
            }
        }

       

        #endregion


        public PublicationBaseCell()
        {
            #region Definindo Imagens
            // The image is the Grid's first child, so it is drawn beneath the shadow and the text
            // layers.
            var image = new CustomImageWithLoading(180, 180, false, Aspect.AspectFill);
            image.CustomCachedImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, Binding.Create<Publication>(x => x.MediaImageData.WideImageUriWithPlaceholder));

            //Definido sobreposição no fundo da imagem para visualização mais clara do overlay
            var shadow = new FFImageLoading.Forms.CachedImage()
            {
                Aspect = Aspect.AspectFill,
                Source = "shadowoverlay",

            };

            #endregion

            #region Definindo Labels

            var tittleOverlay = new CustomLabel(new CustomLabelParameter()
            {
                FontColor = CustomLabelColor.White,
                FontType = FontHelper.FontType.SemiBold,
                FontSize = CustomLabelFontSize.Medium,
                LineBreakMode = LineBreakMode.TailTruncation,
            });
            tittleOverlay.SetBinding(CustomLabel.TextProperty, Binding.Create<Publication>(x => x.Description.Title));

            var addressLabel = new CustomLabel(new CustomLabelParameter()
            {
                FontSize = CustomLabelFontSize.Micro,
                FontType = FontHelper.FontType.SemiBold,
                FontColorXamarin = Color.LightGray
            });

            addressLabel.SetBinding(CustomLabel.TextProperty, Binding.Create<Publication>(x => x.FirstAddressPresentation));
            // HasTextToVisibleConverter hides the label when the bound presentation text gives it
            // no content, so empty rows take no space in the stack.
            addressLabel.SetBinding(CustomLabel.IsVisibleProperty, Binding.Create<Publication>(x => x.FirstAddressPresentation, converter: new HasTextToVisibleConverter()));

            var guestLabel = new CustomLabel(new CustomLabelParameter()
            {
                FontSize = CustomLabelFontSize.Micro,
                FontType = FontHelper.FontType.SemiBold,
                FontColorXamarin = Color.LightGray
            });

            guestLabel.SetBinding(CustomLabel.TextProperty, Binding.Create<Publication>(x => x.DataItem.PropertyTenancy.Capacity.PersonCapacityPresentation));
            guestLabel.SetBinding(CustomLabel.IsVisibleProperty, Binding.Create<Publication>(x => x.DataItem.PropertyTenancy.Capacity.PersonCapacityPresentation, converter: new HasTextToVisibleConverter()));


            var priceLabel = new CustomLabel(new CustomLabelParameter()
            {
                FontColorXamarin = Color.White,
                FontType = FontHelper.FontType.Bold
            });
            // The text is formatted as currency with the "C" parameter, while the visibility
            // binding on the next line reads the raw FinalPrice value.
            priceLabel.SetBinding(CustomLabel.TextProperty, Binding.Create<Publication>(x => x.DataItem.Price.FinalPrice, converter: new ValueFormatAsCurrencyConverter(), converterParameter: "C"));
            priceLabel.SetBinding(CustomLabel.IsVisibleProperty, Binding.Create<Publication>(x => x.DataItem.Price.FinalPrice, converter: new HasTextToVisibleConverter()));


            var distanceLabel = new CustomLabel(new CustomLabelParameter()
            {
                FontSize = CustomLabelFontSize.Micro,
                FontType = FontHelper.FontType.SemiBold,
                FontColorXamarin = Color.LightGray
            });
            distanceLabel.SetBinding(CustomLabel.TextProperty, Binding.Create<Publication>(x => x.DistancePresentation));
            distanceLabel.SetBinding(CustomLabel.IsVisibleProperty, Binding.Create<Publication>(x => x.DistancePresentation, converter: new HasTextToVisibleConverter()));

            var typeDescriptionLabel = new CustomLabel(new CustomLabelParameter()
            {
                FontSize = CustomLabelFontSize.Micro,
                FontType = FontHelper.FontType.SemiBold,
                FontColorXamarin = Color.LightGray
            });

            // The "." path binds the whole Publication, so the converter runs when the
            // BindingContext changes, not when one of its properties changes.
            typeDescriptionLabel.SetBinding(CustomLabel.TextProperty, new Binding(".", BindingMode.OneWay, converter: new PublicationToTypeDescriptionConverter()));

            var saleLabel = new CustomLabel(new CustomLabelParameter()
            {
                FontColor = CustomLabelColor.White,
                FontType = FontHelper.FontType.SemiBold
            });

            saleLabel.SetBinding(CustomLabel.TextProperty, Binding.Create<Publication>(x => x.CreatedAt, BindingMode.OneWay, converter: new DateTimeToNotionPresentationConverter()));
            // The same IsPublication flag also drives the parent publicationInfoLayout, so this
            // label is hidden whenever its parent is.
            saleLabel.SetBinding(CustomLabel.IsVisibleProperty, Binding.Create<Publication>(x => x.IsPublication));

            var personLabel = new CustomLabel(new CustomLabelParameter()
            {
                FontType = FontHelper.FontType.SemiBold,
                FontColorXamarin = Color.LightGray,
                FontSize = CustomLabelFontSize.Small
            });


            personLabel.SetBinding(CustomLabel.TextProperty, Binding.Create<Publication>(x => x.CreatedByPresentation));
            personLabel.SetBinding(CustomLabel.IsVisibleProperty, Binding.Create<Publication>(x => x.CreatedByPresentation, converter: new HasTextToVisibleConverter()));

            var operationLabel = new CustomLabel(new CustomLabelParameter()
            {
                FontSize = CustomLabelFontSize.Micro,
                FontColorXamarin = Color.White,
            });
            operationLabel.SetBinding(CustomLabel.TextProperty, Binding.Create<Publication>(x => x.OperatingPresentation));
            operationLabel.SetBinding(CustomLabel.IsVisibleProperty, Binding.Create<Publication>(x => x.OperatingPresentation, converter: new HasTextToVisibleConverter()));




            var ratingLabel = new CustomLabel(new CustomLabelParameter()
            {
                FontColor = CustomLabelColor.White,
                FontType = FontHelper.FontType.Bold,
            });
            ratingLabel.SetBinding(CustomLabel.TextProperty, Binding.Create<Publication>(x => x.DataItem.Helper.Auxiliary.ActualRatting));

            var ratingIcon = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Children = {
                            new  CustomImageIcon
                            (
                                Icon.FontAwesomeSolid.Star,
                                IconColor.White
                            ),
                            ratingLabel
                        }
            };

            // IsVisibleProperty is inherited from VisualElement, so reaching it through
            // CustomLabel still applies it to this StackLayout, showing the star and value only
            // when HasRating is true.
            ratingIcon.SetBinding(CustomLabel.IsVisibleProperty, Binding.Create<Publication>(x => x.DataItem.Helper.Auxiliary.HasRating));


            #endregion

            #region Labels de Evento
            // "ABR" here and "25" below are initial texts that the bindings replace once a
            // Publication is bound.
            var eventAbbreviation = new CustomLabel(new CustomLabelParameter()
            {
                FontType = FontHelper.FontType.Bold,
                FontColor = CustomLabelColor.OnAccentColor,
                FontSize = CustomLabelFontSize.Micro,
                Text = "ABR"
            });
            eventAbbreviation.SetBinding(CustomLabel.TextProperty, Binding.Create<Publication>(x => x.DataItem.Event.AbbreviateMonth));

            var eventDay = new CustomLabel(new CustomLabelParameter()
            {
                FontColor = CustomLabelColor.OnAccentColor,
                FontType = FontHelper.FontType.Bold,
                FontSize = CustomLabelFontSize.Micro,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "25"
            });
            eventDay.SetBinding(CustomLabel.TextProperty, Binding.Create<Publication>(x => x.DataItem.Event.DayNumber));

            var containerEventDate = new StackLayout()
            {
                Padding = new Thickness(10)
            };
            // The accent color is read once, when the cell is built.
            containerEventDate.BackgroundColor = App.Current.StyleKit.AccentColor;
            containerEventDate.Children.Add(eventAbbreviation);
            containerEventDate.Children.Add(eventDay);

            // The date badge shows only for data items that are events.
            containerEventDate.SetBinding(CustomLabel.IsVisibleProperty, Binding.Create<Publication>(x => x.DataItem.IsEvent));

            #endregion

            #region Labels de Publição
            var publicationInfoLayout = new StackLayout();

            publicationInfoLayout.Children.Add(personLabel);
            publicationInfoLayout.Children.Add(saleLabel);
            // Shown only for postings; publicationLayout below uses NotIsPublication, so each
            // block is tied to one of the two flags.
            publicationInfoLayout.SetBinding(StackLayout.IsVisibleProperty, Binding.Create<Publication>(x => x.IsPublication));

            #endregion

            
            #region Informações de qualquer publicação, evento, oferta
            var publicationLayout = new StackLayout();

            publicationLayout.Children.Add(containerEventDate);
            publicationLayout.Children.Add(ratingIcon);
            publicationLayout.Children.Add(priceLabel);
            publicationLayout.Children.Add(guestLabel);
            publicationLayout.Children.Add(operationLabel);
            publicationLayout.Children.Add(addressLabel);
            publicationLayout.SetBinding(StackLayout.IsVisibleProperty, Binding.Create<Publication>(x => x.NotIsPublication));
            #endregion

            var container_infosLayout = new StackLayout();
            // Left margin 5 and bottom margin 13. Together with End alignment, this pins the
            // details block to the bottom of the image.
            container_infosLayout.Margin = new Thickness(5, 0, 0, 13);
            container_infosLayout.Spacing = 0;
            container_infosLayout.VerticalOptions = LayoutOptions.End;
            container_infosLayout.Children.Add(typeDescriptionLabel);
            container_infosLayout.Children.Add(tittleOverlay);
            container_infosLayout.Children.Add(publicationInfoLayout);

            // The distance label is added only when the current application's customization
            // enables geolocation. The check runs once per cell, so later changes to that setting
            // do not affect cells already built.
            if (VM?.CurrentApplication?.Customization != null && VM.CurrentApplication.Customization.UseGeolocation)
            {
                publicationLayout.Children.Add(distanceLabel);
            }

            container_infosLayout.Children.Add(publicationLayout);

            var messageLayout = new CustomLabel(new CustomLabelParameter()
            {
                FontSize = CustomLabelFontSize.Medium,
                FontType = FontHelper.FontType.SemiBoldItalic,
                FontColorXamarin = Color.White
            })
            {
                // Centers the message within the dark panel in both directions.
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            // Shows the same OperatingPresentation text as operationLabel, but larger and over the
            // whole cell.
            messageLayout.SetBinding(CustomLabel.TextProperty, Binding.Create<Publication>(x => x.OperatingPresentation));
            messageLayout.SetBinding(CustomLabel.IsVisibleProperty, Binding.Create<Publication>(x => x.OperatingPresentation, converter: new HasTextToVisibleConverter()));

            dataItemContent = new ContentView()
            {
                Margin = 10
            };

            
            // Black at 0.8 opacity, so the image shows through faintly behind the message.
            var messageContainer = new StackLayout()
            {
                BackgroundColor = Color.FromRgba(0, 0, 0, 0.8),
                Children = {
                    messageLayout
                }
            };

            // Whether the panel appears depends only on ShowMessageBlockIfNotOperating, even when
            // the message text is present.
            messageContainer.SetBinding(StackLayout.IsVisibleProperty, Binding.Create<Publication>(x => x.ShowMessageBlockIfNotOperating));

            // With no row or column definitions, all four children share one cell and are layered
            // in order, so messageContainer covers the image, shadow and details when it is
            // visible.
            var container = new Grid()
            {
                Children = {
                    image,
                    shadow,
                    container_infosLayout,
                    messageContainer

                }
            };



            container.Behaviors.Add(new TapViewBehavior()
            {
                Command = new Command(async () =>
                {
                    // The view model is resolved again at tap time, using the same container call
                    // as the VM property.
                    var viewModel = App.Resolve<DashboardExtendedViewModel>();
                    // BindingContext is read at tap time, so the command receives whichever
                    // Publication is bound when the cell is reused.
                    var publication = (Publication)this.BindingContext;

                    // The command is executed directly, without checking CanExecute.
                    viewModel.OpenPublicationCommand.Execute(publication);
                })
            });

            // The Grid becomes the cell's only visual content.
            View = container;


            // A full garbage collection is requested each time a cell is constructed.
            GC.Collect();
        }
    }
}
