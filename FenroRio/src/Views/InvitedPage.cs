/*
 * Builds an invitation screen inside a scroll view with three stacked sections: a share button, an
 * entry for adding one invitee by email or phone, and the list of invitations added so far. The
 * add command normalizes the typed text and rejects empty text and duplicates. It treats any text
 * containing "@" as an email, which must be valid and not the user's own address; all other text
 * is recorded as Mobile. It then runs InvitedEmailCommand, appends to IndicationList, calls
 * ReloadInvitedUser and clears the entry. The keyboard's return key and the plus icon both run
 * this same command.
 */
using System.Linq;
using FenroRio.Controls;
using FenroRio.Controls.CustomCells;
using FenroRio.Controls.Extras;
using FenroRio.Converters;
using FenroRio.Core.Data.DataModels;
using FenroRio.Extensions;
using FenroRio.Helpers;
using FenroRio.ViewModels;
using Naylah.Xamarin.Extensions;
using Xamarin.Forms;
using static FenroRio.Helpers.Icon;
using static FenroRio.CompanyAppInfo;

namespace FenroRio.Views
{
    public class InvitedPage : ContentPageDataBase<InvitedViewModel>
    {
        public InvitedPage() : base(true)
        {
        }

        public override void OnCreate()
        {
            // The title only flows from the view model to the page.
            SetBinding(TitleProperty, CreateBinding(x => x.PageTitle, mode: BindingMode.OneWay));

            var layout = new StackLayout();
            layout.Children.Add(InvitedSocialMedia());
            layout.Children.Add(InvitedEmail());
            layout.Children.Add(List());

            var scroolView = layout.ToScrollView();
            this.SetContentLoader(scroolView, FenroRioContentLoader.LoaderType.WhiteSimple);
        }

        View InvitedSocialMedia()
        {
            var button = new ButtonStackLayout
            {
                LabelButton =
                {
                    Text = "Compartilhar"
                },
                Behaviors =
                {
                    new TapViewBehavior
                    {
                        Command = Vm.InvitedSocialMediaCommand
                    }
                }
            };

            var layout = new StackLayout();
            layout.Children.Add(button);

            var frame = new CustomFrame(layout, "Envie para vários", true, FontAwesomeSolid.ShareAlt);

            // The whole share section is shown or hidden by ShowEnvieMore.
            frame.SetBinding(VisualElement.IsVisibleProperty, CreateBinding(x => x.ShowEnvieMore));

            return frame;
        }

        View InvitedEmail()
        {
            var mailInvited = new CustomEntry
            {
                Keyboard = Keyboard.Email,
                ReturnType = ReturnType.Send,
            };

            var commando = new Command(() =>
            {
                if (string.IsNullOrEmpty(mailInvited.Text))
                {
                    DisplayAlert("Ops!", $"É preciso informar um email ou número para adicionar.", "Ok");
                    return;
                }


                var indication = new Indication { Identity = mailInvited.Text.ToLower().Trim() };

                var isEmail = indication.Identity.Contains("@");

                // The duplicate check compares the normalized identity with each stored Identity
                // using exact string equality.
                var exist = Vm.IndicationList.Any(x => x.Identity.Equals(indication.Identity));
                if (exist)
                {
                    DisplayAlert("Ops!", $"{indication.Identity} já está adicionado.", "Ok");
                    return;
                }

                // Email classification rests only on the "@" character; text without it becomes a
                // Mobile identity with no further format check.
                if (isEmail)
                {
                    indication.IndicationIdentityType = IndicationIdentityType.Email;

                    if (!indication.Identity.IsValidEmail())
                    {
                        DisplayAlert("Ops!", "Email informado não é válido.", "Ok");
                        return;
                    }
                    // The user's email is lowercased before comparing, because the identity was
                    // already lowercased above.
                    if (indication.Identity.Equals(Vm.CurrentApplicationUser.Email.ToLower()))
                    {
                        DisplayAlert("Ops!", "Não é preciso convidar você mesmo.", "Ok");
                        return;
                    }
                }
                else
                {
                    indication.IndicationIdentityType = IndicationIdentityType.Mobile;
                }


                // The command runs first, then the invitation is added to the local list, then the
                // invited users are reloaded.
                Vm.InvitedEmailCommand.Execute(indication);

                Vm.IndicationList.Add(indication);

                Vm.ReloadInvitedUser();

                // Clearing the entry lets the next invitee be typed straight away.
                mailInvited.Text = "";

            });

            // Pressing Send on the keyboard runs the same validation and add steps as tapping the
            // plus icon.
            mailInvited.ReturnCommand = commando;

            var button = new CustomImageIcon(FontAwesomeSolid.PlusCircle, IconColor.Accent, NamedSize.Large);
            button.Behaviors.Add(new TapViewBehavior { Command = commando });


            // For the SocialClub app only the placeholder changes to ask for an email; the command
            // still accepts text without "@" as Mobile.
            var emailPlaceholder = CompanyAppSelected == CompanyApp.SocialClub ? "Informe um E-mail" : "WhatsApp ou E-mail";

            var layout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new CustomSfTextInputLayout(mailInvited, emailPlaceholder, TextInputLayoutType.OutlinedFullWidth),
                    button
                }
            };

            return new CustomFrame(layout, "Envie para alguém", true, FontAwesomeSolid.UserAlt);
        }

        View List()
        {
            // Each invitation is drawn with an IndicationCell under the "Convidados" title.
            var verticalCollection = new CustomListViewWithTitle(new DataTemplate(typeof(IndicationCell)), "Convidados", "");
            verticalCollection.SetBinding(ListView.ItemsSourceProperty, CreateBinding(vm => vm.IndicationList, mode: BindingMode.TwoWay));
            // The list hides itself through HasItemOnListToVisibleConverter bound to the same
            // IndicationList.
            verticalCollection.SetBinding(VisualElement.IsVisibleProperty, CreateBinding(vm => vm.IndicationList, converter: new HasItemOnListToVisibleConverter()));

            return verticalCollection;
        }

    }
}
