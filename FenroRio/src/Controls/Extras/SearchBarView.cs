/*
 * A plain SearchBar subclass with an empty constructor; it adds no behavior.
 */
using Xamarin.Forms;
namespace FenroRio.Controls.Extras
{
    public class SearchBarView : SearchBar
    {
        public SearchBarView()
        {
        }
    }
}
