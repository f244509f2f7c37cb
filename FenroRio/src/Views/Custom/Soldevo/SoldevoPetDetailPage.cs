/*
 * Shows the details of the view model's SelectedPet and offers a way into its medical reports.
 * OnCreate binds the page title to the pet's name and sets Content to the scrollable layout that
 * GetCenterLayout builds. That layout stacks one row per pet field, each bound through the
 * SelectedPet path, then a divider line and a button that runs NavigateToMedicalReportListCommand
 * when tapped. The page keeps no state of its own; values and actions come from the view model.
 */
using FenroRio.Helpers;
using FenroRio.ViewModels.Custom.Soldevo;
using FenroRio.Controls;
using Xamarin.Forms;
using FenroRio.Converters;
using Humanizer;
using FFImageLoading.Forms;
using static FenroRio.Helpers.PageHelper;

namespace FenroRio.Views.Custom.Soldevo
{
    public class SoldevoPetDetailPage : ContentPageDataBase<SoldevoPetDetailViewModel>
    {
        public SoldevoPetDetailPage() : base(true)
        {
        }

        public override void OnCreate()
        {
            // Bound through SelectedPet, so the title updates when the view model raises change
            // notifications along that path.
            SetBinding(TitleProperty, CreateBinding(vm => vm.SelectedPet.Name));

            Content = GetCenterLayout();

        }

        /// <summary>
        /// Builds and returns the page body as views and bindings only; OnCreate calls it once and
        /// uses the result as Content.
        /// </summary>
        private View GetCenterLayout()
        {
            var petImageBar = new BoxView()
            {
                HeightRequest = 70,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center
            };

            var symbolIcons = new Label()
            {
                FontSize = 18,
                FontAttributes = FontAttributes.Bold,
                TextColor = App.Current.StyleKit.TextColorOfAccentColor,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            symbolIcons.SetBinding(Label.TextProperty, CreateBinding(x => x.SelectedPet.Id));

            var consultMedicalReport = new ButtonStackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // ButtonStackLayout exposes its inner LabelButton, so the text is set on that label
            // rather than on the layout.
            consultMedicalReport.LabelButton.Text = "Consultar Laudos";

            // Vm is read inside the lambda, so a tap runs whatever
            // NavigateToMedicalReportListCommand the view model holds at that moment, with a null
            // parameter.
            consultMedicalReport.Behaviors.Add(new TapViewBehavior
            {
                Command = new Command(() =>
                {
                    Vm.NavigateToMedicalReportListCommand.Execute(null);
                })
            });

            var backgroundInfoPetImageBar = new Grid()
            {
                BackgroundColor = StyleKit.AccentColor,
                Children =
                {
                    petImageBar,
                    symbolIcons
                }
            };

            var petImageBarGrid = new Grid();
            // A one-cell grid at row 0, column 0 holds the button so it sits as the last child of
            // the details stack.
            petImageBarGrid.Children.Add(consultMedicalReport, 0, 0);

            // One colour shared by every row's icon, description and value, so changing it here
            // recolours them all together.
            var infoColor = Color.Black;
            // Rows appear in this order: Nº Carteirinha, Especie, Raça, Sexo, Pelagem, Data de
            // Nascimento, then a black divider from GenerateLine and the button grid.
            // GenerateLabelWithDescription builds each row from a description, a binding through
            // SelectedPet, an icon glyph, the shared colour and FontHelper's small named size.
            // Only the Pelagem row sets VisibilityBinding, through HasTextToVisibleConverter on
            // SelectedPet.Pelage. DateOfBirth is bound with no converter or format.
            var petIstanceInfo = new StackLayout()
            {
                Padding = 20,
                Spacing = 10,
                Children =
                {
                    GenerateLabelWithDescription(new LabelWithDescriptionCommand()
                    {
                        Description = "Nº Carteirinha: ",
                        BindingValue = CreateBinding(x => x.SelectedPet.Id),
                        IconUnicode = "\uf53c",
                        IconColor = infoColor,
                        DescriptionColor = infoColor,
                        ValueColor = infoColor,
                        DefaultFontSize = FontHelper.GetSize(NamedSize.Small)
                    }),
                    GenerateLabelWithDescription(new LabelWithDescriptionCommand()
                    {
                        Description = "Especie: ",
                        BindingValue = CreateBinding(x => x.SelectedPet.SpecieName),
                        IconUnicode = "\uf6be",
                        IconColor = infoColor,
                        DescriptionColor = infoColor,
                        ValueColor = infoColor,
                        DefaultFontSize = FontHelper.GetSize(NamedSize.Small)
                    }),
                    GenerateLabelWithDescription(new LabelWithDescriptionCommand()
                    {
                        Description = "Raça: ",
                        BindingValue = CreateBinding(x => x.SelectedPet.RaceName),
                        IconUnicode = "\uf6d3",
                        IconColor = infoColor,
                        DescriptionColor = infoColor,
                        ValueColor = infoColor,
                        DefaultFontSize = FontHelper.GetSize(NamedSize.Small)
                    }),
                    GenerateLabelWithDescription(new LabelWithDescriptionCommand()
                    {
                        Description = "Sexo: ",
                        BindingValue = CreateBinding(x => x.SelectedPet.Sex),
                        IconUnicode = "\uf228",
                        IconColor = infoColor,
                        DescriptionColor = infoColor,
                        ValueColor = infoColor,
                        DefaultFontSize = FontHelper.GetSize(NamedSize.Small)
                    }),
                    GenerateLabelWithDescription(new LabelWithDescriptionCommand()
                    {
                        Description = "Pelagem: ",
                        BindingValue = CreateBinding(x => x.SelectedPet.Pelage),
                        IconUnicode = "\uf6f0",
                        VisibilityBinding = CreateBinding(x => x.SelectedPet.Pelage, converter: new HasTextToVisibleConverter(false)),
                        IconColor = infoColor,
                        DescriptionColor = infoColor,
                        ValueColor = infoColor,
                        DefaultFontSize = FontHelper.GetSize(NamedSize.Small)
                    }),
                    GenerateLabelWithDescription(new LabelWithDescriptionCommand()
                    {
                        Description = "Data de Nascimento: ",
                        BindingValue = CreateBinding(x => x.SelectedPet.DateOfBirth),
                        IconUnicode = "\uf073",
                        IconColor = infoColor,
                        DescriptionColor = infoColor,
                        ValueColor = infoColor,
                        DefaultFontSize = FontHelper.GetSize(NamedSize.Small)
                    }),
                    GenerateLine(Color.Black),
                    petImageBarGrid
                }
            };

            // Wrapping the stack in a ScrollView lets the rows and the button scroll when they
            // don't fit the screen height.
            var content = new ScrollView()
            {
                Content = petIstanceInfo
            };

            return content;
        }
    }
}
