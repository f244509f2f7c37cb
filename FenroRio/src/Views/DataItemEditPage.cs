/*
 * Builds, in code, the form for creating or editing one data item: a scrolling stack of framed
 * sections above a fixed save button. OnCreate picks one of two templates from the selected
 * company app. SocialClub gets a shorter, partly inline set of sections, and every other app gets
 * the full list. Each section method creates its controls, binds them to paths on
 * DataItemEditViewModel, and binds its frame's visibility to a view-model flag, so only the
 * sections that fit the current item's kind show. Some sections also read
 * CompanyAppInfo.CompanyAppSelected once, while building, to hide or rearrange parts per app. Taps
 * and saving are routed to view-model commands, and the page itself handles only a few events,
 * such as the discount preview and the checked date and people-count edits.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenroRio.Controls;
using FenroRio.Controls.Extras;
using FenroRio.Extensions;
using System.Windows.Input;
using System.ComponentModel;
using Naylah.Xamarin.Views;
using Naylah.Xamarin.Extensions;
using FenroRio.Helpers;
using System;
using System.Collections.Generic;
using FenroRio.ViewModels;
using FenroRio.Converters;
using FFImageLoading.Forms;

namespace FenroRio.Views
{
    /// <summary>
    /// Page whose whole layout is created in OnCreate from C#. Every binding is typed against
    /// DataItemEditViewModel, and most command references are taken from the Vm property at build
    /// time.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class DataItemEditPage : ContentPageDataBase<DataItemEditViewModel>
    {
        public DataItemEditPage() : base(true)
        {
        }

        /// <summary>
        /// Builds the whole page as a two-row grid. The first row is star-sized, so it takes all
        /// height left over after the second, auto-sized row that holds the save button. The button
        /// therefore stays below the form instead of scrolling with it. Example: on a page 640
        /// units tall with a 50-unit button, the form row gets 590.
        /// </summary>
        public override void OnCreate()
        {
            Title = "Editar Item";

            var mainGrid = new Grid();
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // The template is chosen once, while building. A later change to the selected company
            // app does not rebuild this page's content.
            if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.SocialClub)
            {
                mainGrid.Children.Add(MainClubber(), 0, 0);
            }
            else
            {
                mainGrid.Children.Add(Main(), 0, 0);
            }
            // The save button goes into the second row for both templates, so it is shared and
            // built only here.
            mainGrid.Children.Add(ButtonSave(), 0, 1);

            this.SetContentLoader(mainGrid, FenroRioContentLoader.LoaderType.WhiteSimple);
        }

        #region MainClubber

        /// <summary>
        /// SocialClub template. It builds its own group, sub-group and parent selectors and its own
        /// image picker inline, instead of calling RequireDataSelected and SelectedImageLayout. It
        /// then stacks them with the shared section builders in a fixed order and returns the stack
        /// wrapped by ToScrollView.
        /// </summary>
        private View MainClubber()
        {
            // One parameter object is passed to every label in the group and sub-group rows and to
            // the parent label, so they all get the same bold, word-wrapped, on-accent styling.
            var labelExtra = new CustomLabelParameter
            {
                FontType = FontHelper.FontType.Bold,
                FontColor = CustomLabelColor.OnAccentColor,
                LineBreakMode = LineBreakMode.WordWrap
            };

            var labelGroup = new CustomLabel(labelExtra);
            // A nested binding path. If SelectedGroupParameter or SelectedGroup is null, the
            // binding has no value to show and the label stays empty instead of throwing.
            labelGroup.SetBinding<DataItemEditViewModel>(Label.TextProperty, x => x.SelectedGroupParameter.SelectedGroup.Title);

            var stackLayerGroup = new StackLayout
            {
                Padding = 15,
                BackgroundColor = StyleKit.AccentColor,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new CustomLabel(labelExtra){Text = "Grupo Selecionado: "},
                    labelGroup,
                    new CustomImageIcon(Helpers.Icon.FontAwesomeSolid.ArrowAltCircleDown, IconColor.White)
                },
            };

            // The row's visibility comes from GroupList through HasItemOnListToVisibleConverter,
            // not from whether a group is already selected.
            stackLayerGroup.SetBinding<DataItemEditViewModel>(VisualElement.IsVisibleProperty, x => x.SelectedGroupParameter.GroupList, converter: new HasItemOnListToVisibleConverter());
            // Vm.SelectedGroupCommand is read once, here. The behavior keeps that instance, so
            // replacing the command on the view model later does not reach this row.
            stackLayerGroup.Behaviors.Add(new TapViewBehavior { Command = Vm.SelectedGroupCommand });

            var labelSubGroup = new CustomLabel(labelExtra);
            labelSubGroup.SetBinding<DataItemEditViewModel>(Label.TextProperty, x => x.SelectedSubGroupParameter.SelectedSubGroup.Title);

            var stackLayerSubGroup = new StackLayout
            {
                Padding = 15,
                BackgroundColor = StyleKit.AccentColor,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new CustomLabel(labelExtra){Text = "Sub-Grupo Selecionado: "},
                    labelSubGroup,
                    new CustomImageIcon(Helpers.Icon.FontAwesomeSolid.ArrowAltCircleDown, IconColor.White)
                },
            };

            // Same pattern as the group row, driven by SubGroupList for visibility and
            // SelectedSubGroupCommand for the tap.
            stackLayerSubGroup.SetBinding<DataItemEditViewModel>(VisualElement.IsVisibleProperty, x => x.SelectedSubGroupParameter.SubGroupList, converter: new HasItemOnListToVisibleConverter());
            stackLayerSubGroup.Behaviors.Add(new TapViewBehavior { Command = Vm.SelectedSubGroupCommand });

            // Requests a 75-unit tall preview strip for the selected wide image.
            var imageWide = new CustomImage(false)
            {
                HeightRequest = 75
            };

            imageWide.SetBinding<DataItemEditViewModel>(CachedImage.SourceProperty, vm => vm.WideImageSelected);

            // The wrapper returned by WithPlaceholderIconContent, not imageWide itself, receives
            // the tap behavior and goes into the layout. Tapping the wrapper runs
            // SelectImageCommand.
            var wideBoxView = imageWide.WithPlaceholderIconContent(Helpers.Icon.FontAwesomeSolid.Camera, IconColor.OnPrimaryColor);
            wideBoxView.Behaviors.Add(new TapViewBehavior { Command = Vm.SelectImageCommand });

            // The text is chosen from Vm.IsEdited once, while building. It is not bound, so it
            // will not switch if IsEdited changes after the page exists.
            var labelSelectedImage = new CustomLabel(new CustomLabelParameter
            {
                FontColor = CustomLabelColor.OnAccentColor,
                FontSize = CustomLabelFontSize.Small,
                FontType = FontHelper.FontType.SemiBold,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = Vm.IsEdited ? "Imagem Selecionada" : "Selecione uma imagem"
            });

            var stackSelectedImage = new StackLayout
            {
                Margin = 5,
                BackgroundColor = StyleKit.AccentColor,
                Padding = 5,
                Children =
                {
                    labelSelectedImage,
                    wideBoxView
                }
            };

            // Group and sub-group rows are kept together in one padded block at the top of the
            // SocialClub form.
            var stackLayerMain = new StackLayout
            {
                Padding = 5,
                Children =
                {
                    stackLayerGroup,
                    stackLayerSubGroup
                }
            };

            var labelParent = new CustomLabel(labelExtra);
            // Unlike the group rows, the parent label binds SelectedParentParameter.Title directly
            // and has no fixed caption in front of it.
            labelParent.SetBinding<DataItemEditViewModel>(Label.TextProperty, x => x.SelectedParentParameter.Title);

            var parentImage = new CustomImage();
            parentImage.SetBinding<DataItemEditViewModel>(CachedImage.SourceProperty, x => x.SelectedParentParameter.SelectedParent.MediaImageData.WideImageUri);
            // The same WideImageUri drives both the image source and its visibility through
            // HasTextToVisibleConverter, so the image's visibility follows whether that URI has
            // text.
            parentImage.SetBinding<DataItemEditViewModel>(VisualElement.IsVisibleProperty, x => x.SelectedParentParameter.SelectedParent.MediaImageData.WideImageUri, converter: new HasTextToVisibleConverter());

            var stackLayerParent = new StackLayout
            {
                Margin = 5,
                Padding = 15,
                BackgroundColor = StyleKit.AccentColor,
                Children =
                {
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children =
                        {
                            labelParent,
                            new CustomImageIcon(Helpers.Icon.FontAwesomeSolid.ArrowAltCircleDown, IconColor.OnAccentColor)
                        }
                    },
                    parentImage
                }
            };

            // The whole parent block, image included, takes its visibility from ParentList and
            // runs SelectedParentCommand when tapped.
            stackLayerParent.SetBinding<DataItemEditViewModel>(VisualElement.IsVisibleProperty, x => x.SelectedParentParameter.ParentList, converter: new HasItemOnListToVisibleConverter());
            stackLayerParent.Behaviors.Add(new TapViewBehavior { Command = Vm.SelectedParentCommand });

            // The order of Children is the on-screen order of the SocialClub form. The price and
            // rentable frames both appear here and both edit the view model's InitialPrice.
            var stackLayerMainClubber = new StackLayout
            {
                IsVisible = (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.SocialClub),
                Spacing = 0,
                Children =
                {
                    stackLayerMain,
                    EventExtraInfoLayout(),
                    stackLayerParent,
                    DescriptionInfoLayout(),
                    stackSelectedImage,
                    PriceInfoLayout(),
                    RentableInfoLayout(),
                    IdentityInfoLayout(),
                    PaymentInfoLayout(),
                }
            };

            return stackLayerMainClubber.ToScrollView();
        }
        #endregion MainClubber

        #region Normal Template
        /// <summary>
        /// Full template for every app except SocialClub. It builds every section up front and lets
        /// each frame's visibility binding decide what shows. A change in the view model's flags
        /// therefore switches sections without rebuilding the page. The order of Children is the
        /// on-screen order.
        /// </summary>
        private View Main()
        {
            var stackMain = new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    SelectedImageLayout(),
                    SwitchPersonType(),
                    DescriptionInfoLayout(),
                    CompanyInfoLayout(),
                    PriceInfoLayout(),
                    DiscountPriceInfoLayout(),
                    PriceDescriptionInfoLayout(),
                    ProductExtraInfoLayout(),
                    EventExtraInfoLayout(),
                    InscriptionExtraInfoLayout(),
                    PersonExtraInfoLayout(),
                    RentableInfoLayout(),
                    IdentityInfoLayout(),
                    PaymentInfoLayout(),
                    DeliveryInfoLayout(),
                    PersonBankAccountInfoLayout(),
                    PetInfoLayout(),
                    ExtraInfoLayout(),
                    ButtonPhone()
                }
            };

            return stackMain.ToScrollView();
        }

        /// <summary>
        /// Image picker for the full template, followed by the selector rows from
        /// RequireDataSelected, all on one panel in the primary color.
        /// </summary>
        private View SelectedImageLayout()
        {
            // Same 75-unit preview strip as the SocialClub template, bound to the same
            // WideImageSelected.
            var imageWide = new CustomImage(false)
            {
                HeightRequest = 75
            };

            imageWide.SetBinding<DataItemEditViewModel>(CachedImage.SourceProperty, vm => vm.WideImageSelected);

            var wideBoxView = imageWide.WithPlaceholderIconContent(Helpers.Icon.FontAwesomeSolid.Camera, IconColor.OnPrimaryColor);
            wideBoxView.Behaviors.Add(new TapViewBehavior { Command = Vm.SelectImageCommand });

            // As in the SocialClub template, this text is taken from Vm.IsEdited once and is not
            // bound.
            var labelSelectedImage = new CustomLabel(new CustomLabelParameter
            {
                FontColor = CustomLabelColor.OnAccentColor,
                FontSize = CustomLabelFontSize.Small,
                FontType = FontHelper.FontType.SemiBold,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = Vm.IsEdited ? "Imagem Selecionada" : "Selecione uma imagem"
            });

            var mainStackWide = new StackLayout
            {
                Children =
                {
                    labelSelectedImage,
                    wideBoxView
                }
            };

            var stackLayer = new StackLayout
            {
                Padding = 5,
                BackgroundColor = App.Current.StyleKit.PrimaryColor,
                Children =
                {
                    mainStackWide,
                    RequireDataSelected()
                }
            };

            return stackLayer;
        }

        /// <summary>
        /// Builds the selector rows that attach the item to a group, sub-group, parent and
        /// schedule. Each row shows the current choice and opens a selection on tap. The group,
        /// sub-group and parent rows hide through their list bindings, and the schedule row hides
        /// through ScheduleVisible. Labels here use the Micro size, unlike the SocialClub version.
        /// </summary>
        private View RequireDataSelected()
        {
            var labelExtra = new CustomLabelParameter
            {
                FontType = FontHelper.FontType.Bold,
                FontColor = CustomLabelColor.OnAccentColor,
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = CustomLabelFontSize.Micro
            };

            var labelGroup = new CustomLabel(labelExtra);
            labelGroup.SetBinding<DataItemEditViewModel>(Label.TextProperty, x => x.SelectedGroupParameter.SelectedGroup.Title);

            var stackLayerGroup = new StackLayout
            {
                Padding = 15,
                BackgroundColor = StyleKit.AccentColor,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new CustomLabel(labelExtra){Text = "Grupo Selecionado: "},
                    labelGroup,
                    new CustomImageIcon(Helpers.Icon.FontAwesomeSolid.ArrowAltCircleDown, IconColor.White)
                },
            };

            stackLayerGroup.SetBinding<DataItemEditViewModel>(VisualElement.IsVisibleProperty, x => x.SelectedGroupParameter.GroupList, converter: new HasItemOnListToVisibleConverter());
            stackLayerGroup.Behaviors.Add(new TapViewBehavior { Command = Vm.SelectedGroupCommand });

            var labelSubGroup = new CustomLabel(labelExtra);
            labelSubGroup.SetBinding<DataItemEditViewModel>(Label.TextProperty, x => x.SelectedSubGroupParameter.SelectedSubGroup.Title);

            var stackLayerSubGroup = new StackLayout
            {
                Padding = 15,
                BackgroundColor = StyleKit.AccentColor,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new CustomLabel(labelExtra){Text = "Sub-Grupo Selecionado: "},
                    labelSubGroup,
                    new CustomImageIcon(Helpers.Icon.FontAwesomeSolid.ArrowAltCircleDown, IconColor.White)
                },
            };

            stackLayerSubGroup.SetBinding<DataItemEditViewModel>(VisualElement.IsVisibleProperty, x => x.SelectedSubGroupParameter.SubGroupList, converter: new HasItemOnListToVisibleConverter());
            stackLayerSubGroup.Behaviors.Add(new TapViewBehavior { Command = Vm.SelectedSubGroupCommand });

            var labelParent = new CustomLabel(labelExtra);
            // In this template the parent row shows only its title and arrow, with no parent
            // image, unlike the SocialClub version.
            labelParent.SetBinding<DataItemEditViewModel>(Label.TextProperty, x => x.SelectedParentParameter.Title);

            var stackLayerParent = new StackLayout
            {
                Padding = 15,
                BackgroundColor = StyleKit.AccentColor,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    labelParent,
                    new CustomImageIcon(Helpers.Icon.FontAwesomeSolid.ArrowAltCircleDown, IconColor.OnAccentColor)
                },
            };

            stackLayerParent.SetBinding<DataItemEditViewModel>(VisualElement.IsVisibleProperty, x => x.SelectedParentParameter.ParentList, converter: new HasItemOnListToVisibleConverter());
            stackLayerParent.Behaviors.Add(new TapViewBehavior { Command = Vm.SelectedParentCommand });

            var labelSchedule = new CustomLabel(labelExtra);
            // Shows the selected schedule's Description, where the other rows show a Title.
            labelSchedule.SetBinding<DataItemEditViewModel>(Label.TextProperty, x => x.SelectedScheduleParameter.SelectedSchedule.Description);

            var stackLayerSchedule = new StackLayout
            {
                Padding = 15,
                BackgroundColor = StyleKit.AccentColor,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new CustomLabel(labelExtra){Text = "Horário de Funcionamento: "},
                    labelSchedule,
                    new CustomImageIcon(Helpers.Icon.FontAwesomeSolid.ArrowAltCircleDown, IconColor.OnAccentColor)
                },
            };

            // The schedule row is the only selector here whose visibility is a plain boolean flag
            // rather than a list passed through a converter.
            stackLayerSchedule.SetBinding<DataItemEditViewModel>(VisualElement.IsVisibleProperty, x => x.ScheduleVisible);
            // The schedule row navigates through the view model's NavigationService directly
            // instead of through a view-model command. It creates a new ScheduleListPage on every
            // tap and passes NavigateBackIsNavigatedFrom set to true in the parameter.
            stackLayerSchedule.Behaviors.Add(new TapViewBehavior { Command = new Command(async () => await Vm.NavigationService.NavigateAsync(new ScheduleListPage(), new ScheduleListParameter { NavigateBackIsNavigatedFrom = true })) });

            return new StackLayout
            {
                Children =
                {
                    stackLayerGroup,
                    stackLayerSubGroup,
                    stackLayerParent,
                    stackLayerSchedule
                }
            };
        }

        /// <summary>
        /// Lets the user switch between legal-person and natural-person placeholders. The switch is
        /// not bound to the item, so each time the page is built it starts off, with the
        /// legal-person label. Each toggle asks the view model to reload placeholders.
        /// </summary>
        private View SwitchPersonType()
        {
            var titlePessoaJuridica = "Pessoa Juridica";

            var label = new CustomLabel(new CustomLabelParameter
            {
                FontType = FontHelper.FontType.SemiBold,
                Text = titlePessoaJuridica
            });

            var switchPerson = new Switch
            {
                OnColor = StyleKit.AccentColor
            };

            // The handler captures the label created above, so the text and the view-model call
            // always change together.
            switchPerson.Toggled += (sender, e) =>
            {
                // On shows the natural-person label and passes true to
                // LoadPlaceholderByDataItemType. Off restores the initial label and passes false.
                if (e.Value)
                {
                    label.Text = "Pessoa Física";
                    Vm.LoadPlaceholderByDataItemType(true);
                }
                else
                {
                    label.Text = titlePessoaJuridica;
                    Vm.LoadPlaceholderByDataItemType(false);
                }
            };

            var stack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    switchPerson,
                    label
                }
            };

            var frame = new CustomFrame(stack);

            // The whole switch frame shows only while the current item is a company or department.
            frame.SetBinding<DataItemEditViewModel>(View.IsVisibleProperty, vm => vm.CurrentNewDataItem.IsCompanyOrDepartment);

            return frame;
        }

        /// <summary>
        /// Title, subtitle and body inputs, bound two-way to CurrentNewDataItem.Description. Their
        /// hints come from the view model, so they can differ by item kind. Return on the title
        /// moves focus to the subtitle, and Return on the subtitle moves focus to the body editor.
        /// </summary>
        private View DescriptionInfoLayout()
        {
            var entryTitle = new CustomEntry
            {
                ReturnType = ReturnType.Next
            };

            entryTitle.SetBinding<DataItemEditViewModel>(Entry.TextProperty, vm => vm.CurrentNewDataItem.Description.Title, BindingMode.TwoWay);

            // TitleDescription is passed as the initial hint and is also bound to HintProperty
            // below, so the hint keeps following the view model after the page is built.
            var titleInputLayout = new CustomSfTextInputLayout(entryTitle, Vm.TitleDescription, 0)
            {
                HelperText = "Nome que aparecerá para os clientes *"
            };

            titleInputLayout.SetBinding<DataItemEditViewModel>(Syncfusion.XForms.TextInputLayout.SfTextInputLayout.HintProperty, vm => vm.TitleDescription);

            // Title and subtitle each have their own visibility flag. The body input has none, so
            // it shows whenever the frame does.
            titleInputLayout.SetBinding<DataItemEditViewModel>(View.IsVisibleProperty, x => x.TitleVisible);

            var entrySubtitle = new CustomEntry
            {
                ReturnType = ReturnType.Next
            };

            entrySubtitle.SetBinding<DataItemEditViewModel>(Entry.TextProperty, vm => vm.CurrentNewDataItem.Description.SubTitle, BindingMode.TwoWay);

            var subTitleInputLayout = new CustomSfTextInputLayout(entrySubtitle, Vm.SubTitleDescription, 0);

            subTitleInputLayout.SetBinding<DataItemEditViewModel>(Syncfusion.XForms.TextInputLayout.SfTextInputLayout.HintProperty, vm => vm.SubTitleDescription);

            subTitleInputLayout.SetBinding<DataItemEditViewModel>(View.IsVisibleProperty, x => x.SubTitleVisible);

            var entryBody = new CustomEditor(NamedSize.Medium, FontHelper.FontType.Regular);

            entryBody.SetBinding<DataItemEditViewModel>(Editor.TextProperty, vm => vm.CurrentNewDataItem.Description.Body, BindingMode.TwoWay);

            var entryBodyInputLayout = new CustomSfTextInputLayout(entryBody, "", 0)
            {
                HelperText = "Opcional"
            };

            // The body's hint is bound to Placeholder.Description, while its fixed helper text
            // marks it as optional.
            entryBodyInputLayout.SetBinding<DataItemEditViewModel>(Syncfusion.XForms.TextInputLayout.SfTextInputLayout.HintProperty, vm => vm.Placeholder.Description);

            // The focus chain is set only after entryBody exists, because each command captures
            // the control that should receive focus next.
            entryTitle.ReturnCommand = new Command(() => entrySubtitle.Focus());
            entrySubtitle.ReturnCommand = new Command(() => entryBody.Focus());

            var descriptionLayout = new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    titleInputLayout,
                    subTitleInputLayout,
                    entryBodyInputLayout,
                }
            };

            var descritionFrame = new CustomFrame(descriptionLayout, "Descrição", false, Helpers.Icon.FontAwesomeSolid.List);

            // The whole frame hides when DescriptionLayoutVisible is false, whatever the title and
            // subtitle flags say.
            descritionFrame.SetBinding<DataItemEditViewModel>(View.IsVisibleProperty, vm => vm.DescriptionLayoutVisible);

            return descritionFrame;
        }

        /// <summary>
        /// A single document-number field for company items, bound two-way to
        /// Company.DocumentNumber, with its hint taken from DocumentPlaceholder.
        /// </summary>
        private View CompanyInfoLayout()
        {
            var entryCompany = new CustomEntry
            {
                ReturnType = ReturnType.Next
            };

            entryCompany.SetBinding<DataItemEditViewModel>(CustomEntry.TextProperty, vm => vm.CurrentNewDataItem.Company.DocumentNumber, BindingMode.TwoWay);

            var entryCompanyInputLayout = new CustomSfTextInputLayout(entryCompany, "");

            entryCompanyInputLayout.SetBinding<DataItemEditViewModel>(Syncfusion.XForms.TextInputLayout.SfTextInputLayout.HintProperty, vm => vm.DocumentPlaceholder);

            var companyLayout = new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    entryCompanyInputLayout,
                }
            };

            var companyFrame = new CustomFrame(companyLayout, "Documento", false, Helpers.Icon.FontAwesomeSolid.Fingerprint);

            companyFrame.SetBinding<DataItemEditViewModel>(View.IsVisibleProperty, vm => vm.DescriptionLayoutVisible);
            // Both calls target IsVisibleProperty. In Xamarin.Forms a later SetBinding on the same
            // property replaces the earlier one, so the frame follows
            // CurrentNewDataItem.IsCompany.
            companyFrame.SetBinding<DataItemEditViewModel>(View.IsVisibleProperty, x => x.CurrentNewDataItem.IsCompany);

            return companyFrame;
        }

        /// <summary>
        /// Price entry bound two-way to the view model's InitialPrice, not to the item's Price,
        /// through ValueFormatAsCurrencyConverter with the C format. RentableInfoLayout binds the
        /// same property, so when both frames are visible they edit one value.
        /// </summary>
        private View PriceInfoLayout()
        {
            var entryPrice = new CustomEntry
            {
                Keyboard = Keyboard.Numeric,
                ReturnType = ReturnType.Next
            };

            entryPrice.SetBinding<DataItemEditViewModel>(Entry.TextProperty, vm => vm.InitialPrice, BindingMode.TwoWay, converter: new ValueFormatAsCurrencyConverter(), stringFormat: "C");

            var priceInputLayout = new CustomSfTextInputLayout(entryPrice, "");
            // The hint comes from Placeholder.Price, which PriceDescriptionInfoLayout also uses as
            // its caption.
            priceInputLayout.SetBinding<DataItemEditViewModel>(Syncfusion.XForms.TextInputLayout.SfTextInputLayout.HintProperty, vm => vm.Placeholder.Price);

            var priceFrame = new CustomFrame(priceInputLayout, "Preço", false, Helpers.Icon.FontAwesomeSolid.MoneyBill);

            priceFrame.SetBinding<DataItemEditViewModel>(View.IsVisibleProperty, vm => vm.PriceLayoutVisible);

            return priceFrame;
        }

        /// <summary>
        /// Percent discount entry with a live preview label. The entry is bound to DiscountPercent.
        /// The preview is computed only on this page, from a fixed base price, and is never written
        /// to the view model.
        /// </summary>
        private View DiscountPriceInfoLayout()
        {
            // Base amount used only to build the preview sentence. It is not read from the item's
            // price.
            int priceSimulate = 10;

            // Starts with empty text. Only the TextChanged handler below shows or hides it.
            var simulate = new CustomLabel(new CustomLabelParameter
            {
                Text = ""
            });

            var percentDiscount = new CustomEntry(new CustomEntryParameter())
            {
                Keyboard = Keyboard.Numeric,
                MaxLength = 2
            };

            percentDiscount.SetBinding<DataItemEditViewModel>(Entry.TextProperty, vm => vm.DiscountPercent);

            percentDiscount.Focused += (sender, e) =>
            {
                // Entering the field clears it so a new percentage is typed from scratch. Clearing
                // the text raises TextChanged, which then hides the preview.
                if (e != null && e.IsFocused)
                {
                    percentDiscount.Text = "";
                }
            };

            percentDiscount.TextChanged += (sender, e) =>
            {
                // Empty text and a single 0 both mean no discount to show, so the preview is
                // cleared and hidden. The null-conditional check keeps a null event argument on
                // this path.
                if (string.IsNullOrEmpty(e?.NewTextValue) || e.NewTextValue.Equals("0"))
                {
                    simulate.Text = "";
                    simulate.IsVisible = false;
                    return;
                }

                int discount;
                // Text that does not parse as an int, such as one containing a decimal separator,
                // also hides the preview.
                if (!int.TryParse(e.NewTextValue, out discount))
                {
                    simulate.Text = "";
                    simulate.IsVisible = false;
                    return;
                }

                // Divides by 100.0 so the result keeps its fraction. Example: typing 15 gives 10 ×
                // 15 / 100.0 = 1.5.
                double discountValue = (priceSimulate * discount) / 100.0;

                // Both amounts use the C format of the current culture, and the embedded line
                // break puts the heading on its own line. Example: for 15 the text shows 10 and
                // 1.5 as currency amounts.
                simulate.Text = $"Simulação: \nA cada {priceSimulate.ToString("C")} -> {discountValue.ToString("C")} de desconto.";

                simulate.IsVisible = true;
            };

            var percentDiscountInputLayout = new CustomSfTextInputLayout(percentDiscount, "Informe um número de desconto de até 30%", 2)
            {
                HelperText = "Aumente suas vendas oferecendo um desconto de até 30% para seus clientes, este número será exibido sobre o seu estabelecimento na tela inicial, assim ganhando um grande destaque.  \n\nO desconto será aplicado no final de cada pedido."
            };

            var percentDiscountLayout = new StackLayout
            {
                Children =
                {
                    simulate,
                    percentDiscountInputLayout,
                }
            };

            var percentDiscountfFrame = new CustomFrame(percentDiscountLayout, "Desconto em % (de 5% até 30%): ", false, Helpers.Icon.FontAwesomeSolid.Heart);
            // TelmeLin never shows the discount. Every other app shows it only for company items.
            if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.TelmeLin)
            {
                percentDiscountfFrame.IsVisible = false;
            }
            else
            {
                percentDiscountfFrame.SetBinding<DataItemEditViewModel>(View.IsVisibleProperty, vm => vm.CurrentNewDataItem.IsCompany);
            }

            return percentDiscountfFrame;
        }

        /// <summary>
        /// Read-only price line, with the placeholder text on the left and the item's
        /// Price.InitialPrice on the right. Unlike PriceInfoLayout, it reads the item's own price
        /// rather than the view model's InitialPrice.
        /// </summary>
        private View PriceDescriptionInfoLayout()
        {
            var label = new CustomLabel();
            label.SetBinding<DataItemEditViewModel>(Label.TextProperty, vm => vm.Placeholder.Price);

            var labelPrice = new CustomLabel();
            // Binds in the default mode with the same currency converter and C format as the
            // editable price.
            labelPrice.SetBinding<DataItemEditViewModel>(Label.TextProperty, vm => vm.CurrentNewDataItem.Price.InitialPrice, BindingMode.Default, converter: new ValueFormatAsCurrencyConverter(), stringFormat: "C");

            var priceLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    label,
                    labelPrice
                }
            };

            var priceFrame = new CustomFrame(priceLayout, "Preço", false, Helpers.Icon.FontAwesomeSolid.MoneyBillAlt);

            priceFrame.SetBinding<DataItemEditViewModel>(View.IsVisibleProperty, vm => vm.PriceDescriptionLayoutVisible);

            return priceFrame;
        }

        /// <summary>
        /// Product fields bound two-way to Description.Characteristics and to Product. Return moves
        /// from brand to line to unit. The characteristics editor is not part of that chain, and
        /// the unit entry has no Return command.
        /// </summary>
        private View ProductExtraInfoLayout()
        {
            var entryCharacteristics = new CustomEditor(NamedSize.Medium, FontHelper.FontType.Regular);

            entryCharacteristics.SetBinding<DataItemEditViewModel>(Editor.TextProperty, vm => vm.CurrentNewDataItem.Description.Characteristics, BindingMode.TwoWay);

            var entryCharacteristicsInputLayout = new CustomSfTextInputLayout(entryCharacteristics, "Características", 0);

            var entryMark = new CustomEntry
            {
                ReturnType = ReturnType.Next,

            };

            entryMark.SetBinding<DataItemEditViewModel>(Entry.TextProperty, vm => vm.CurrentNewDataItem.Product.Mark, BindingMode.TwoWay);

            var entryMarkimputLayout = new CustomSfTextInputLayout(entryMark, "Marca", 0);

            var entryMarkLine = new CustomEntry
            {
                ReturnType = ReturnType.Next,

            };

            entryMarkLine.SetBinding<DataItemEditViewModel>(Entry.TextProperty, vm => vm.CurrentNewDataItem.Product.MarkLine, BindingMode.TwoWay);

            var entryMarkLineInputLayout = new CustomSfTextInputLayout(entryMarkLine, "Linha", 0);

            var entryUnity = new CustomEntry();

            entryUnity.SetBinding<DataItemEditViewModel>(Entry.TextProperty, vm => vm.CurrentNewDataItem.Product.Unity, BindingMode.TwoWay);

            var entryUnityInputLayout = new CustomSfTextInputLayout(entryUnity, "Unidade", 0);

            var productLayout = new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    entryCharacteristicsInputLayout,
                    entryMarkimputLayout,
                    entryMarkLineInputLayout,
                    entryUnityInputLayout,

                }
            };

            entryMark.ReturnCommand = new Command(() => entryMarkLine.Focus());
            entryMarkLine.ReturnCommand = new Command(() => entryUnity.Focus());

            var frameProduct = new CustomFrame(productLayout, "Informações do Produto", false, Helpers.Icon.FontAwesomeSolid.List);

            // Shown only for product items.
            frameProduct.SetBinding<DataItemEditViewModel>(View.IsVisibleProperty, vm => vm.CurrentNewDataItem.IsProduct);

            return frameProduct;
        }

        /// <summary>
        /// Event date, start time, duration, privacy and expected number of people. The date and
        /// time pickers are enabled only while IsNew is true. Changing the date and focusing the
        /// people count both first await Vm.ValidateChangeParent, and the edit is undone or blocked
        /// when it returns false.
        /// </summary>
        private View EventExtraInfoLayout()
        {
            // DateTime.Now is only the picker's starting value. The two-way binding below writes
            // CurrentDataItemDateInfo.Date into it.
            var eventDate = new CustomDatePicker(DateTime.Now);

            eventDate.SetBinding<DataItemEditViewModel>(DatePicker.DateProperty, vm => vm.CurrentDataItemDateInfo.Date, mode: BindingMode.TwoWay);
            eventDate.SetBinding<DataItemEditViewModel>(VisualElement.IsEnabledProperty, vm => vm.IsNew);

            eventDate.DateSelected += async (object sender, DateChangedEventArgs e) =>
            {
                if (e == null)
                    return;

                // Compares against DateSelected, a separate property from the bound Date. The
                // revert path below sets DateSelected so that a re-raised event can be recognised
                // and ignored.
                DateTime oldDate = Vm.CurrentDataItemDateInfo.DateSelected;

                if (e.NewDate == oldDate)
                    return;

                // The handler is async, so the picker already shows NewDate while
                // ValidateChangeParent runs. When the change is approved, NewDate is assigned
                // again, which leaves the picker as it is.
                if (await Vm.ValidateChangeParent())
                {
                    eventDate.Date = e.NewDate;
                }
                else
                {
                    // DateSelected must be reset before Date. Setting Date raises DateSelected
                    // again with OldDate as the new date, and the equality check above then stops
                    // the handler from asking a second time. Example: the picker is on the 5th,
                    // the user picks the 10th and validation refuses. DateSelected becomes the
                    // 5th, then Date becomes the 5th, and the re-raised event sees 5th equal to
                    // 5th and returns.
                    Vm.CurrentDataItemDateInfo.DateSelected = e.OldDate;
                    eventDate.Date = e.OldDate;
                    return;
                }
            };

            var eventTimeInit = new CustomTimePicker();

            // The start time and duration bind the same CurrentDataItemDateInfo properties as the
            // inscription frame's time pickers.
            eventTimeInit.SetBinding<DataItemEditViewModel>(TimePicker.TimeProperty, vm => vm.CurrentDataItemDateInfo.HourInitial, mode: BindingMode.TwoWay);
            eventTimeInit.SetBinding<DataItemEditViewModel>(VisualElement.IsEnabledProperty, vm => vm.IsNew);

            var eventDuration = new CustomTimePicker();

            eventDuration.SetBinding<DataItemEditViewModel>(TimePicker.TimeProperty, vm => vm.CurrentDataItemDateInfo.Duration, mode: BindingMode.TwoWay);
            eventDuration.SetBinding<DataItemEditViewModel>(VisualElement.IsEnabledProperty, vm => vm.IsNew);

            var privateCheck = new CustomCheckBox
            {
                CheckedText = "Privado",
                UncheckedText = "Público",
            };

            privateCheck.SetBinding<DataItemEditViewModel>(Naylah.Xamarin.Controls.Buttons.CheckBox.CheckedProperty, vm => vm.CurrentNewDataItem.Event.IsPrivate, BindingMode.TwoWay);

            var entryQuantityPeoplePreview = new CustomEntry(null)
            {
                Placeholder = "Qtde Prevista de Pessoas",
                Keyboard = Keyboard.Numeric,
                ReturnType = ReturnType.Next
            };

            // On focus, ValidateChangeParent is awaited first. If it approves, the expected count
            // is reset to 0 and the text is cleared for a new number. If it refuses, focus is
            // dropped so the field cannot be edited.
            entryQuantityPeoplePreview.Focused += async (sender, e) =>
            {
                if (e != null && e.IsFocused)
                {
                    if (await Vm.ValidateChangeParent())
                    {
                        Vm.CurrentNewDataItem.Event.ExpectedNumberPeople = 0;
                        entryQuantityPeoplePreview.Text = "";
                    }
                    else
                    {
                        entryQuantityPeoplePreview.Unfocus();
                    }
                }
            };

            // Two-way binding between the entry text and the numeric ExpectedNumberPeople property
            // on the item's Event.
            entryQuantityPeoplePreview.SetBinding<DataItemEditViewModel>(CustomEntry.TextProperty, vm => vm.CurrentNewDataItem.Event.ExpectedNumberPeople, BindingMode.TwoWay);

            var stackEntryQuantityPeoplePreview = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    new CustomSfTextInputLayout (entryQuantityPeoplePreview, "Qtd Prevista de Pessoas", 7)
                }
            };

            // Return on the people count moves focus to the privacy checkbox.
            entryQuantityPeoplePreview.ReturnCommand = new Command(() => privateCheck.Focus());

            var eventTimeLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Children =
                {
                    new CustomLabel { Text = " às *"},
                    eventTimeInit
                },
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            var durationLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Children =
                {
                    new CustomLabel { Text = " Duração *"},
                    eventDuration
                },
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            var timeLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    eventTimeLayout,
                    durationLayout
                },
            };

            // Starts with only the date column. The time pickers are then either added beside it
            // or placed under it, depending on the app.
            var withoutTimeLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        Children =
                        {
                            new CustomLabel { Text = "Data *"},
                            eventDate
                        },
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                    }
                }
            };

            // The second row is a grid where the people count takes one star and privacy takes
            // half a star, so the count gets two thirds of the width. Example: with 300 units
            // free, ignoring column spacing, the count gets 200 and privacy gets 100.
            var stackLayer = new StackLayout
            {
                Children =
                {
                    withoutTimeLayout,
                    new Grid
                    {
                        ColumnDefinitions =
                        {
                            new ColumnDefinition{Width = GridLength.Star},
                            new ColumnDefinition{Width = new GridLength (.5, GridUnitType.Star)}
                        },
                        Children =
                        {
                            { stackEntryQuantityPeoplePreview , 0, 0 },
                            {
                                new StackLayout
                                {
                                    Children =
                                    {
                                        new CustomLabel(new CustomLabelParameter {Text = "Privacidade"}),
                                        privateCheck
                                    }
                                }, 1 ,0}
                        }
                    }
                }
            };

            // TelmeLin puts the time pickers on their own row under the date, at index 1. The
            // other apps place them beside the date on the same row.
            if (CompanyAppInfo.CompanyAppSelected != CompanyAppInfo.CompanyApp.TelmeLin)
            {
                withoutTimeLayout.Children.Add(timeLayout);
            }
            else
            {
                stackLayer.Children.Insert(1, timeLayout);
            }

            var frameEvent = new CustomFrame(stackLayer, "Informações do Evento", false, Helpers.Icon.FontAwesomeSolid.CalendarAlt);

            // Shown only for event items.
            frameEvent.SetBinding<DataItemEditViewModel>(View.IsVisibleProperty, vm => vm.CurrentNewDataItem.IsEvent);

            return frameEvent;
        }

        /// <summary>
        /// Inscription start and end dates, start and end times, and slot count. It binds the same
        /// CurrentDataItemDateInfo properties as the event frame (Date, HourInitial and Duration)
        /// plus EndDate, so both frames edit one set of values. All pickers are enabled only while
        /// IsNew is true, and no change here goes through ValidateChangeParent.
        /// </summary>
        private View InscriptionExtraInfoLayout()
        {
            var startDate = new CustomDatePicker(DateTime.Now);

            startDate.SetBinding<DataItemEditViewModel>(DatePicker.DateProperty, vm => vm.CurrentDataItemDateInfo.Date, mode: BindingMode.TwoWay);
            startDate.SetBinding<DataItemEditViewModel>(VisualElement.IsEnabledProperty, vm => vm.IsNew);

            var endDate = new CustomDatePicker(DateTime.Now);

            endDate.SetBinding<DataItemEditViewModel>(DatePicker.DateProperty, vm => vm.CurrentDataItemDateInfo.EndDate, mode: BindingMode.TwoWay);
            endDate.SetBinding<DataItemEditViewModel>(VisualElement.IsEnabledProperty, vm => vm.IsNew);

            var startInresctionTimePicket = new CustomTimePicker();

            startInresctionTimePicket.SetBinding<DataItemEditViewModel>(TimePicker.TimeProperty, vm => vm.CurrentDataItemDateInfo.HourInitial, mode: BindingMode.TwoWay);
            startInresctionTimePicket.SetBinding<DataItemEditViewModel>(VisualElement.IsEnabledProperty, vm => vm.IsNew);

            var endInresctionTimePicket = new CustomTimePicker();

            // The second time picker, captioned as the end time, is bound to
            // CurrentDataItemDateInfo.Duration.
            endInresctionTimePicket.SetBinding<DataItemEditViewModel>(TimePicker.TimeProperty, vm => vm.CurrentDataItemDateInfo.Duration, mode: BindingMode.TwoWay);
            endInresctionTimePicket.SetBinding<DataItemEditViewModel>(VisualElement.IsEnabledProperty, vm => vm.IsNew);

            var quantitySlots = new CustomEntry(null)
            {
                Placeholder = "Número de vagas",
                Keyboard = Keyboard.Numeric,
                ReturnType = ReturnType.Next
            };

            // Slot count is bound two-way to Inscription.Capacity. It has a Next return key but no
            // Return command.
            quantitySlots.SetBinding<DataItemEditViewModel>(CustomEntry.TextProperty, vm => vm.CurrentNewDataItem.Inscription.Capacity, BindingMode.TwoWay);

            var stackQuantitySlots = new StackLayout
            {
                Children =
                {
                    new CustomLabel {Text = "Número de vagas"},
                    quantitySlots
                }
            };

            var stackQuantitySlotsLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    stackQuantitySlots
                }
            };

            var inscriptionTimeLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        Children =
                        {
                            new CustomLabel {Text = " Horário de início *"},
                            startInresctionTimePicket
                        },
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                    },
                    new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        Children =
                        {
                            new CustomLabel {Text = " Horário de término *"},
                            endInresctionTimePicket
                        },
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                    }
                }
            };

            var startInsctionPicketLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        Children =
                        {
                            new CustomLabel {Text = "Data Inicial *"},
                            startDate,
                        },
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                    },
                    new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        Children =
                        {
                            new CustomLabel {Text = "Data Final*: "},
                            endDate,
                        },
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                    }
                }
            };

            var stackLayer = new StackLayout
            {
                Children =
                {
                    startInsctionPicketLayout,
                    stackQuantitySlotsLayout
                }
            };

            // Same layout split as events: TelmeLin gets the times on their own row at index 1,
            // the other apps get them beside the dates.
            if (CompanyAppInfo.CompanyAppSelected != CompanyAppInfo.CompanyApp.TelmeLin)
            {
                startInsctionPicketLayout.Children.Add(inscriptionTimeLayout);
            }
            else
            {
                stackLayer.Children.Insert(1, inscriptionTimeLayout);
            }

            var frameInscription = new CustomFrame(stackLayer, "Informações da Solicitação");

            // Shown only for inscription items.
            frameInscription.SetBinding<DataItemEditViewModel>(View.IsVisibleProperty, vm => vm.CurrentNewDataItem.IsInscription);

            return frameInscription;
        }

        /// <summary>
        /// Rental price, person capacity and parking. The price shares the view model's
        /// InitialPrice with PriceInfoLayout. The frame is driven by the view model's IsRentable,
        /// not by a flag on the item.
        /// </summary>
        private View RentableInfoLayout()
        {
            var entryCapacity = new CustomEntry(null)
            {
                Keyboard = Keyboard.Numeric,
                ReturnType = ReturnType.Next
            };

            // The capacity and parking bindings pass no mode, so each uses its target property's
            // default mode.
            entryCapacity.SetBinding<DataItemEditViewModel>(CustomEntry.TextProperty, vm => vm.CurrentNewDataItem.Property.Capacity.PersonCapacity);

            var entryPrice = new CustomEntry(null)
            {
                Keyboard = Keyboard.Numeric,
                Placeholder = "Preço do aluguel",
                ReturnType = ReturnType.Next
            };

            entryPrice.SetBinding<DataItemEditViewModel>(Entry.TextProperty, vm => vm.InitialPrice, BindingMode.TwoWay, converter: new ValueFormatAsCurrencyConverter(), stringFormat: "C");

            var switchParking = new CustomCheckBox
            {
                CheckedText = "Possui Estacionamento",
                UncheckedText = "Não Possui Estacionamento",
            };

            switchParking.SetBinding<DataItemEditViewModel>(Naylah.Xamarin.Controls.Buttons.CheckBox.CheckedProperty, vm => vm.CurrentNewDataItem.Property.HasParking);

            // Return moves from capacity to price and then to parking. The price input is laid out
            // first in the row, so keyboard order on this row runs from the second field back to
            // the first.
            entryCapacity.ReturnCommand = new Command(() => entryPrice.Focus());
            entryPrice.ReturnCommand = new Command(() => switchParking.Focus());

            var stackLayer = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new CustomSfTextInputLayout(entryPrice, "Preço"),
                    new CustomSfTextInputLayout(entryCapacity, "Cap. de Pessoas"),
                }
            };

            // Two auto-sized rows: price and capacity side by side on top, and the parking
            // checkbox below.
            var gridRentable = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto},
                    new RowDefinition { Height = GridLength.Auto }
                },
                Children =
                {
                    { stackLayer, 0, 0 },
                    { switchParking, 0, 1 }
                }
            };

            var frameRentable = new CustomFrame(gridRentable, "Informações para Aluguel");

            // Shown only while the view model reports the item as rentable.
            frameRentable.SetBinding<DataItemEditViewModel>(View.IsVisibleProperty, vm => vm.IsRentable);

            return frameRentable;
        }


        /// <summary>
        /// Five payment-method checkboxes, each bound with the default mode to one flag on
        /// CurrentNewDataItem.PaymentInfo.
        /// </summary>
        private View PaymentInfoLayout()
        {
            var switchCreditCard = new CustomCheckBox
            {
                CheckedText = "Aceita Cartão de Crédito",
                UncheckedText = "Não Aceita Cartão de Crédito",
            };

            switchCreditCard.SetBinding<DataItemEditViewModel>(Naylah.Xamarin.Controls.Buttons.CheckBox.CheckedProperty, vm => vm.CurrentNewDataItem.PaymentInfo.AcceptsCreditCard);

            var switchDebitCard = new CustomCheckBox
            {
                CheckedText = "Aceita Cartão de Débito",
                UncheckedText = "Não Aceita Cartão de Débito",
            };

            switchDebitCard.SetBinding<DataItemEditViewModel>(Naylah.Xamarin.Controls.Buttons.CheckBox.CheckedProperty, vm => vm.CurrentNewDataItem.PaymentInfo.AcceptsDebitCard);

            var switchFood = new CustomCheckBox
            {
                CheckedText = "Aceita Vale Refeição",
                UncheckedText = "Não Aceita Vale Refeição",
            };

            switchFood.SetBinding<DataItemEditViewModel>(Naylah.Xamarin.Controls.Buttons.CheckBox.CheckedProperty, vm => vm.CurrentNewDataItem.PaymentInfo.AcceptTicketFood);

            var switchFoodMeal = new CustomCheckBox
            {
                CheckedText = "Aceita Vale Alimentação",
                UncheckedText = "Não Aceita Vale Alimentação",
            };

            switchFoodMeal.SetBinding<DataItemEditViewModel>(Naylah.Xamarin.Controls.Buttons.CheckBox.CheckedProperty, vm => vm.CurrentNewDataItem.PaymentInfo.AcceptMealTicket);

            var switchMoney = new CustomCheckBox
            {
                CheckedText = "Aceita Dinheiro",
                UncheckedText = "Não Aceita Dinheiro",
            };

            switchMoney.SetBinding<DataItemEditViewModel>(Naylah.Xamarin.Controls.Buttons.CheckBox.CheckedProperty, vm => vm.CurrentNewDataItem.PaymentInfo.AcceptMoney);

            // On screen, money comes first, then the two card types, then the two voucher types,
            // which differs from the order in which they are created above.
            var paymentLayout = new StackLayout
            {
                Children =
                {
                    switchMoney,
                    switchCreditCard,
                    switchDebitCard,
                    switchFood,
                    switchFoodMeal,
                }
            };

            var paymentFrame = new CustomFrame(paymentLayout, "Formas de Pagamentos", false, Helpers.Icon.FontAwesomeSolid.CreditCard);

            // SocialClub and TelmeLin never show payment methods. Every other app shows them only
            // for company items.
            switch (CompanyAppInfo.CompanyAppSelected)
            {
                case CompanyAppInfo.CompanyApp.SocialClub:
                case CompanyAppInfo.CompanyApp.TelmeLin:
                    paymentFrame.IsVisible = false;
                    break;
                default:
                    paymentFrame.SetBinding<DataItemEditViewModel>(View.IsVisibleProperty, vm => vm.CurrentNewDataItem.IsCompany);
                    break;
            }

            return paymentFrame;
        }

        /// <summary>
        /// A single in-hands pickup flag on DeliveryInfo. Visibility follows the same per-app rule
        /// as payments: hidden for SocialClub and TelmeLin, and otherwise tied to IsCompany.
        /// </summary>
        private View DeliveryInfoLayout()
        {
            var switchDelivery = new CustomCheckBox
            {
                CheckedText = "Permite Retirada em Mãos",
                UncheckedText = "Não Permite Retirada em Mãos"
            };

            switchDelivery.SetBinding<DataItemEditViewModel>(Naylah.Xamarin.Controls.Buttons.CheckBox.CheckedProperty, vm => vm.CurrentNewDataItem.DeliveryInfo.InHands);

            var deliveryLayout = new StackLayout
            {
                Children =
                {
                    switchDelivery
                }
            };

            var deliveryFrame = new CustomFrame(deliveryLayout, "Formas de Entregas", false, Helpers.Icon.FontAwesomeSolid.TruckLoading);

            switch (CompanyAppInfo.CompanyAppSelected)
            {
                case CompanyAppInfo.CompanyApp.SocialClub:
                case CompanyAppInfo.CompanyApp.TelmeLin:
                    deliveryFrame.IsVisible = false;
                    break;
                default:
                    deliveryFrame.SetBinding<DataItemEditViewModel>(View.IsVisibleProperty, vm => vm.CurrentNewDataItem.IsCompany);
                    break;
            }

            return deliveryFrame;
        }

        /// <summary>
        /// Internal code field bound two-way to IdentificationCode.Code. It is shown only for
        /// product items, the same flag that drives the product frame.
        /// </summary>
        private View IdentityInfoLayout()
        {
            var entryIdentity = new CustomEntry();

            entryIdentity.SetBinding<DataItemEditViewModel>(Entry.TextProperty, vm => vm.CurrentNewDataItem.IdentificationCode.Code, BindingMode.TwoWay);

            var plateInputLayout = new CustomSfTextInputLayout(entryIdentity, "Código Interno");

            var layoutIdentity = new StackLayout
            {
                Children =
                {
                    plateInputLayout,
                }
            };

            var frameIdentity = new CustomFrame(layoutIdentity, "Informações do Item", false, Helpers.Icon.FontAwesomeSolid.Barcode);

            frameIdentity.SetBinding<DataItemEditViewModel>(View.IsVisibleProperty, vm => vm.CurrentNewDataItem.IsProduct);

            return frameIdentity;
        }

        /// <summary>
        /// Availability checkbox inside a frame shown only while CurrentNewDataItem.IsEdit is true.
        /// When bound, checked means IsDisabled is true, and the captions describe the item as
        /// hidden from users.
        /// </summary>
        private View ExtraInfoLayout()
        {
            var switchUnavaliable = new CustomCheckBox
            {
                CheckedText = "Item Indisponível (Invísivel para os usuários)",
                UncheckedText = "Item Disponível (Vísivel para os usuários)",
            };

            // For TelmeLin the checkbox is hidden and never bound, so this screen leaves
            // IsDisabled untouched.
            if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.TelmeLin)
            {
                switchUnavaliable.IsVisible = false;
            }
            else
            {
                switchUnavaliable.SetBinding<DataItemEditViewModel>(Naylah.Xamarin.Controls.Buttons.CheckBox.CheckedProperty, vm => vm.CurrentNewDataItem.IsDisabled);
            }

            var extraLayout = new StackLayout
            {
                Children =
                {
                    switchUnavaliable
                }
            };

            var frameExtra = new CustomFrame(extraLayout, "Outras Informações", false, Helpers.Icon.FontAwesomeSolid.Info);

            // The frame still shows for TelmeLin when IsEdit is true, but its only child is hidden
            // there.
            frameExtra.SetBinding<DataItemEditViewModel>(View.IsVisibleProperty, vm => vm.CurrentNewDataItem.IsEdit);

            return frameExtra;
        }

        /// <summary>
        /// Name, CPF and email for person items. Return moves from first name to last name to CPF
        /// to email. Email binds to CurrentNewDataItem.Contact, and the other fields bind to
        /// Person.
        /// </summary>
        private View PersonExtraInfoLayout()
        {
            var entryFirstName = new CustomEntry
            {
                ReturnType = ReturnType.Next
            };

            entryFirstName.SetBinding<DataItemEditViewModel>(Entry.TextProperty, vm => vm.CurrentNewDataItem.Person.FirstName, mode: BindingMode.TwoWay);

            var entryLastName = new CustomEntry
            {
                ReturnType = ReturnType.Next
            };

            entryLastName.SetBinding<DataItemEditViewModel>(Entry.TextProperty, vm => vm.CurrentNewDataItem.Person.LastName, mode: BindingMode.TwoWay);

            var entryCpf = new CustomEntry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Placeholder = "CPF",
                ReturnType = ReturnType.Next,
                Keyboard = Keyboard.Numeric
            };

            entryCpf.SetBinding<DataItemEditViewModel>(Entry.TextProperty, vm => vm.CurrentNewDataItem.Person.DocumentIdentity.Cpf, mode: BindingMode.TwoWay);

            var entryEmail = new CustomEntry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Placeholder = "Email",
                ReturnType = ReturnType.Next,
                Keyboard = Keyboard.Email
            };

            entryEmail.SetBinding<DataItemEditViewModel>(Entry.TextProperty, vm => vm.CurrentNewDataItem.Contact.Email, mode: BindingMode.TwoWay);

            // TelmeLin shows the email but does not let it be edited.
            if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.TelmeLin)
            {
                entryEmail.IsEnabled = false;
            }

            entryFirstName.ReturnCommand = new Command(() => entryLastName.Focus());
            entryLastName.ReturnCommand = new Command(() => entryCpf.Focus());
            // The chain ends at the email field, which has no Return command of its own.
            entryCpf.ReturnCommand = new Command(() => entryEmail.Focus());

            var identityLayout = new StackLayout
            {
                Children =
                {
                    new CustomSfTextInputLayout(entryFirstName, "Nome"),
                    new CustomSfTextInputLayout(entryLastName, "Sobrenome"),
                    new CustomSfTextInputLayout(entryCpf, "Cpf"),
                    new CustomSfTextInputLayout(entryEmail, "Email")
                }
            };

            var frameIdentity = new CustomFrame(identityLayout, "Dados Pessoais", false, Helpers.Icon.FontAwesomeSolid.User);

            // Shown only for person items, together with the bank account frame.
            frameIdentity.SetBinding<DataItemEditViewModel>(View.IsVisibleProperty, vm => vm.CurrentNewDataItem.IsPerson);

            return frameIdentity;
        }

        /// <summary>
        /// Bank details for person items. The account-type picker lists BankAccountTypeList and
        /// writes the choice to the view model's SelectedBankAccountType, not to the item's
        /// BankAccount. Return moves from bank to agency to number and then to the picker.
        /// </summary>
        private View PersonBankAccountInfoLayout()
        {
            var entryBankName = new CustomEntry
            {
                ReturnType = ReturnType.Next
            };

            entryBankName.SetBinding<DataItemEditViewModel>(Entry.TextProperty, vm => vm.CurrentNewDataItem.Person.BankAccount.Bank, mode: BindingMode.TwoWay);

            var entryAgency = new CustomEntry
            {
                ReturnType = ReturnType.Next,
                Keyboard = Keyboard.Numeric
            };

            entryAgency.SetBinding<DataItemEditViewModel>(Entry.TextProperty, vm => vm.CurrentNewDataItem.Person.BankAccount.Agency, mode: BindingMode.TwoWay);

            var entryNumber = new CustomEntry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ReturnType = ReturnType.Next,
                Keyboard = Keyboard.Numeric
            };

            entryNumber.SetBinding<DataItemEditViewModel>(Entry.TextProperty, vm => vm.CurrentNewDataItem.Person.BankAccount.Number, mode: BindingMode.TwoWay);

            var pickerAccountType = new CustomPicker("AccountTypePresentation", "Tipo da Conta")
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            // ItemsSource is bound before SelectedItem. The picker finds the selection by looking
            // it up in its items, so the list needs to be in place when the selected value
            // arrives.
            pickerAccountType.SetBinding<DataItemEditViewModel>(Picker.ItemsSourceProperty, vm => vm.BankAccountTypeList);
            pickerAccountType.SetBinding<DataItemEditViewModel>(Picker.SelectedItemProperty, vm => vm.SelectedBankAccountType, mode: BindingMode.TwoWay);

            var bankAccountLayout = new StackLayout
            {
                Children =
                {
                    new CustomSfTextInputLayout(entryBankName, "Banco"),
                    new CustomSfTextInputLayout(entryAgency, "Agência"),
                    new CustomSfTextInputLayout(entryNumber, "Número da Conta"),
                    pickerAccountType
                }
            };

            entryBankName.ReturnCommand = new Command(() => entryAgency.Focus());
            entryAgency.ReturnCommand = new Command(() => entryNumber.Focus());
            entryNumber.ReturnCommand = new Command(() => pickerAccountType.Focus());

            var frameBankAccount = new CustomFrame(bankAccountLayout, "Dados Bancários", false, Helpers.Icon.FontAwesomeSolid.PiggyBank);
            // Uses the same IsPerson flag as the personal data frame, so the two always show and
            // hide together.
            frameBankAccount.SetBinding<DataItemEditViewModel>(View.IsVisibleProperty, vm => vm.CurrentNewDataItem.IsPerson);

            return frameBankAccount;
        }

        /// <summary>
        /// Pet fields for pet items: species, breed, birth date, sex, color and microchip code. All
        /// are bound two-way to CurrentNewDataItem.Pet.
        /// </summary>
        private View PetInfoLayout()
        {
            var entrySpecie = new CustomEntry
            {
                ReturnType = ReturnType.Next
            };

            entrySpecie.SetBinding<DataItemEditViewModel>(Entry.TextProperty, vm => vm.CurrentNewDataItem.Pet.Specie, mode: BindingMode.TwoWay);

            var entrySpecieImputLayout = new CustomSfTextInputLayout(entrySpecie, "Espécie");

            var entryRace = new CustomEntry
            {
                ReturnType = ReturnType.Next
            };

            entryRace.SetBinding<DataItemEditViewModel>(Entry.TextProperty, vm => vm.CurrentNewDataItem.Pet.Race, mode: BindingMode.TwoWay);

            var entryRaceInputLayout = new CustomSfTextInputLayout(entryRace, "Raça");

            // Both bounds are computed when the page is built: the lower one is 1 January of the
            // year a century back, and the upper one is the current moment.
            var birthDatePicker = new CustomDatePicker(new DateTime(DateTime.Now.Year - 100, 1, 1), DateTime.Now);
            birthDatePicker.SetBinding<DataItemEditViewModel>(DatePicker.DateProperty, vm => vm.CurrentNewDataItem.Pet.DateOfBirth, mode: BindingMode.TwoWay);

            var birthDataLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        Children =
                        {
                            new CustomLabel { Text = "Data de Nascimento" },
                            birthDatePicker
                        },
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                    }
                }
            };

            // A plain Picker styled here by hand rather than a CustomPicker. Each option is shown
            // through PetSexConverter applied to the item itself via the "." binding.
            var entryGenderPicker = new Picker
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Title = "Sexo",
                FontFamily = FontHelper.GetFont(FontHelper.FontType.Regular, FontHelper.FontAvailable.OpenSans),
                FontSize = FontHelper.GetSize(NamedSize.Medium),
                TextColor = App.Current.StyleKit.SecondaryTextColor,
                TitleColor = App.Current.StyleKit.PrimaryTextColor,
                ItemDisplayBinding = new Binding(".", converter: new PetSexConverter()),
            };

            entryGenderPicker.SetBinding<DataItemEditViewModel>(Picker.ItemsSourceProperty, vm => vm.PetSexOptions);
            // Same order as the account-type picker: the options are bound before the selection. A
            // Pet.Sex value that is not among PetSexOptions leaves the picker with nothing
            // selected.
            entryGenderPicker.SetBinding<DataItemEditViewModel>(Picker.SelectedItemProperty, vm => vm.CurrentNewDataItem.Pet.Sex, mode: BindingMode.TwoWay);

            var genderLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        Children =
                        {
                            new CustomLabel {Text = "Sexo" },
                            entryGenderPicker
                        },
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                    }
                }
            };

            var entryColor = new CustomEntry
            {
                ReturnType = ReturnType.Next
            };

            entryColor.SetBinding<DataItemEditViewModel>(Entry.TextProperty, vm => vm.CurrentNewDataItem.Pet.Color, mode: BindingMode.TwoWay);

            var entryColorInputLayout = new CustomSfTextInputLayout(entryColor, "Cor");

            var entryChipCode = new CustomEntry
            {
                ReturnType = ReturnType.Next
            };

            entryChipCode.SetBinding<DataItemEditViewModel>(Entry.TextProperty, vm => vm.CurrentNewDataItem.Pet.ChipCode, mode: BindingMode.TwoWay);

            var entryChipCodeInputLayout = new CustomSfTextInputLayout(entryChipCode, "Código do Microchip");

            var petLayout = new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    entrySpecieImputLayout,
                    entryRaceInputLayout,
                    birthDataLayout,
                    genderLayout,
                    entryColorInputLayout,
                    entryChipCodeInputLayout
                }
            };

            var framePet = new CustomFrame(petLayout, "Animal", false, Helpers.Icon.FontAwesomeSolid.Paw);

            // Shown only for pet items.
            framePet.SetBinding<DataItemEditViewModel>(View.IsVisibleProperty, x => x.CurrentNewDataItem.IsPet);

            return framePet;
        }

        /// <summary>
        /// The wrapper Command looks up NavigateToPhoneCommand on each tap, so it uses whatever
        /// command the view model holds at that moment. It calls Execute directly, with a null
        /// parameter.
        /// </summary>
        private View ButtonPhone()
        {
            var button = new ButtonStackLayout();
            button.LabelButton.Text = "Telefones";
            button.Behaviors.Add(new TapViewBehavior { Command = new Command(() => Vm.NavigateToPhoneCommand.Execute(null)) });
            // Visible only while PhoneButtonVisible is true. This is the last child of the full
            // template.
            button.SetBinding<DataItemEditViewModel>(View.IsVisibleProperty, x => x.PhoneButtonVisible);

            return button;
        }
        #endregion Normal Template

        /// <summary>
        /// Fills the grid's fixed bottom row for both templates. Like the phone button, it looks up
        /// SaveCommand on each tap and calls Execute with a null parameter. Whatever checking or
        /// saving happens is up to that command.
        /// </summary>
        private View ButtonSave()
        {
            return new ButtonStackLayout
            {
                LabelButton = { Text = "Salvar" },
                Behaviors =
                {
                    new TapViewBehavior
                    {
                        Command = new Command(() => Vm.SaveCommand.Execute(null))

                    }
                }
            };
        }
    }
}
