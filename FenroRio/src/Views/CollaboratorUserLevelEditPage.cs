/*
 * Builds a page for inviting administrators by email. The user gives an address and picks a level,
 * and the page shows the entries added so far. The form's command checks the email. It then builds
 * a CollaboratorUserLevel from the level the picker selected and adds it to the list the page
 * displays. Last, it hands the entry to the view model's add command. Both the picker and the list
 * read and write state held by the view model, so a change made by the form shows up in the list
 * below it.
 */
using System.Collections.Generic;
using FFImageLoading.Forms;
using Humanizer;
using FenroRio.Controls;
using FenroRio.Controls.Extras;
using FenroRio.Converters;
using FenroRio.Core.Data.DataModels;
using FenroRio.Extensions;
using FenroRio.Helpers;
using static FenroRio.Helpers.Icon;
using Naylah.Xamarin.Extensions;
using Xamarin.Forms;

namespace FenroRio.Views
{
    /// <summary>
    /// Página de edição de detalhe do colaborador
    /// </summary>
    public class CollaboratorUserLevelEditPage : ContentPageDataBase<ViewModels.CollaboratorUserLevelViewModel>
    {
        /// <summary>
        ///
        /// </summary>
        public override void OnCreate()
        {
            this.Title = "Administradores";

            // The invite form goes above the list of added administrators, and both scroll
            // together as one view.
            var layout = new StackLayout();
            layout.Children.Add(this.Inputs());
            layout.Children.Add(this.List());

            var content = layout.ToScrollView();

            this.SetContentLoader(content, FenroRioContentLoader.LoaderType.WhiteSimple);
        }

        private View Inputs()
        {
            var email = new CustomEntry(new CustomEntryParameter
            {
                Placeholder = "Email"
            })
            {
                Keyboard = Keyboard.Email,
                ReturnType = ReturnType.Done
            };

            var milestonePicker = new CustomPicker("Name");
            // The picker's items come from CurrentParameter, and the selection is bound two-way.
            // The command reads SelectedCollaboratorUserLevelPresentation back from the view
            // model, not from the picker.
            milestonePicker.SetBinding(Picker.ItemsSourceProperty, CreateBinding(v => v.CurrentParameter.CollaboratorUserLevelPresentationList, BindingMode.Default));
            milestonePicker.SetBinding(Picker.SelectedItemProperty, CreateBinding(v => v.CurrentParameter.SelectedCollaboratorUserLevelPresentation, BindingMode.TwoWay));
            // The picker title follows the selected level's name, so it shows the current choice.
            milestonePicker.SetBinding(Picker.TitleProperty, CreateBinding(v => v.CurrentParameter.SelectedCollaboratorUserLevelPresentation.Name, BindingMode.Default));

            // The "Adicionar" button tap and the keyboard's return key on the email field share
            // this command, so both paths run the same checks.
            var command = new Command(() =>
            {
                // An empty or null email, or one that fails IsValidEmail, only shows an alert.
                // Nothing is added and the field keeps its text.
                if (string.IsNullOrEmpty(email?.Text))
                    this.DisplayAlert("Ops!", "Nennhum e-mail informado.", "Ok");
                else if (!email.Text.IsValidEmail())
                    this.DisplayAlert("Ops!", "Email informado não é válido.", "Ok");
                else
                {
                    var selectedLevel = this.Vm.CurrentParameter.SelectedCollaboratorUserLevelPresentation;

                    // Each new entry is identified by the typed email and tied to the current data
                    // item's Id.
                    var inserting = new CollaboratorUserLevel()
                    {
                        Identity = email.Text,
                        IdentityReference = CollaboratorUserLevelIdentityReference.Email,
                        Level = selectedLevel.Level,
                        DataItemId = this.Vm.CurrentParameter.CurrentDataItem.Id
                    };

                    // The entry is added to the list that List() binds to before the add command
                    // runs. The field is then cleared so the next invite starts empty.
                    this.Vm.CurrentCollaboratorUserLevelList.Add(inserting);
                    email.Text = "";

                    this.Vm.AddCollaboratorUserLevelCommand.Execute(inserting);
                }
            });


            var btn = new ButtonStackLayout()
            {
                LabelButton =
                {
                    Text = "Adicionar"
                }
            };

            btn.Behaviors.Add(new Xamarin.Forms.TapViewBehavior()
            {
                Command = command
            });

            email.ReturnCommand = command;

            var inputsLayout = new StackLayout()
            {
                Padding = new Thickness(5),
                Spacing = 0,
                Children =
                {
                    new CustomSfTextInputLayout(email, "Email")
                    {
                    },
                    milestonePicker
                }
            };

            var layout = new StackLayout()
            {
                Children =
                {
                    inputsLayout,
                    btn
                }
            }.ToScrollView();

            return new CustomFrame(layout, "Convidar", true, FontAwesomeSolid.CalendarAlt);
        }

        private View List()
        {
            var result = new CustomListViewWithTitle(
                    new DataTemplate(typeof(Controls.CustomCells.CollaboratorUserLevelCell)),
                    "Administradores Adicionados",
                    FontAwesomeSolid.UserShield
           );

            // The list's items, refresh indicator and visibility all come from the view model.
            // Visibility is derived from the same list through a converter.
            result.SetBinding(Xamarin.Forms.ListView.ItemsSourceProperty, CreateBinding(v => v.CurrentCollaboratorUserLevelList, BindingMode.TwoWay));
            result.SetBinding(Xamarin.Forms.ListView.IsRefreshingProperty, CreateBinding(v => v.IsRefreshing, BindingMode.Default));
            result.SetBinding(IsVisibleProperty, CreateBinding(v => v.CurrentCollaboratorUserLevelList, BindingMode.Default, new HasItemOnListToVisibleConverter()));

            return result;
        }

        /// <summary>
        ///
        /// </summary>
        public CollaboratorUserLevelEditPage() : base(true)
        {

        }
    }
}
