/*
 * Obsolete StackLayout whose padding defaults to 4 horizontally and 2 vertically when none is
 * given.
 */
using System;
using Xamarin.Forms;

namespace FenroRio.Controls
{
    [Obsolete("Use CustomFrame")]
    public class CardViewStackLayout : StackLayout
    {
        public CardViewStackLayout(Thickness? padding = null)
        {
            this.Padding = padding ?? new Thickness(4, 2);
        }
    }
}
