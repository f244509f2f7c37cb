/*
 * Lets the user pick groups from a Syncfusion list and then advance by running
 * Vm.AddUserToGroupsCommand. The list's items, selection mode and selected items all bind to the
 * view model. That means the view model decides between single and multiple selection and holds
 * the chosen groups in SelectedGroups. The layout is a three-row grid: a header in the primary
 * color showing PageTitle, the list filling the middle row, and the "Avançar" button in an
 * auto-sized bottom row.
 */
using FenroRio.Controls;
using FenroRio.Helpers;
using FenroRio.ViewModels;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using static FenroRio.Helpers.PageHelper;
using static FenroRio.Helpers.Icon;
using FenroRio.Controls.CustomCells;
using FenroRio.Converters;

namespace FenroRio.Views
{
    public class ApplicationUserGroupChoosePage : ContentPageDataBase<ApplicationUserGroupChooseViewModel>
    {
        public override void OnCreate()
        {
            // PageTitle feeds both the navigation title and the header label, so the two always
            // show the same text.
            this.SetBinding(TitleProperty, CreateBinding(vm => vm.PageTitle));

            // DynamicHeight lets each cell size to its content, and the bottom-only spacing of 10
            // separates consecutive items.
            var groupList = new SfListView
            {
                ItemTemplate = new DataTemplate(typeof(ApplicationUserGroupCell)),
                AutoFitMode = AutoFitMode.DynamicHeight,
                ItemSpacing = new Thickness(0,0,0,10),
                SelectionBackgroundColor = App.Current.StyleKit.PrimaryColor,
            };
            groupList.SetBinding(SfListView.ItemsSourceProperty , CreateBinding(x => x.GroupList));
            // Selection mode is bound rather than fixed, so the view model can switch between
            // single and multiple selection.
            groupList.SetBinding(SfListView.SelectionModeProperty, CreateBinding(x => x.ListSelectionMode));
            groupList.SetBinding(SfListView.SelectedItemsProperty, CreateBinding(x => x.SelectedGroups));

            Content = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition{ Height = GridLength.Auto},
                    new RowDefinition{ Height = GridLength.Star},
                    new RowDefinition{ Height = GridLength.Auto},
                },
                Children =
                {
                    {new Grid
                    {
                        // The header uses the same PrimaryColor as the list's selection
                        // background.
                        BackgroundColor = App.Current.StyleKit.PrimaryColor,
                        HeightRequest = 80,
                        Children =
                        {
                            GenerateLabelWithDescription(new LabelWithDescriptionCommand
                            {
                                BindingValue = CreateBinding(x => x.PageTitle),
                                ValueColor = Color.White
                            })
                        }
                    }, 0, 0 },
                    { new Grid
                        {
                            Padding=10,
                            Children=
                            {
                                groupList
                            }
                        }, 0, 1 },
                    { new Grid
                         {
                            Padding=10,
                            Children=
                            {
                                new ButtonStackLayout
                                {
                                    // Tapping executes AddUserToGroupsCommand with a null
                                    // parameter, so the command must take the groups from the view
                                    // model's state.
                                    LabelButton = {Text = "Avançar"},
                                   Behaviors={new TapViewBehavior{Command= new Command(()=>{Vm.AddUserToGroupsCommand.Execute(null);})}}
                                }

                            }
                         }  ,0,2 }
                }
            };
        }

        /// <summary>
        /// Runs the same command as the "Avançar" button, also with a null parameter.
        /// </summary>
        private void LabelClicked()
        {
            Vm.AddUserToGroupsCommand.Execute(null);
        }

        public ApplicationUserGroupChoosePage() : base(true)
        {

        }
    }
}
