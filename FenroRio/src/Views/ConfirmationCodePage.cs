/*
 * Collects a five-digit SMS confirmation code through five single-character numeric entries.
 * Typing into a box moves focus to the next one. After each change the page checks whether all
 * five boxes hold text. When they do, it joins the digits in order into Vm.Code and executes
 * ValidatedCommand. The entries exist from construction, and OnCreate calls Input, which attaches
 * their handlers and lays them out.
 */
using Autofac;
using FenroRio.Controls;
using FenroRio.Controls.Extras;
using FenroRio.Extensions;
using FenroRio.Helpers;
using static FenroRio.Helpers.Icon;
using Naylah.Kernel.DataBinding;
using Xamarin.Forms;

namespace FenroRio.Views
{
    /// <summary>
    /// 
    /// </summary>
    public class ConfirmationCodePage : ContentPageDataBase<ViewModels.ConfirmationCodeViewModel>
    {
        /// <summary>
        /// 
        /// </summary>
        public override void OnCreate()
        {
            this.Title = "Confirmação";
            this.Content = Input();
        }

        /// <summary>
        /// 
        /// </summary>
        public CustomEntry Code1 { get; set; } = new CustomEntry(StyleEntry);
        /// <summary>
        /// 
        /// </summary>
        public CustomEntry Code2 { get; set; } = new CustomEntry(StyleEntry);
        /// <summary>
        /// 
        /// </summary>
        public CustomEntry Code3 { get; set; } = new CustomEntry(StyleEntry);
        /// <summary>
        /// 
        /// </summary>
        public CustomEntry Code4 { get; set; } = new CustomEntry(StyleEntry);
        /// <summary>
        /// 
        /// </summary>
        public CustomEntry Code5 { get; set; } = new CustomEntry(StyleEntry);

        /// <summary>
        /// 
        /// </summary>
        public static CustomEntryParameter StyleEntry => new CustomEntryParameter()
        {
            FontSize = CustomLabelFontSize.Large,
            Keyboard = Keyboard.Numeric,
            MaxLenght = 1,
        };

        private View Input()
        {
            // Each handler for boxes one to four works the same way. A non-empty new value moves
            // focus to the next box. Clearing a box leaves focus where it is but still runs the
            // check, which cannot send while any box is empty.
            Code1.TextChanged += (object sender, TextChangedEventArgs e) =>
            {
                if (e == null)
                    return;

                if (!string.IsNullOrEmpty(e?.NewTextValue))
                    this.Code2.Focus();

                VerifyToSend();
            };

            Code2.TextChanged += (object sender, TextChangedEventArgs e) =>
            {
                if (e == null)
                    return;

                if (!string.IsNullOrEmpty(e?.NewTextValue))
                    this.Code3.Focus();

                VerifyToSend();
            };

            Code3.TextChanged += (object sender, TextChangedEventArgs e) =>
            {
                if (e == null)
                    return;

                if (!string.IsNullOrEmpty(e?.NewTextValue))
                    this.Code4.Focus();

                VerifyToSend();
            };

            Code4.TextChanged += (object sender, TextChangedEventArgs e) =>
            {
                if (e == null)
                    return;

                if (!string.IsNullOrEmpty(e?.NewTextValue))
                    this.Code5.Focus();

                VerifyToSend();
            };

            Code5.TextChanged += (object sender, TextChangedEventArgs e) =>
            {
                if (e == null)
                    return;

                // The last box has no next box to focus, so it only checks, and only when it gains
                // text.
                if (!string.IsNullOrEmpty(e?.NewTextValue))
                    VerifyToSend();
            };

            var layout = new StackLayout()
            {
                Children =
                {
                    new StackLayout()
                    {
                        // The boxes sit side by side in the same order their texts are joined.
                        Orientation = StackOrientation.Horizontal,
                        Children =
                        {
                            new CustomSfTextInputLayout(Code1, ""),
                            new CustomSfTextInputLayout(Code2, ""),
                            new CustomSfTextInputLayout(Code3, ""),
                            new CustomSfTextInputLayout(Code4, ""),
                            new CustomSfTextInputLayout(Code5, "")
                        }
                    }
                }
            };

            return new CustomFrame(layout, "Informe o código recebido por SMS", true, FontAwesomeSolid.Sms);
        }

        /// <summary>
        /// The command can run more than once. If a digit is deleted and retyped after all five are
        /// filled, the new code is sent again.
        /// </summary>
        private void VerifyToSend()
        {
            if (!string.IsNullOrEmpty(Code1?.Text)
            && !string.IsNullOrEmpty(Code2?.Text)
            && !string.IsNullOrEmpty(Code3?.Text)
            && !string.IsNullOrEmpty(Code4?.Text)
            && !string.IsNullOrEmpty(Code5?.Text))
            {
                // For example, boxes holding 4, 0, 7, 1 and 9 give the code "40719".
                Vm.Code = Code1.Text + Code2.Text + Code3.Text + Code4.Text + Code5.Text;
                Vm.ValidatedCommand.Execute(null);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public ConfirmationCodePage() : base(true)
        {

        }
    }
}
