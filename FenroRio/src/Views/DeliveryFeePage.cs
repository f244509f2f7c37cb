/*
 * Builds the page for editing delivery or visit fees. A card at the top holds a kilometer entry, a
 * price entry and a save button, and below it a pull-to-refresh list shows the fees already
 * registered. Both entries are bound into CurrentDelivery, clear their text on focus and call
 * Vm.ReloadText on every text change. Pressing return on the kilometer entry moves focus to the
 * price entry. Pressing return on the price entry, or tapping the button, runs SaveCommand. The
 * list is hidden when DeliveryFeeList has no items.
 */
using FenroRio.Controls;
using FenroRio.Controls.CustomCells;
using FenroRio.Controls.Extras;
using FenroRio.Converters;
using FenroRio.Helpers;
using static FenroRio.Helpers.Icon;
using FenroRio.ViewModels;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;
using Grid = Xamarin.Forms.Grid;

namespace FenroRio.Views
{
    public class DeliveryFeePage : ContentPageDataBase<DeliveryFeeViewModel>
    {
        public override void OnCreate()
        {
            var grid = new Grid()
            {
                RowDefinitions =
                {
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Star},
                    new RowDefinition {Height = GridLength.Auto}
                },
                Children =
                {
                    {Inputs(),0,0},
                    {List(),0,1},
                }
            };

            // The title is read once at creation, so a later change to IsZendaniaService is not
            // reflected.
            Title = Vm.CurrentApplication.IsZendaniaService ? "Taxa de Visita" : "Taxa de Entrega";

            this.SetContentLoader(grid);
        }

        private View Inputs()
        {
            // MaxLength 4 caps the distance at four characters, so the largest whole number that
            // fits is 9999.
            var kilometer = new CustomEntry()
            {
                Keyboard = Keyboard.Numeric,
                ReturnType = ReturnType.Next,
                MaxLength = 4
            };
            kilometer.Focused += (sender, e) =>
            {
                // Focusing the entry wipes its old text so the user types over it. That change
                // raises TextChanged, so ReloadText also runs.
                kilometer.Text = "";
            };
            kilometer.TextChanged += (sender, e) =>
            {
                // ReloadText runs on every keystroke and on the clear at focus, not only when
                // editing ends.
                Vm.ReloadText();
            };
            kilometer.SetBinding(CustomEntry.TextProperty, CreateBinding(x => x.CurrentDelivery.Kilometer));

            var value = new CustomEntry
            {
                Keyboard = Keyboard.Numeric,
                ReturnType = ReturnType.Done,
                MaxLength = 4
            };
            value.Focused += (sender, e) =>
            {
                value.Text = "";
            };
            value.TextChanged += (sender, e) =>
            {
                Vm.ReloadText();
            };
            // The price entry binds one level deeper, to CurrentDelivery.Price.InitialPrice, and
            // is also capped at four characters.
            value.SetBinding(CustomEntry.TextProperty, CreateBinding(x => x.CurrentDelivery.Price.InitialPrice));

            // This is assigned after both entries exist because the lambda moves focus to the
            // value entry.
            kilometer.ReturnCommand = new Command(() =>
            {
                value.Focus();
            });

            var layout = new ButtonStackLayout();
            layout.LabelButton.SetBinding(Label.TextProperty, CreateBinding(x => x.TextButton));
            // Tapping the button runs the same SaveCommand instance that the price entry's return
            // key uses.
            layout.Behaviors.Add(new TapViewBehavior
            {
                Command = Vm.SaveCommand
            });

            // Pressing Done on the price entry saves, the same as tapping the button.
            value.ReturnCommand = Vm.SaveCommand;
            
            var title = new CustomLabel(new CustomLabelParameter()
            {
                FontType = FontHelper.FontType.SemiBold
            });
            // The card title is formatted from InitialValue; for example, an InitialValue of 5
            // gives "De: 5 kilômetros até: ", and the user's distance completes the range.
            title.SetBinding(Label.TextProperty, CreateBinding(x => x.InitialValue, stringFormat: "De: {0} kilômetros até: "));

            var stack = new StackLayout()
            {
                Spacing = 0
            };

            stack.Children.Add(new CustomSfTextInputLayout(kilometer, "Distância em Kilômetros", 4));
            stack.Children.Add(new CustomSfTextInputLayout(value, "Preço", 4));
            stack.Children.Add(layout);

            return new CustomFrame(stack, title, true, FontAwesomeSolid.MapMarkedAlt);
        }

        private View List()
        {
            // Pull-to-refresh is turned on here, while the spinner state and the refresh action
            // are wired up below.
            var list = new CustomListViewWithTitle(new DataTemplate(typeof(DeliveryFeeCell)), "Taxas Cadastradas", FontAwesomeSolid.MoneyBillWaveAlt)
            {
                IsPullToRefreshEnabled = true,
            };
            list.SetBinding(ListView.ItemsSourceProperty, CreateBinding(x => x.DeliveryFeeList));
            list.SetBinding(ListView.IsRefreshingProperty, CreateBinding(x => x.IsRefreshing));
            // Refreshing runs the view model's navigation handler again with its current parameter
            // in Refresh mode, and the IsRefreshing binding controls the spinner.
            list.RefreshCommand = new Command(async () => await Vm.OnNavigatedToAsync(Vm.CurrentParameter, Naylah.Xamarin.Services.NavigationService.NavigationMode.Refresh));
            // The converter hides the whole list and its title when DeliveryFeeList has no items.
            list.SetBinding(IsVisibleProperty, CreateBinding(x => x.DeliveryFeeList, converter: new HasItemOnListToVisibleConverter()));

            return list;
        }

        public DeliveryFeePage() : base(true)
        {
        }
    }
}
