/*
 * Shows a Phone's Number in a single label inside a grid padded by 20, as a list cell bound to a
 * Phone.
 */
using FenroRio.Core.Data.DataModels;
using Xamarin.Forms;

namespace FenroRio.Controls.CustomCells
{
    public class PhoneCell : ViewCell
    {
        public PhoneCell() : base()
        {
            CustomLabel title = new CustomLabel();
            title.SetBinding(CustomLabel.TextProperty, Binding.Create<Phone>(x => x.Number));

            Grid grid = new Grid() { Padding = 20 };
            grid.Children.Add(title);
            View = grid;
        }
    }
}
