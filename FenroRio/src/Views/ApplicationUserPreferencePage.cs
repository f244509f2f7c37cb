/*
 * Shows a settings-style table of user preferences. One section holds two switches, showing lists
 * as cards and saving photos to the gallery, and an accessibility section holds a text-to-speech
 * switch. Each switch starts from the current PreferenceService value. When toggled, it writes the
 * new value straight to PreferenceService and then gives feedback: a toast through
 * Vm.UserDialogService or, when speech is switched on, a spoken sentence through
 * Xamarin.Essentials TextToSpeech. The title adds the current user's first name when there is one.
 */
using System;
using FenroRio.Controls;
using FenroRio.Controls.CustomCells;
using FenroRio.Extensions;
using FenroRio.Helpers;
using FenroRio.ViewModels;
using Xamarin.Forms;
using Xamarin.Essentials;
using Naylah.Xamarin;
using FenroRio.Services.NativeApiAccess;

namespace FenroRio.Views
{
    public class ApplicationUserPreferencePage : ContentPageDataBase<ApplicationUserPreferenceViewModel>
    {
        public ApplicationUserPreferencePage() : base(true)
        {
        }

        public override void OnCreate()
        {
            var pageTitle = "Preferências";
            // The null-conditional covers both a null CurrentApplicationUser and a null or empty
            // name. For example, FirstName "Test" gives "Preferências de Test", while null or ""
            // leaves just "Preferências".
            if (!string.IsNullOrEmpty(Vm.CurrentApplicationUser?.FirstName))
                pageTitle += $" de {Vm.CurrentApplicationUser.FirstName}";
            Title = pageTitle;

            // The order of Root decides the order on screen: the preferences section comes before
            // accessibility.
            var table = new TableView
            {
                Intent = TableIntent.Settings,
                Root = new TableRoot
                {
                    ConfigUser(),
                    Accessibility(),
                }
            };

            Content = table;
            // The padding is set on the page itself, giving the table 10 units at left and right
            // and none above or below.
            Padding = new Thickness(10, 0);
        }

        TableSection ConfigUser()
        {
            // IsToggled is set from PreferenceService before the Toggled handler is attached, so
            // the starting value triggers neither a write nor a toast.
            var toggle = new CustomSwitch(CustomLabelColor.Primary)
            {
                IsToggled = PreferenceService.SaveImageInGallery
            };
            toggle.Toggled += (sender, e) =>
            {
                // Without event arguments the handler returns before touching the preference.
                if (e is null)
                    return;

                // The value is stored first, and the toast only reports the state that was just
                // saved.
                PreferenceService.SaveImageInGallery = e.Value;

                if (e.Value)
                {
                    Vm.UserDialogService.Toast("Fotos tiradas no app serão salvas na galeria");
                    return;
                }

                Vm.UserDialogService.Toast("Fotos tiradas no app não serão salvas na galeria");
            };

            // This is a two-column grid. The label fills the star column at its default cell
            // (0,0), and the switch goes into the auto-sized column 1, so it keeps its natural
            // width at the right edge.
            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                Children =
                {
                    new CustomLabel(new CustomLabelParameter
                    {
                        Text = "Salvar fotos tiradas na galeria",
                        FontColor = CustomLabelColor.Secondary
                    }),
                    {toggle, 1 , 0}
                }
            };

            // This follows the same pattern as the gallery switch, but for
            // PreferenceService.ListStyleInCard.
            var toggleListStyle = new CustomSwitch(CustomLabelColor.Primary)
            {
                IsToggled = PreferenceService.ListStyleInCard
            };
            toggleListStyle.Toggled += (sender, e) =>
            {
                if (e is null)
                    return;

                PreferenceService.ListStyleInCard = e.Value;

                if (e.Value)
                {
                    Vm.UserDialogService.Toast("Listas serão exibidas em cards");
                    return;
                }

                Vm.UserDialogService.Toast("Listas serão exibidas em lista");
            };

            var gridList = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                Children =
                {
                    new CustomLabel(new CustomLabelParameter
                    {
                        Text = "Exbir lista de itens em cards",
                        FontColor = CustomLabelColor.Secondary
                    }),
                    {toggleListStyle, 1 , 0}
                }
            };

            // The cards row is added before the gallery row, so it appears first even though it is
            // built second.
            var sectionPreferences = new TableSection("Preferências")
            {
                new ViewCell{View = gridList },
                new ViewCell{View = grid },
            };

            // The header uses the style kit's text color with dark-mode support.
            sectionPreferences.TextColor = App.Current.StyleKit.PrimaryTextColorWithDarkSupport;

            return sectionPreferences;
        }


        TableSection Accessibility()
        {
            var toggle = new CustomSwitch(CustomLabelColor.Primary)
            {
                IsToggled = PreferenceService.IsAccessibility
            };
            // The lambda is async because of the speech call. The preference is stored before
            // anything is awaited, so the saved value does not depend on speech finishing.
            toggle.Toggled += async (sender, e) =>
            {
                if (e is null)
                    return;

                PreferenceService.IsAccessibility = e.Value;

                if (e.Value)
                {
                    // Switching the mode on speaks a confirmation instead of showing a toast. The
                    // handler returns only after SpeakAsync completes.
                    await TextToSpeech.SpeakAsync("A partir de agora textos serão reproduzidos em audios");
                    return;
                }

                Vm.UserDialogService.Toast("Modo desabilitado");
            };

            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                Children =
                {
                    new CustomLabel(new CustomLabelParameter
                    {
                        Text = "Reproduzir textos em áudios",
                        FontColor = CustomLabelColor.Secondary
                    }),
                    {toggle, 1 , 0}
                }
            };

            // This section holds only the text-to-speech row.
            var sectionAccessibility = new TableSection("Accessibilidade")
            {
                new ViewCell{View = grid },
            };

            sectionAccessibility.TextColor = App.Current.StyleKit.PrimaryTextColorWithDarkSupport;

            return sectionAccessibility;
        }
    }
}
