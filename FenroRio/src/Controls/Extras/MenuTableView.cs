/*
 * A plain TableView subclass with an empty constructor; it adds no behavior.
 */
using Xamarin.Forms;
namespace FenroRio.Controls.Extras
{
    public class MenuTableView : TableView
    {
        public MenuTableView()
        {
        }
    }
}
