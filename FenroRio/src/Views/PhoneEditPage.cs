/*
 * Edits one phone number as three numeric fields for country code, area code and number, bound to
 * the view model's current phone. An info message sits above the fields and the formatted phone
 * presentation below them. Pressing return on the first two fields moves focus forward, and
 * pressing return on the last field or tapping the save button runs the same save command. Each
 * non-empty text change asks the view model to reload. The input card fills the upper grid row,
 * and the save button sits in the auto-sized bottom row.
 */
using Naylah.Xamarin.Controls.Customizations;
using Naylah.Xamarin.Extensions;
using FenroRio.Controls;
using FenroRio.Converters;
using FenroRio.Controls.Extras;
using FenroRio.Helpers;
using FenroRio.ViewModels;
using static FenroRio.Controls.CustomLabel;
using static FenroRio.Helpers.FontHelper;
using static FenroRio.Helpers.Icon;
using Xamarin.Forms;
using static FenroRio.Controls.CustomSfTextInputLayout;

namespace FenroRio.Views
{
    public class PhoneEditPage : ContentPageDataBase<PhoneViewModel>
    {
        public override void OnCreate()
        {
            var layout = new Grid();
            // The star row takes all the remaining height, which keeps the save button in the Auto
            // row at the bottom.
            layout.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Star });
            layout.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            layout.Children.Add(Input(), 0, 0);
            layout.Children.Add(ButtonSave(), 0, 1);

            this.SetContentLoader(layout, Controls.Extras.FenroRioContentLoader.LoaderType.WhiteSimple);
        }

        private View Input()
        {
            var lblMessage = new CustomLabel(new CustomLabelParameter()
            {
                FontType = FontType.Light,
                HorizontalTextAlignment = TextAlignment.Center,
            });
            lblMessage.SetBinding(Label.TextProperty, CreateBinding(x => x.InfoMessage));
            // Visibility follows whether InfoMessage has text, so an empty message takes no space
            // in the stack.
            lblMessage.SetBinding(VisualElement.IsVisibleProperty, CreateBinding(x => x.InfoMessage, converter: new HasTextToVisibleConverter()));

            CustomEntry ddiEntry = new CustomEntry()
            {
                ReturnType = ReturnType.Next,
                Keyboard = Keyboard.Numeric,
                Text = "55",
                MaxLength = 5
            };
            // For Entry, the Text property binds two-way by default, so typing writes back into
            // CurrentPhone.CountryCode.
            ddiEntry.SetBinding(Entry.TextProperty, CreateBinding(vm => vm.CurrentPhone.CountryCode));
            
            CustomEntry dddEntry = new CustomEntry()
            {
                ReturnType = ReturnType.Next,
                Keyboard = Keyboard.Numeric,
                Text = "55",
                MaxLength = 5
            };
            dddEntry.SetBinding(Entry.TextProperty, CreateBinding(vm => vm.CurrentPhone.DDD));

            CustomEntry numberEntry = new CustomEntry()
            {
                ReturnType = ReturnType.Send,
                ReturnCommand = Vm.SaveWhatsAppPhoneCommand,
                Keyboard = Keyboard.Numeric,
                MaxLength = 13
            };
            numberEntry.SetBinding(Entry.TextProperty, CreateBinding(vm => vm.CurrentPhone.Number));

            /////Registra os métodos que farão o Focus
            ddiEntry.ReturnCommand = new Command(() =>
            {
                // These commands chain focus: return in DDI moves to DDD, return in DDD moves to
                // the number field, and return there saves.
                dddEntry.Focus();
            });

            dddEntry.ReturnCommand = new Command(() =>
            {
                numberEntry.Focus();
            });

            //Registra os métodos que farão a Presentation do Telefone
            ddiEntry.TextChanged += Number_TextChanged;
            // All three fields share one handler, which skips changes that leave a field empty.
            dddEntry.TextChanged += Number_TextChanged;
            numberEntry.TextChanged += Number_TextChanged;

            Grid numberGridView = new Grid();

            // The columns weigh 0.3, 0.3 and 1 star. Each code field gets 0.3/1.6, about 19% of
            // the width, and the number gets 1/1.6, about 62%.
            numberGridView.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition() { Width = new GridLength(0.3, GridUnitType.Star) });
            numberGridView.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition() { Width = new GridLength(0.3, GridUnitType.Star) });
            numberGridView.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition() { Width = GridLength.Star });

            // Each entry is wrapped in a labeled input layout. Because the entry object itself is
            // passed in, the bindings and handlers set above stay on it.
            numberGridView.Children.Add(new CustomSfTextInputLayout(ddiEntry, "DDI", ImageType.None), 0, 0);
            numberGridView.Children.Add(new CustomSfTextInputLayout(dddEntry, "DDD", ImageType.None), 1, 0);
            numberGridView.Children.Add(new CustomSfTextInputLayout(numberEntry, "Número", ImageType.None), 2, 0);

            var lblPhonePresentation = new CustomLabel(new CustomLabelParameter() { FontSize = CustomLabelFontSize.Large });
            lblPhonePresentation.SetBinding(Label.TextProperty, CreateBinding(vm => vm.CurrentPhonePresentation));


            var layout = new StackLayout()
            {
                Children =
                {
                    lblMessage,
                    numberGridView,
                    lblPhonePresentation
                }
            };

            return new CustomFrame(layout, "Fone / WhatsApp", true, FontAwesomeSolid.Phone);
        }

        private void Number_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Null arguments or empty text skip the reload. For example, deleting the last digit
            // of DDD gives "" as the new text, so no reload happens.
            if (!string.IsNullOrEmpty(e?.NewTextValue))
            {
                Vm.Reload();
            }
        }

        private View ButtonSave()
        {
            return new ButtonStackLayout()
            {
                LabelButton = { Text = "Salvar" },
                Behaviors =
                {
                    new TapViewBehavior()
                    {
                        // The tap runs the command taken from Vm when the button is built, so
                        // saving behaves the same as pressing Send in the number field.
                        Command = Vm.SaveWhatsAppPhoneCommand
                    }
                }
            };
        }

        public PhoneEditPage() : base(true)
        {
        }
    }
}
