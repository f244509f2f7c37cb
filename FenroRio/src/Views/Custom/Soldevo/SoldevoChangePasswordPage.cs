/*
 * Builds a password-change form with three masked fields: the current password, a new password and
 * its confirmation. Each field is two-way bound to its own member of the view model's Password
 * object and wrapped in a labeled input layout. Tapping the button runs the view model's
 * ChangePasswordCommand with no parameter. A loading element from PageHelper is added at the end
 * of the stack.
 */
using FenroRio.Controls;
using FenroRio.Helpers;
using FenroRio.ViewModels.Custom.Soldevo;
using Xamarin.Forms;

namespace FenroRio.Views.Custom.Soldevo
{
    public class SoldevoChangePasswordPage : ContentPageDataBase<SoldevoChangePasswordViewModel>
    {
        public SoldevoChangePasswordPage() : base(true)
        {
        }

        public override void OnCreate()
        {
            Title = "Alteração de senha";

            var oldPassword = new CustomEntry() { IsPassword = true };
            oldPassword.SetBinding(Entry.TextProperty, CreateBinding(x => x.Password.OldPassword, BindingMode.TwoWay));

            var newPassword = new CustomEntry() { IsPassword = true };
            newPassword.SetBinding(Entry.TextProperty, CreateBinding(x => x.Password.NewPassword, BindingMode.TwoWay));

            // This label only shows the password rule to the user; nothing on this page checks the
            // rule.
            var newPasswordDescription = new Label() { Text = "*Sua nova senha deve possuir no mínimo 6 caracteres, 1 letra e 1 número" };

            var newPasswordConfirm = new CustomEntry() { IsPassword = true };
            newPasswordConfirm.SetBinding(Entry.TextProperty, CreateBinding(x => x.Password.NewPasswordConfirmation, BindingMode.TwoWay));

            var changeButton = new ButtonStackLayout { HorizontalOptions = LayoutOptions.FillAndExpand };
            changeButton.LabelButton.Text = "Alterar senha";
            // The wrapper command reads Vm.ChangePasswordCommand on each tap and calls Execute
            // with null, so the view model's command is looked up when the user taps, not when the
            // page is built.
            changeButton.Behaviors.Add(new TapViewBehavior { Command = new Command(() => Vm.ChangePasswordCommand.Execute(null)) });

            // The rule text sits between the current-password field and the new-password field,
            // next to the field it describes.
            var layout = new StackLayout
            {
                Spacing = 5,
                Children =
                {
                    new CustomSfTextInputLayout(oldPassword, "Senha Atual"),
                    newPasswordDescription,
                    new CustomSfTextInputLayout(newPassword, "Nova Senha"),
                    new CustomSfTextInputLayout(newPasswordConfirm, "Confirmar nova senha"),
                    changeButton,
                    PageHelper.GenerateLoading()
                }
            };

            Content = new Grid { Padding = 10, Children = { layout } };
        }
    }
}
