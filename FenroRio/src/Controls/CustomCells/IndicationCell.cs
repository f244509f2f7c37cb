/*
 * Renders one Indication as a framed one-row grid: the identity text, a channel icon and an
 * acceptance icon. Each icon column holds two stacked icons whose visibility is bound to separate
 * boolean properties, so what shows depends entirely on IsPhoneIdentity, IsEmailIdentity, Accept
 * and NotAccept. No code here hides one icon when its neighbour is visible.
 */
using FenroRio.Core.Data.DataModels;
using FenroRio.Helpers;
using static FenroRio.Helpers.Icon;
using FenroRio.ViewModels;
using Xamarin.Forms;

namespace FenroRio.Controls.CustomCells
{
    public class IndicationCell : ViewCell
    {
        public IndicationCell()
        {
            var lblIdentity = new CustomLabel(new CustomLabelParameter
            {
                FontColor = CustomLabelColor.Secondary
            });

            lblIdentity.SetBinding(CustomLabel.TextProperty, Binding.Create<Indication>(o => o.Identity));

            // IsBrand is set because the Whatsapp glyph comes from FontAwesomeBrands rather than
            // the solid set the envelope and other icons use.
            var icoPhoneIdentity = new CustomImageIcon(FontAwesomeBrands.Whatsapp, 
                        new CustomLabelIconParameter
                        {
                            IsBrand = true, 
                            Color = IconColor.Accent,
                            Size = NamedSize.Large
                        });


            icoPhoneIdentity.SetBinding(CustomImageIcon.IsVisibleProperty, Binding.Create<Indication>(o => o.IsPhoneIdentity));

            var icoEmailIdentity = new CustomImageIcon(FontAwesomeSolid.Envelope, IconColor.Accent, NamedSize.Large);

            icoEmailIdentity.SetBinding(CustomImageIcon.IsVisibleProperty, Binding.Create<Indication>(o => o.IsEmailIdentity));

            // Acceptance icons use fixed Xamarin colours (green and orange) instead of an
            // IconColor theme value, at Micro size.
            var icoAccepted = new CustomImageIcon(FontAwesomeSolid.CheckDouble, 
                new CustomLabelIconParameter
                {
                    XamarinColor = Color.Green,
                    Size = NamedSize.Micro,
                });

            icoAccepted.SetBinding(CustomImageIcon.IsVisibleProperty, Binding.Create<Indication>(o => o.Accept));


            var icoNotAccepted = new CustomImageIcon(FontAwesomeSolid.HourglassHalf,  new CustomLabelIconParameter
            {
                XamarinColor = Color.Orange,
                Size = NamedSize.Micro,
            });

            icoNotAccepted.SetBinding(CustomImageIcon.IsVisibleProperty, Binding.Create<Indication>(o => o.NotAccept));
         


            // Column 0 is star-sized and takes all width left after the two Auto columns, which
            // size to their icons; with ColumnSpacing 15, the identity text gets the full width
            // minus the icons and 30 units of spacing.
            var gridContent = new Grid
            {
                ColumnSpacing = 15,
                ColumnDefinitions = 
                {
                    new ColumnDefinition{Width = GridLength.Star },
                    new ColumnDefinition{Width = GridLength.Auto },
                    new ColumnDefinition{Width = GridLength.Auto },
                },
                Children =
                {
                   { lblIdentity, 0,0},
                   { icoPhoneIdentity, 1,0},
                   { icoEmailIdentity, 1,0},
                   { icoAccepted, 2,0 },
                   { icoNotAccepted, 2,0 }
                }
            };

            var frameContent = new CustomFrameSimple
            {
                Content = gridContent
            };

            View = frameContent;
        }
    }
}
