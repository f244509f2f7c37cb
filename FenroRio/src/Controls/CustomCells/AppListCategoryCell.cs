/*
 * Builds a tappable card cell for an Application item, with its square logo and name side by side
 * on top and the company description below. Tapping the card passes the bound Application to
 * SelectAppCommand on a SelectAppListViewModel obtained from App.Resolve, so the view model
 * handles selection, not the cell.
 */
using Naylah.Xamarin.Views.ListViewCellCustom;
using Xamarin.Forms;
using FFImageLoading.Forms;
using Naylah.Xamarin.Converters;
using FenroRio.Helpers;
using FenroRio.Core.Data.DataModels;
using FenroRio.ViewModels;
using FenroRio.Views;
using FenroRio.Converters;
using System.IO;
using Naylah.Xamarin.Extensions;
using Naylah.Xamarin.Views.Xaml;
using Application = FenroRio.Core.Data.DataModels.Application;

namespace FenroRio.Controls.CustomCells
{
    public class AppListCategoryCell : ViewCell
    {
        public AppListCategoryCell()
        {

            var image = new CustomImage(aspect: Aspect.AspectFit) { HeightRequest = 35.0 };
            image.SetBinding(CachedImage.SourceProperty, Binding.Create<Application>(x => x.Logo.SquareImageUri));

            // Visibility follows the same logo URI through HasTextToVisibleConverter, so whether
            // the image shows depends on the URI text, not on image loading.
            image.SetBinding(VisualElement.IsVisibleProperty, Binding.Create<Application>(q => q.Logo.SquareImageUri, converter: new HasTextToVisibleConverter()));

            var lbLine2 = new CustomLabel(new CustomLabelParameter
            {
                FontType = FontHelper.FontType.SemiBold,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlign = TextAlignment.Center
            }) { MaxLines = 1 };
            lbLine2.SetBinding(CustomLabel.TextProperty, new Binding(nameof(Application.Name)));


            var gridTop = new Grid()
            {
                ColumnSpacing = 5.0,
                RowSpacing = 0.0
            };

            // Star weights 0.1 and 1 split the width left after the 5-unit spacing. The logo
            // column gets 0.1/1.1, about 9%, and the name gets the rest.
            gridTop.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.1, GridUnitType.Star) });
            gridTop.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            gridTop.Children.Add(image, 0, 0);
            gridTop.Children.Add(lbLine2, 1, 0);

            var lbLine4 = new CustomLabel(new CustomLabelParameter
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlign = TextAlignment.Center,
                FontType = FontHelper.FontType.Light
            }) { MaxLines = 5 };
            // The description passes through LineBreakModeLabelConverter and can wrap to five
            // lines before it is tail-truncated.
            lbLine4.SetBinding(CustomLabel.TextProperty, Binding.Create<Application>(x => x.CompanyInformation.Description, converter: new LineBreakModeLabelConverter()));

            var stackRoot = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    gridTop, lbLine4
                }
            };

            var viewRoot = new CustomFrameSimple
            {
                Margin = new Thickness(5, 5, 5, 5),
                Padding = new Thickness(15, 15, 5, 15),
                CornerRadius = 10.0f,
                Content = stackRoot,
                HasShadow = false
            };
            viewRoot.Behaviors.Add(new TapViewBehavior
            {
                Command = new Command(() => {

                    var vm = App.Resolve<SelectAppListViewModel>();
                    // BindingContext is read at tap time, so a recycled cell sends the item it
                    // currently shows. A context that is not an Application makes this cast throw.
                    var app = (Application)BindingContext;
                    vm.SelectAppCommand.Execute(app);
                })
            });

            View = viewRoot;
        }
    }
}
