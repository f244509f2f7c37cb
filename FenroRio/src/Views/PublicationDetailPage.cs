/*
 * Builds a detail screen for the view model's SelectedPublication, with every displayed value and
 * visibility supplied by bindings made in OnCreate. The page title follows the description title,
 * and a share toolbar item runs SharedCommand. A two-row grid holds a media cell (image plus an
 * overlaid web view for HtmlUri) above a text section. The text section shows the subtitle, then
 * the body either as a hyperlink label or as rendered HTML, depending on the
 * IsFeedType/NotIsFeedType flags. The grid is wrapped in a scroll view, which is then handed to
 * the content loader.
 */
using Naylah.Xamarin.Extensions;
using FenroRio.Controls;
using FenroRio.Controls.Extras;
using FenroRio.Converters;
using FenroRio.Helpers;
using FenroRio.ViewModels;
using System.Linq.Expressions;
using Xamarin.Forms;

namespace FenroRio.Views
{
    public class PublicationDetailPage : ContentPageDataBase<PublicationDetailViewModel>
    {

        public override void OnCreate()
        {
            // The binding path runs through SelectedPublication and its Description, so the title
            // follows the description title.
            SetBinding(TitleProperty, CreateBinding(vm => vm.SelectedPublication.Description.Title));
            // Assign applies the command binding to the new item inline before it is added. The
            // icon comes from a solid font glyph rather than an image file.
            ToolbarItems.Add(new ToolbarItem
            {
                Text = "Compartilhar",
                IconImageSource = new CustomFontImageSource(Helpers.Icon.FontAwesomeSolid.ShareAlt,type:IconHelper.FontAwesomeType.solid),
            }.Assign(v => v.SetBinding(MenuItem.CommandProperty, CreateBinding(x => x.SharedCommand))));
            // Star weights 0.5 and 1 give the media row one part for every two parts of the text
            // row when the grid's height is bounded.
            Content = new Grid
            {
                RowDefinitions = {
                    new RowDefinition{ Height = new GridLength(0.5,GridUnitType.Star)},
                    new RowDefinition{ Height = GridLength.Star}
                },
                Children =
                {
                    {
                        TopLayout(),0,0
                    },{
                        DescriptionLayout(),0,1
                    },

                }
            }.ToScrollView();
            // Content is read here, so this call must come after the assignment above; placed
            // earlier, it would receive the page's previous content.
            this.SetContentLoader(Content, FenroRioContentLoader.LoaderType.WhiteSimple);
        }


        /// <summary>
        /// The image and the web view share one cell; the web view is drawn over the image and is
        /// shown only when the publication is not of the Dornerex type.
        /// </summary>
        View TopLayout()
        {
            var webView = new WebView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            webView.SetBinding(WebView.SourceProperty, CreateBinding(o => o.SelectedPublication.HtmlUri));
            webView.SetBinding(IsVisibleProperty, CreateBinding(o => o.SelectedPublication.NotIsDornerexType));
            // Aspect.Fill stretches the wide image to the cell's size regardless of its
            // proportions.
            var image = new CustomImage(Aspect.Fill,false,false).Assign(v => v.SetBinding(CustomImage.SourceProperty, CreateBinding(o => o.SelectedPublication.MediaImageData.WideImageUriWithPlaceholder)));
            return new Grid
            {
                Children = {
                    image,
                    webView,
                }
            };
        }

        public View DescriptionLayout()
        {
            var lblDescription = new CustomLabel(new CustomLabelParameter()
            {
                HorizontalTextAlignment = TextAlignment.Center,
                FontType = FontHelper.FontType.SemiBold,
                FontSize = CustomLabelFontSize.Medium,
                
                
            });
            lblDescription.SetBinding(Label.TextProperty, CreateBinding(vm => vm.SelectedPublication.Description.SubTitle));
            // Visibility is derived from the same SubTitle value through
            // HasTextToVisibleConverter, so the label's presence tracks the subtitle text.
            lblDescription.SetBinding(IsVisibleProperty, CreateBinding(vm => vm.SelectedPublication.Description.SubTitle, converter: new HasTextToVisibleConverter()));


            var lblBody = new CustomLabelHiperlink(new CustomLabelParameter()
            {
                FontSize = CustomLabelFontSize.Medium,
                 
            })
            {
                Margin = new Thickness(0,10,0,0)
            };
            // The label shows Body only after it passes through LineBreakModeLabelConverter.
            lblBody.SetBinding(Label.TextProperty, CreateBinding(vm => vm.SelectedPublication.Description.Body, converter: new LineBreakModeLabelConverter()));
            // This label and the web view below render the same Body, one bound to NotIsFeedType
            // and the other to IsFeedType.
            lblBody.SetBinding(IsVisibleProperty, CreateBinding(vm => vm.SelectedPublication.NotIsFeedType));

            // Here Body is bound raw into an HtmlWebViewSource, with no converter, so it is
            // rendered as HTML markup.
            var webView = new WebView
            {
                Source = new HtmlWebViewSource()
                .Assign(v => v.SetBinding(HtmlWebViewSource.HtmlProperty, CreateBinding(o => o.SelectedPublication.Description.Body))),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            }
            .Assign(v => v.SetBinding(IsVisibleProperty, CreateBinding(vm => vm.SelectedPublication.IsFeedType)));
            // Padding is 15 horizontally and 5 vertically. The returned scroll view sits inside
            // the page-level scroll view built in OnCreate.
            return new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(15,5),
                Children =
                {
                    lblDescription,
                    lblBody,
                    webView,
                }
            }.ToScrollView();
        }


        public PublicationDetailPage() : base()
        {
        }
    }
}
