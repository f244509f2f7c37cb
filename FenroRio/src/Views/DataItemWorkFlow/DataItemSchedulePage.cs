/*
 * Builds the schedule step of the data-item workflow with the same bottom layout as the payment
 * step. Save shares a cell with the Back/Next grid, each is shown by its own mode flag, and both
 * Save and Next run NextCommand. The content is an accent-coloured header showing the selected
 * schedule's Description next to a down-arrow icon. Tapping the header opens ScheduleListPage with
 * NavigateBackIsNavigatedFrom set to true. The description label is bound, so it refreshes when
 * SelectedScheduleParameter.SelectedSchedule changes.
 */
using System;
using FenroRio.Controls;
using FenroRio.Helpers;
using static FenroRio.Helpers.Icon;
using FenroRio.Views.DataItemWorkFlow;
using Naylah.Xamarin.Extensions;
using Xamarin.Forms;
namespace FenroRio.Views.DataItemWorkFlow
{
    public class DataItemSchedulePage : ContentPageDataBase<ViewModels.DataItemWorkFlow.DataItemScheduleViewModel>
    {
        public override void OnCreate()
        {
            //Atribuição dos Atributos
            SetBinding(TitleProperty, CreateBinding(x => x.PageTitle));

            var grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.Children.Add(ContentPage(), 0, 0);
            grid.Children.Add(ActionButtons(), 0, 1);
            // Save overlaps the Back/Next grid in cell (0,1). Only one stays visible, and only
            // when IsSaveMode and IsNextAndBackMode are not both true.
            grid.Children.Add(ButtonSave(), 0, 1);
            this.Content = grid.ToScrollView();
        }

        private View ContentPage()
        {

            // This is a parameter object rather than a label; it styles the fixed caption created
            // below.
            var labelAboutInfo = new CustomLabelParameter() { FontType = FontHelper.FontType.SemiBold, FontColor = CustomLabelColor.OnAccentColor, LineBreakMode = LineBreakMode.WordWrap, FontSize = CustomLabelFontSize.Medium };
            // OnAccentColor text is meant to stay readable on the AccentColor background set on
            // the header.
            var labelTitleInfo = new CustomLabel(new CustomLabelParameter() { FontColor = CustomLabelColor.OnAccentColor, LineBreakMode = LineBreakMode.WordWrap, VerticalTextAlign = TextAlignment.Center });

            // Bound through SelectedScheduleParameter, so the text changes once a schedule is
            // picked on the list page.
            labelTitleInfo.SetBinding(Label.TextProperty, CreateBinding(x => x.SelectedScheduleParameter.SelectedSchedule.Description));

            var stackLayoutTitle = new StackLayout() { Padding = new Thickness(15) };

            stackLayoutTitle.BackgroundColor = App.Current.StyleKit.AccentColor;

            stackLayoutTitle.Children.Add(new CustomLabel(labelAboutInfo) { Text = "Horário de Funcionamento: " });
            stackLayoutTitle.Children.Add(new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                        {
                            labelTitleInfo,
                            new CustomImageIcon(FontAwesomeSolid.ArrowAltCircleDown,IconColor.White)
                        }
            });

            // The tap behaviour sits on the whole header, so tapping the caption, the description
            // or the icon all open the list.
            stackLayoutTitle.Behaviors.Add(new TapViewBehavior() { Command = new Command(async () => await Vm.NavigationService.NavigateAsync(new ScheduleListPage(),new ViewModels.ScheduleListParameter() { NavigateBackIsNavigatedFrom = true})) });

            var stackLayout = new StackLayout() { Children = { stackLayoutTitle } };



            var customFrame = new CustomFrame(stackLayout);

            return customFrame;
        }

        private View ButtonSave()
        {
            var buttonSave = new ButtonStackLayout() { LabelButton = { Text = "Salvar" }, Behaviors = { new TapViewBehavior { Command = Vm.NextCommand } } };
            // Hidden unless CurrentParameter.IsSaveMode is true. Vm.NextCommand above is captured
            // when the button is built.
            buttonSave.SetBinding(IsVisibleProperty, CreateBinding(x => x.CurrentParameter.IsSaveMode));

            return buttonSave;
        }
        private View ActionButtons()
        {
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.Children.Add(ButtonBack(), 0, 0);
            grid.Children.Add(ButtonNext(), 1, 0);
            // The whole Back/Next pair is hidden unless IsNextAndBackMode is true.
            grid.SetBinding(IsVisibleProperty, CreateBinding(x => x.CurrentParameter.IsNextAndBackMode));
            return grid;
        }



        private View ButtonBack()
        {
            return new ButtonStackLayout()
            {
                LabelButton = { Text = "Voltar" },
                Behaviors = { new TapViewBehavior { Command = new Command(() => { Vm.NavigationService.GoBack(false); }) } }
            };
        }

        private View ButtonNext()
        {
            return new ButtonStackLayout() { LabelButton = { Text = "Próximo" }, Behaviors = { new TapViewBehavior { Command = Vm.NextCommand } } };
        }
        public DataItemSchedulePage() : base(true) { }

    }
}
