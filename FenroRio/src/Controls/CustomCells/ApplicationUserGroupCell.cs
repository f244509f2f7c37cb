/*
 * Builds a list cell that shows an ApplicationUserGroup's name as large text inside a rounded
 * frame filled with the app's accent colour.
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

namespace FenroRio.Controls.CustomCells
{
    public class ApplicationUserGroupCell : ViewCell
    {
        public ApplicationUserGroupCell()
        {
            var lbName = new Label()
            {
                FontSize = FontHelper.GetSize(NamedSize.Large),
                TextColor = App.Current.StyleKit.TextColorOfAccentColor
            };
            lbName.SetBinding(Label.TextProperty, Binding.Create<ApplicationUserGroup>(x => x.Name));

            var glGroup = new Grid() { Padding = 10 };
            glGroup.Children.Add(lbName);

            var viewGroup = new CustomFrameSimple()
            {
                CornerRadius = 15.0f,
                BackgroundColor = App.Current.StyleKit.AccentColor,
                Content = glGroup,
                Margin = 2
            };

            View = viewGroup;
        }
    }
}
