/*
 * Lists the user's registered phones and offers a button to register a new one. Both go through
 * the view model's NavigateToPhoneCommand: a tapped row passes its item, while the button runs the
 * command with no parameter set, which is null.
 */
using FenroRio.Controls;
using FenroRio.Controls.CustomCells;
using FenroRio.Controls.Extras;
using FenroRio.Helpers;
using FenroRio.ViewModels;
using Xamarin.Forms;
using static FenroRio.Helpers.Icon;

namespace FenroRio.Views
{
    public class PhoneListPage : ContentPageDataBase<PhoneListViewModel>
    {
        public override void OnCreate()
        {
            Title = "Telefones";

            var listView = new CustomListViewWithTitle(new DataTemplate(typeof(PhoneCell)), "Meus Telefones Cadastrados", FontAwesomeSolid.Phone);
            listView.SetBinding(ListView.ItemsSourceProperty, CreateBinding(x => x.PhoneList));
            listView.Margin = new Thickness(0, 0, 0, 10);
            listView.ItemTapped += (s, i) =>
            {
                // The tapped item is cast with as, so any item that is not a Phone reaches the
                // command as null, the same value the button sends.
                Vm.NavigateToPhoneCommand.Execute(i.Item as Core.Data.DataModels.Phone);
            };

            var buttonEdit = new Button
            {
                Command = Vm.NavigateToPhoneCommand,
                Text = "Cadastrar",
                BackgroundColor = App.Current.StyleKit.AccentColor,
                TextColor = App.Current.StyleKit.TextColorOfAccentColor,
                CornerRadius = 15,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(15)
            };

            var layout = new Grid();
            // The list takes the star row and the button the auto row, which keeps the button
            // pinned under the list.
            layout.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Star });
            layout.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

            // Added without a position, the list goes into row 0, column 0.
            layout.Children.Add(listView);
            layout.Children.Add(buttonEdit,0,1);

            Content = layout;
        }

        public PhoneListPage() : base(true)
        {
        }
    }
}
