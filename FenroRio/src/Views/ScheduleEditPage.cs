/*
 * Builds a page for editing a weekly schedule, with a time-zone picker on top, one row of start
 * and end time pickers for each of the seven days, and a save button at the bottom. Every input
 * binds to ScheduleEditViewModel, so the view model holds all state and the page keeps none of its
 * own. The time pickers and the time-zone picker bind two-way, so each choice is written straight
 * back to the view model. The button hands the saved values to the view model's SaveCommand.
 * OnCreate is the single entry point: it calls the three builders and stacks their results in a
 * grid.
 */
using Humanizer;
using FenroRio.Controls;
using FenroRio.Controls.Extras;
using FenroRio.Controls.XFBehaviors;
using FenroRio.Helpers;
using FenroRio.Services;
using FenroRio.ViewModels;
using FenroRio.Views.AddProduct.Steps;
using Naylah.Core.Helpers;
using Naylah.Xamarin;
using Naylah.Xamarin.Extensions;
using Xamarin.Forms;

namespace FenroRio.Views
{
    /// <summary>
    /// Vm and CreateBinding are inherited from the generic base page, which ties every binding
    /// lambda below to the view model's property types.
    /// </summary>
    public class ScheduleEditPage : ContentPageDataBase<ScheduleEditViewModel>
    {
        public ScheduleEditPage() : base(true)
        {
        }

        /// <summary>
        /// The row heights are Auto, Star and Auto. The picker and the button take only the height
        /// they need, and the middle row takes all the rest, which keeps the button pinned to the
        /// bottom. Grid.Children.Add takes (view, column, row), so the three sections sit in rows
        /// 0, 1 and 2 of a single column.
        /// </summary>
        public override void OnCreate()
        {
            var grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.Children.Add(TimeZoneSelected(), 0, 0);
            grid.Children.Add(Body(), 0, 1);
            grid.Children.Add(Button(), 0, 2);
            this.Title = "Criar novo horário";
            // The grid becomes the page content through SetContentLoader, using the WhiteSimple
            // loader type, instead of being assigned to Content directly.
            this.SetContentLoader(grid, FenroRioContentLoader.LoaderType.WhiteSimple);
        }

        private View TimeZoneSelected()
        {
            // nameof keeps only the last identifier, so the picker receives the plain string
            // "DisplayName". Vm is never evaluated here, so this line works even before a view
            // model exists.
            var picker = new CustomPicker(nameof(Vm.SelectedTimeZone.DisplayName));
            picker.SetBinding(Picker.ItemsSourceProperty, CreateBinding(x => x.TimeZoneList));
            // SelectedItem is two-way, so choosing an entry from TimeZoneList writes
            // SelectedTimeZone back to the view model. The title binding on the next line then
            // shows that entry's DisplayName.
            picker.SetBinding(Picker.SelectedItemProperty, CreateBinding(x => x.SelectedTimeZone, BindingMode.TwoWay));
            picker.SetBinding(Picker.TitleProperty, CreateBinding(x => x.SelectedTimeZone.DisplayName));

            picker.SelectedIndexChanged += (sender, e) =>
            {
            };

            // The picker is wrapped in a captioned CustomFrame, the same wrapper each day row
            // uses.
            return new CustomFrame(picker, "Fuso Horário");
        }

        /// <summary>
        /// Builds seven rows with the same shape, from Sunday to Saturday. Each row reads "De:",
        /// start picker, "Até:", end picker inside a frame captioned with the day's name. To change
        /// one day, edit only that day's pair of bindings.
        /// </summary>
        private View Body()
        {
            // Despite their names, monStart and monEnd edit SundayConfig. monStart2 and monEnd2
            // further down are the ones bound to MondayConfig.
            var monStart = new CustomTimePicker();
            // TwoWay binding writes each picked time into the day config's Start, and the next
            // binding does the same for End. Nothing on this page compares Start with End.
            monStart.SetBinding(CustomTimePicker.TimeProperty, CreateBinding(x => x.SundayConfig.Start, BindingMode.TwoWay));
            var monEnd = new CustomTimePicker();
            monEnd.SetBinding(CustomTimePicker.TimeProperty, CreateBinding(x => x.SundayConfig.End, BindingMode.TwoWay));
            var sundayLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new CustomLabel(new CustomLabelParameter { Text = "De: ", VerticalTextAlign = Xamarin.Forms.TextAlignment.Center }),
                    monStart,
                    new CustomLabel(new CustomLabelParameter { Text = "Até: ", VerticalTextAlign = Xamarin.Forms.TextAlignment.Center  }),
                    monEnd,
                }
            };

            var sundayFrame = new CustomFrame(sundayLayout, "Domingo");

            var monStart2 = new CustomTimePicker();
            monStart2.SetBinding(CustomTimePicker.TimeProperty, CreateBinding(x => x.MondayConfig.Start, BindingMode.TwoWay));
            var monEnd2 = new CustomTimePicker();
            monEnd2.SetBinding(CustomTimePicker.TimeProperty, CreateBinding(x => x.MondayConfig.End, BindingMode.TwoWay));

            var monLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new CustomLabel(new CustomLabelParameter { Text = "De: ", VerticalTextAlign = Xamarin.Forms.TextAlignment.Center  }),
                    monStart2,
                    new CustomLabel(new CustomLabelParameter { Text = "Até: ", VerticalTextAlign = Xamarin.Forms.TextAlignment.Center  }),
                    monEnd2,
                }
            };

            var monFrame = new CustomFrame(monLayout, "Segunda-Feira");

            var tueStart = new CustomTimePicker();
            tueStart.SetBinding(CustomTimePicker.TimeProperty, CreateBinding(x => x.TuesdayConfig.Start, BindingMode.TwoWay));
            var tueEnd = new CustomTimePicker();
            tueEnd.SetBinding(CustomTimePicker.TimeProperty, CreateBinding(x => x.TuesdayConfig.End, BindingMode.TwoWay));

            var tueLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new CustomLabel(new CustomLabelParameter { Text = "De: ", VerticalTextAlign = Xamarin.Forms.TextAlignment.Center  }),
                    tueStart,
                    new CustomLabel(new CustomLabelParameter { Text = "Até: ", VerticalTextAlign = Xamarin.Forms.TextAlignment.Center  }),
                    tueEnd,
                }
            };

            var tueFrame = new CustomFrame(tueLayout, "Terça-Feira");

            var wedStart = new CustomTimePicker();
            wedStart.SetBinding(CustomTimePicker.TimeProperty, CreateBinding(x => x.WednesdayConfig.Start, BindingMode.TwoWay));
            var wedEnd = new CustomTimePicker();
            wedEnd.SetBinding(CustomTimePicker.TimeProperty, CreateBinding(x => x.WednesdayConfig.End, BindingMode.TwoWay));

            var wedLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new CustomLabel(new CustomLabelParameter { Text = "De: ", VerticalTextAlign = Xamarin.Forms.TextAlignment.Center  }),
                    wedStart,
                    new CustomLabel(new CustomLabelParameter { Text = "Até: ", VerticalTextAlign = Xamarin.Forms.TextAlignment.Center  }),
                    wedEnd,
                }
            };

            var wedFrame = new CustomFrame(wedLayout, "Quarta-Feira");

            var thuStart = new CustomTimePicker();
            thuStart.SetBinding(CustomTimePicker.TimeProperty, CreateBinding(x => x.ThursdayConfig.Start, BindingMode.TwoWay));
            var thuEnd = new CustomTimePicker();
            thuEnd.SetBinding(CustomTimePicker.TimeProperty, CreateBinding(x => x.ThursdayConfig.End, BindingMode.TwoWay));

            var thuLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new CustomLabel(new CustomLabelParameter { Text = "De: ", VerticalTextAlign = Xamarin.Forms.TextAlignment.Center  }),
                    thuStart,
                    new CustomLabel(new CustomLabelParameter { Text = "Até: ", VerticalTextAlign = Xamarin.Forms.TextAlignment.Center  }),
                    thuEnd,
                }
            };

            var thuFrame = new CustomFrame(thuLayout, "Quinta-Feira");

            var friStart = new CustomTimePicker();
            friStart.SetBinding(CustomTimePicker.TimeProperty, CreateBinding(x => x.FridayConfig.Start, BindingMode.TwoWay));
            var friEnd = new CustomTimePicker();
            friEnd.SetBinding(CustomTimePicker.TimeProperty, CreateBinding(x => x.FridayConfig.End, BindingMode.TwoWay));

            var friLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new CustomLabel(new CustomLabelParameter { Text = "De: ", VerticalTextAlign = Xamarin.Forms.TextAlignment.Center  }),
                    friStart,
                    new CustomLabel(new CustomLabelParameter { Text = "Até: ", VerticalTextAlign = Xamarin.Forms.TextAlignment.Center  }),
                    friEnd,
                }
            };

            var friFrame = new CustomFrame(friLayout, "Sexta-Feira");

            var satStart = new CustomTimePicker();
            satStart.SetBinding(CustomTimePicker.TimeProperty, CreateBinding(x => x.SaturdayConfig.Start, BindingMode.TwoWay));
            var satEnd = new CustomTimePicker();
            satEnd.SetBinding(CustomTimePicker.TimeProperty, CreateBinding(x => x.SaturdayConfig.End, BindingMode.TwoWay));

            var satLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new CustomLabel(new CustomLabelParameter { Text = "De: ", VerticalTextAlign = Xamarin.Forms.TextAlignment.Center  }),
                    satStart,
                    new CustomLabel(new CustomLabelParameter { Text = "Até: ", VerticalTextAlign = Xamarin.Forms.TextAlignment.Center  }),
                    satEnd,
                }
            };

            var satFrame = new CustomFrame(satLayout, "Sábado");

            // The order of the frames here sets the order on screen, so Sunday is listed first.
            var mainLayout = new StackLayout
            {
                Children =
                {
                    sundayFrame,
                    monFrame,
                    tueFrame,
                    wedFrame,
                    thuFrame,
                    friFrame,
                    satFrame

                }
            };

            // Seven frames can be taller than the middle grid row, so the stack is wrapped in a
            // scroll view. That lets the days scroll while the picker and the button stay in
            // place.
            return mainLayout.ToScrollView();
        }

        /// <summary>
        /// Vm.SaveCommand is read once, when the object initializer runs, rather than bound. Vm
        /// must therefore already be set when OnCreate runs, and if the view model later replaces
        /// SaveCommand, the button keeps running the old instance.
        /// </summary>
        private View Button()
        {
            // The tap is handled by a TapViewBehavior attached to the layout rather than by a
            // Button control. Tapping anywhere on the ButtonStackLayout executes the command.
            var view = new ButtonStackLayout()
            {
                LabelButton = { Text = "Salvar" },
                Behaviors = { new TapViewBehavior { Command = Vm.SaveCommand } }
            };

            return view;
        }

    }
}
