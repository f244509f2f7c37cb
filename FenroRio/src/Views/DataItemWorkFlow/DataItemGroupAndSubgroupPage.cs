/*
 * Builds a page that shows the selected group and sub-group in two accent-coloured panels and runs
 * the view model's selection command when a panel is tapped. The footer depends on the view
 * model's CurrentParameter. IsNextAndBackMode shows a Back/Next pair, and IsSaveMode shows a
 * single Save button. Both Next and Save run NextCommand. All views are built once in OnCreate,
 * wrapped in a scroll view and handed to the content loader.
 */
using FFImageLoading.Forms;
using FenroRio.Controls;
using FenroRio.Controls.CustomCells;
using FenroRio.Controls.Extras;
using FenroRio.Converters;
using FenroRio.Helpers;
using static FenroRio.Helpers.Icon;
using FenroRio.Models;
using FenroRio.Services.Navigation;
using FenroRio.ViewModels.DataItemWorkFlow;
using Naylah;
using Naylah.Text;
using Naylah.Xamarin.Extensions;
using Xamarin.Forms;

namespace FenroRio.Views.DataItemWorkFlow
{
    public class DataItemGroupAndSubgroupPage : ContentPageDataBase<DataItemGroupAndSubgroupViewModel>
    {
        public override void OnCreate()
        {
            // The page title follows PageTitle through a binding, so it updates when the view
            // model changes it.
            SetBinding(TitleProperty, CreateBinding(x => x.PageTitle));

            Grid grid = new Grid();
            // The star row takes all height left over by the auto row, which is sized to the
            // footer buttons.
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            grid.Children.Add(ContentPage(), 0, 0);
            grid.Children.Add(ActionButtons(), 0, 1);
            // Save shares row 1 with the Back/Next grid, so their IsVisible bindings decide which
            // one is seen; if both were visible, Save, added later, would draw on top.
            grid.Children.Add(ButtonSave(), 0, 1);

            // Unlike DataItemImagePage, which assigns Content directly, this page passes the
            // scroll view to SetContentLoader with the WhiteSimple loader.
            this.SetContentLoader(grid.ToScrollView(), FenroRioContentLoader.LoaderType.WhiteSimple );
        }

        private View ContentPage()
        {
            // This parameter object is passed to the heading label of both panels, so changing it
            // restyles both headings.
            var label = new CustomLabelParameter() { FontType = FontHelper.FontType.SemiBold, FontColor = CustomLabelColor.OnAccentColor, LineBreakMode = LineBreakMode.TailTruncation, FontSize = CustomLabelFontSize.Medium };

            CustomLabel TitleGroup()
            {
                var parameterGroup = new CustomLabelParameter { FontColor = CustomLabelColor.OnAccentColor, LineBreakMode = LineBreakMode.TailTruncation };
                // The text follows the path SelectedGroupParameter.SelectedGroup.Title, so it
                // refreshes when the selected group changes.
                return new CustomLabel(parameterGroup) { HorizontalOptions = LayoutOptions.Center }.Assign(v => v.SetBinding(Label.TextProperty, CreateBinding(x => x.SelectedGroupParameter.SelectedGroup.Title)));
            }

            StackLayout SelectedGroupStackLayout()
            {
               return new StackLayout
                {
                    Padding = 15,
                    BackgroundColor = App.Current.StyleKit.AccentColor,
                    Children = 
                    {
                        new CustomLabel(label)
                        {
                        Text = "Grupo Selecionado: "
                        },
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Children =
                            {
                                TitleGroup(),
                                new CustomImageIcon(FontAwesomeSolid.ArrowAltCircleDown, IconColor.White)
                            }
                        }
                    }
                }.Assign(v => v.SetBinding(VisualElement.IsVisibleProperty, CreateBinding(x => x.SelectedGroupParameter.GroupList, converter: new HasItemOnListToVisibleConverter()))).AddTapBehavior(Vm.SelectedGroupCommand);
            }

            CustomLabel TitleSubGroup()
            {
                var parameterGroup = new CustomLabelParameter { FontColor = CustomLabelColor.OnAccentColor, LineBreakMode = LineBreakMode.TailTruncation };
                // This mirrors TitleGroup but reads the title from
                // SelectedSubGroupParameter.SelectedSubGroup.
                return new CustomLabel(parameterGroup) {HorizontalOptions = LayoutOptions.Center}.Assign(v => v.SetBinding(Label.TextProperty, CreateBinding(x => x.SelectedSubGroupParameter.SelectedSubGroup.Title)));
            }

            StackLayout SelectedSubGroupStackLayout()
            {
                return new StackLayout
                {
                    Padding = 15,
                    BackgroundColor = App.Current.StyleKit.AccentColor,
                    Children =
                    {
                        new CustomLabel(label)
                        {
                            Text = "Sub-Grupo Selecionado: "
                        },
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Children =
                            {
                                TitleSubGroup(),
                                 new CustomImageIcon(FontAwesomeSolid.ArrowAltCircleDown, IconColor.White)
                            }
                        }
                    }
                }.Assign(v => v.SetBinding(VisualElement.IsVisibleProperty, CreateBinding(x => x.SelectedSubGroupParameter.SubGroupList, converter: new HasItemOnListToVisibleConverter()))).AddTapBehavior(Vm.SelectedSubGroupCommand);
            }

            // Group panel above sub-group panel. Either one can be hidden on its own by its list
            // binding.
            StackLayout stackLayout = new StackLayout()
            {
                Children =
                {
                    SelectedGroupStackLayout(),
                    SelectedSubGroupStackLayout()
                }
            };

            return new CustomFrame(stackLayout);
        }

        private View ButtonSave()
        {
            var buttonSave = new ButtonStackLayout
            {
                LabelButton = { Text = "Salvar"}
            };
            // Save runs the same NextCommand as the Next button, so the two modes differ only in
            // which buttons are shown.
            buttonSave.Behaviors.Add(new TapViewBehavior { Command = Vm.NextCommand });
            // Save is visible only while CurrentParameter.IsSaveMode is true.
            buttonSave.SetBinding(VisualElement.IsVisibleProperty, CreateBinding(x => x.CurrentParameter.IsSaveMode));
            return buttonSave;
        }

        private View ActionButtons()
        {
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            grid.Children.Add(ButtonBack(), 0, 0);
            grid.Children.Add(ButtonNext(), 1, 0);

            // One binding on the grid shows or hides Back and Next together.
            grid.SetBinding(VisualElement.IsVisibleProperty, CreateBinding(x => x.CurrentParameter.IsNextAndBackMode));

            return grid;
        }

        private View ButtonBack()
        {
            var buttonBack = new ButtonStackLayout
            {
                LabelButton = { Text = "Voltar" },
                Behaviors = { new TapViewBehavior { Command = new Command(() => Vm.NavigationService.GoBack(false)) } }
            };
            return buttonBack;

        }

        private View ButtonNext()
        {
            var stackLayout = new ButtonStackLayout
            {
                LabelButton =
                {
                    Text = "Próximo"
                },
                Behaviors =
                {
                    new TapViewBehavior {Command = Vm.NextCommand},
                }
            };
            return stackLayout;
        }

        public DataItemGroupAndSubgroupPage() : base(true)
        {
        }
    }
}
