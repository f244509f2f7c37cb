/*
 * Renders a DataItem as a framed list row, with the title, an optional body and an optional price
 * on the left and a 60×60 circular image on the right. The body and price labels hide themselves
 * when their bound text is empty, through HasTextToVisibleConverter. A semi-transparent overlay
 * reading "Indisponível" covers the row whenever the item's IsDisabled is true. Tapping the frame
 * resolves the shared DataItemListViewModel, replaces its CurrentParameter, and runs its
 * NavigateDataItemDetailCommand with the cell's DataItem. All views are created in the
 * constructor, and bindings supply the data once the list assigns a BindingContext.
 */
using FenroRio.Core.Data.DataModels;
using FenroRio.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenroRio.Helpers;
using FFImageLoading.Forms;
using FenroRio.ViewModels;

namespace FenroRio.Controls.CustomCells
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public class DataItemSimpleCell : ViewCell
	{
		public DataItemSimpleCell ()
		{
            // The star column takes all width left after the auto column, which is sized by the
            // 60×60 image, so the text shrinks first on narrow screens.
            var rootLayout = new Grid()
            {
                ColumnSpacing = 10,
            };

            rootLayout.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = GridLength.Star
            });

            rootLayout.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = GridLength.Auto
            });

            // The image binds to WideImageUriWithPlaceholder through the inner CustomCachedImage
            // rather than the wrapper itself.
            var image = new CustomImageWithLoading(
                widthRequest: 60,
                heightRequest: 60,
                isCircleTransformation: true
                );
            image.CustomCachedImage.SetBinding(
                CachedImage.SourceProperty,
                Binding.Create<DataItem>(o =>
                o.MediaImageData.WideImageUriWithPlaceholder)
                );

            // One line with tail truncation keeps long titles from pushing the row taller.
            var titleLabel = new CustomLabel(new CustomLabelParameter()
            {
                FontType = FontHelper.FontType.SemiBold,
                LineBreakMode = LineBreakMode.TailTruncation,

            })
            {
                MaxLines = 1,
            };
            titleLabel.SetBinding(
                Label.TextProperty,
                Binding.Create<DataItem>(o =>
                o.Description.Title));

            var bodyLabel = new CustomLabel(new CustomLabelParameter()
            {
                FontColor = CustomLabelColor.Secondary
            })
            {
                MaxLines = 3
            };
            bodyLabel.SetBinding(
                Label.TextProperty,
                Binding.Create<DataItem>(o =>
                o.Description.Body));
            // The body keeps its slot only when Description.Body has text, so items without a body
            // show the title and price closer together.
            bodyLabel.SetBinding(
                Label.IsVisibleProperty,
                Binding.Create<DataItem>(o =>
                o.Description.Body,
                converter: new HasTextToVisibleConverter()));

            var priceLabel = new CustomLabel(new CustomLabelParameter()
            {
                FontType = FontHelper.FontType.Bold,
                FontSize = CustomLabelFontSize.Small,
                FontColorXamarin = Xamarin.Forms.Color.DarkGreen
            })
            {
                MaxLines = 1
            };
            priceLabel.SetBinding(
                Label.TextProperty, 
                Binding.Create<DataItem>(
                    o => o.PricePresentation));
            // Like the body, the price label collapses when PricePresentation is empty, leaving
            // just the title.
            priceLabel.SetBinding(
                Label.IsVisibleProperty,
                Binding.Create<DataItem>(o =>
                o.PricePresentation,
                converter: new HasTextToVisibleConverter()));

            var detailStackContainer = new StackLayout()
            {
                VerticalOptions = LayoutOptions.Center,
            };

            detailStackContainer.Children.Add(titleLabel);
            detailStackContainer.Children.Add(bodyLabel);
            detailStackContainer.Children.Add(priceLabel);

            rootLayout.Children.Add(detailStackContainer, 0, 0);
            rootLayout.Children.Add(image, 1, 0);

            // The black fill at alpha 0.6 dims the row beneath, and the CenterAndExpand label
            // centres the text vertically over it.
            var overlayDisabled = new StackLayout()
            {
                BackgroundColor = Color.FromRgba(0,0,0,0.6),
                Children =
                {
                    new CustomLabel(new CustomLabelParameter()
                    {
                        Text = "Indisponível",
                        FontColor = CustomLabelColor.White,
                        HorizontalTextAlignment = TextAlignment.Center,
                        FontType = FontHelper.FontType.SemiBold
                    })
                    {
                        VerticalOptions = LayoutOptions.CenterAndExpand
                    }
                },
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            // The overlay appears only for items whose IsDisabled is true, and otherwise it takes
            // no part in layout or drawing.
            overlayDisabled.SetBinding(
                Label.IsVisibleProperty,
                Binding.Create<DataItem>(
                    x => x.IsDisabled));

            // Both children go into the grid's single default cell, so the overlay added second is
            // drawn on top of the content row and matches its size.
            var grid = new Grid();
            grid.Children.Add(rootLayout);
            grid.Children.Add(overlayDisabled);

            var containerFrameLayout = new CustomFrameSimple()
            {
                Padding = 5,
                Content = grid
            };

            var gesture = new TapViewBehavior
            {
                Command = new Command(() => 
                {
                    // The view model is resolved from App on every tap, not held by the cell.
                    var viewModel = App.Resolve<DataItemListViewModel>();
                    // CurrentParameter is reset to a fresh DataItemListParameter before navigation
                    // is started.
                    viewModel.CurrentParameter = new DataItemListParameter();

                    // The cast takes whatever the list bound to this row; a BindingContext of
                    // another type would throw here.
                    var item = (DataItem)BindingContext;

                    // The tapped item itself is passed as the command parameter, so the detail
                    // navigation receives the exact DataItem shown in this row.
                    viewModel.NavigateDataItemDetailCommand.Execute(item);
                })
            };

            containerFrameLayout.Behaviors.Add(gesture);

            this.View = containerFrameLayout;
        }

    }
}
