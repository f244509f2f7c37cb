/*
 * Builds a read-only detail screen for one report entirely in code, reading everything from the
 * view model's CurrentMedicalReport. The header section is made of data bindings into
 * CurrentMedicalReport.Header, so its fields resolve against the binding context. The exam section
 * is built once by looping over MedicalReportList and copying each exam's values into fixed views.
 * Changes to that list or its items after OnCreate are therefore not shown. The IsBusy flag
 * switches between the scrollable content and a centered looping animation. A toolbar item
 * triggers the view model's PDF download command.
 */
using FenroRio.Controls;
using FenroRio.Converters;
using FenroRio.Helpers;
using static FenroRio.Helpers.Icon;
using FenroRio.Extensions;
using Syncfusion.ListView.XForms;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using static FenroRio.Helpers.PageHelper;
using Xamarin.Forms.Xaml;
using FenroRio.ViewModels.Custom.Soldevo;
using Lottie.Forms;
using FenroRio.Services.Custom.Soldevo.Models;

namespace FenroRio.Views.Custom.Soldevo
{
    /// <summary>
    /// Page bound to SoldevoMedicalReportDetailViewModel through the generic base, which exposes it
    /// as Vm; the base is also the source of CreateBinding and the PageHelper-style generators used
    /// below.
    /// </summary>
    public class SoldevoMedicalReportDetailPage : ContentPageDataBase<SoldevoMedicalReportDetailViewModel>
    {
        /// <summary>
        /// Only forwards true to the base constructor; no view is created here, since the whole
        /// visual tree is assembled in OnCreate.
        /// </summary>
        public SoldevoMedicalReportDetailPage() : base(true)
        {
        }

        /// <summary>
        /// Assembles the full content tree in one pass: toolbar, header frames, exam blocks, then
        /// the busy and content layers. The exam blocks read view model data directly, so this
        /// method depends on that data being in place when it runs.
        /// </summary>
        public override void OnCreate()
        {
            this.Title = "Laudo";
            // Must run before the exam loop below, because that loop reads
            // CurrentMedicalReport.MedicalReportList immediately rather than through a binding. If
            // it ran afterwards, the exam section would be built from whatever state existed
            // before initialization.
            this.Vm.InitializePage();

            // Toolbar entry with a PDF icon drawn from the icon font in the toolbar's foreground
            // colour.
            var downloadMedicalReport = new ToolbarItem()
            {
                Text = "Download",
                IconImageSource = new CustomFontImageSource(FontAwesomeSolid.FilePdf, IconColor.OnPrimaryColor, type: IconHelper.FontAwesomeType.solid),
            };
            // The command is bound rather than assigned, so it is taken from the binding context.
            // Because a MenuItem follows its command's CanExecute, the item is enabled or disabled
            // by DownloadPDFCommand itself.
            downloadMedicalReport.SetBinding(MenuItem.CommandProperty, CreateBinding((SoldevoMedicalReportDetailViewModel x) => x.DownloadPDFCommand));
            this.ToolbarItems.Add(downloadMedicalReport);

            // Four framed sections: report (protocol and dates), patient, veterinarian and clinic.
            // Each row is a description/value pair bound to one CurrentMedicalReport.Header
            // property. The two dates pass through DateTimeToDateConverter. Clinic address, city,
            // state, district and fax also carry a visibility binding through
            // HasTextToVisibleConverter, so those rows can drop out when their text is empty.
            // Every other row, including clinic name and phone, stays on screen even when its
            // value is empty.
            var headerContainer = new StackLayout()
            {
                Margin = new Thickness(0, 0, 0, 10),
                Children =
                {
                    new CustomFrame(new StackLayout()
                    {
                        Children =
                        {
                            GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand()
                            {
                                Description = "Protocolo: ",
                                BindingValue = CreateBinding((SoldevoMedicalReportDetailViewModel x) => x.CurrentMedicalReport.Header.Protocol),
                                DescriptionColor = Color.Black,
                                ValueColor = Color.Black,
                                DefaultFontSize = FontHelper.GetSize(NamedSize.Medium),
                            }),
                            GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand()
                            {
                                Description = "Data Requisição: ",
                                BindingValue = CreateBinding((SoldevoMedicalReportDetailViewModel x) => x.CurrentMedicalReport.Header.RequisitionDate, converter: new DateTimeToDateConverter()),
                                DescriptionColor = Color.Black,
                                ValueColor = Color.Black,
                                DefaultFontSize = FontHelper.GetSize(NamedSize.Medium),
                            }),
                            GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand()
                            {
                                Description = "Data Emissão: ",
                                BindingValue = CreateBinding((SoldevoMedicalReportDetailViewModel x) => x.CurrentMedicalReport.Header.IssueDate, converter: new DateTimeToDateConverter()),
                                DescriptionColor = Color.Black,
                                ValueColor = Color.Black,
                                DefaultFontSize = FontHelper.GetSize(NamedSize.Medium),
                            }),
                        }
                    }, 
                    headerText: "Laudo", 
                    iconLeft: FontAwesomeSolid.FileMedical),
                    new CustomFrame(new StackLayout()
                    {
                        Children =
                        {
                            GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand()
                            {
                                Description = "Nome: ",
                                BindingValue = CreateBinding((SoldevoMedicalReportDetailViewModel x) => x.CurrentMedicalReport.Header.PatientName),
                                DescriptionColor = Color.Black,
                                ValueColor = Color.Black,
                                DefaultFontSize = FontHelper.GetSize(NamedSize.Medium),
                            }),
                            GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand()
                            {
                                Description = "Espécie: ",
                                BindingValue = CreateBinding((SoldevoMedicalReportDetailViewModel x) => x.CurrentMedicalReport.Header.Specie),
                                DescriptionColor = Color.Black,
                                ValueColor = Color.Black,
                                DefaultFontSize = FontHelper.GetSize(NamedSize.Medium),
                            }),
                            GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand()
                            {
                                Description = "Raça: ",
                                BindingValue = CreateBinding((SoldevoMedicalReportDetailViewModel x) => x.CurrentMedicalReport.Header.Race),
                                DescriptionColor = Color.Black,
                                ValueColor = Color.Black,
                                DefaultFontSize = FontHelper.GetSize(NamedSize.Medium),
                            }),
                            GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand()
                            {
                                Description = "Sexo ",
                                BindingValue = CreateBinding((SoldevoMedicalReportDetailViewModel x) => x.CurrentMedicalReport.Header.PatientSex),
                                DescriptionColor = Color.Black,
                                ValueColor = Color.Black,
                                DefaultFontSize = FontHelper.GetSize(NamedSize.Medium),
                            }),
                            GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand()
                            {
                                Description = "Idade: ",
                                BindingValue = CreateBinding((SoldevoMedicalReportDetailViewModel x) => x.CurrentMedicalReport.Header.PatientAge),
                                DescriptionColor = Color.Black,
                                ValueColor = Color.Black,
                                DefaultFontSize = FontHelper.GetSize(NamedSize.Medium),
                            }),
                            GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand()
                            {
                                Description = "Proprietário: ",
                                BindingValue = CreateBinding((SoldevoMedicalReportDetailViewModel x) => x.CurrentMedicalReport.Header.ResponsibleName),
                                DescriptionColor = Color.Black,
                                ValueColor = Color.Black,
                                DefaultFontSize = FontHelper.GetSize(NamedSize.Medium),
                            }),
                        }
                    },
                    headerText: "Paciente",
                    iconLeft: FontAwesomeSolid.Cat),
                    new CustomFrame(new StackLayout()
                    {
                        Children =
                        {
                            GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand()
                            {
                                Description = "M.V. Dr(a).: ",
                                BindingValue = CreateBinding((SoldevoMedicalReportDetailViewModel x) => x.CurrentMedicalReport.Header.MedicName),
                                DescriptionColor = Color.Black,
                                ValueColor = Color.Black,
                                DefaultFontSize = FontHelper.GetSize(NamedSize.Medium),
                            }),
                            GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand()
                            {
                                Description = "Fone: ",
                                BindingValue = CreateBinding((SoldevoMedicalReportDetailViewModel x) => x.CurrentMedicalReport.Header.MedicPhone),
                                DescriptionColor = Color.Black,
                                ValueColor = Color.Black,
                                DefaultFontSize = FontHelper.GetSize(NamedSize.Medium),
                            }),
                            GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand()
                            {
                                Description = "CRMV: ",
                                BindingValue = CreateBinding((SoldevoMedicalReportDetailViewModel x) => x.CurrentMedicalReport.Header.MedicRegister),
                                DescriptionColor = Color.Black,
                                ValueColor = Color.Black,
                                DefaultFontSize = FontHelper.GetSize(NamedSize.Medium),
                            }),
                        }
                    },
                    headerText: "Médico Veterinário",
                    iconLeft: FontAwesomeSolid.UserMd),
                    new CustomFrame(new StackLayout()
                    {
                        Children =
                        {
                            GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand()
                            {
                                Description = "Clínica: ",
                                BindingValue = CreateBinding((SoldevoMedicalReportDetailViewModel x) => x.CurrentMedicalReport.Header.ClinicName),
                                DescriptionColor = Color.Black,
                                ValueColor = Color.Black,
                                DefaultFontSize = FontHelper.GetSize(NamedSize.Medium),
                            }),
                            GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand()
                            {
                                Description = "Endereço: ",
                                BindingValue = CreateBinding((SoldevoMedicalReportDetailViewModel x) => x.CurrentMedicalReport.Header.ClinicAdress),
                                DescriptionColor = Color.Black,
                                ValueColor = Color.Black,
                                DefaultFontSize = FontHelper.GetSize(NamedSize.Medium),
                                VisibilityBinding = CreateBinding((SoldevoMedicalReportDetailViewModel x) => x.CurrentMedicalReport.Header.ClinicAdress, converter: new HasTextToVisibleConverter()),
                            }),
                            GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand()
                            {
                                Description = "Cidade: ",
                                BindingValue = CreateBinding((SoldevoMedicalReportDetailViewModel x) => x.CurrentMedicalReport.Header.ClinicCity),
                                DescriptionColor = Color.Black,
                                ValueColor = Color.Black,
                                DefaultFontSize = FontHelper.GetSize(NamedSize.Medium),
                                VisibilityBinding = CreateBinding((SoldevoMedicalReportDetailViewModel x) => x.CurrentMedicalReport.Header.ClinicCity, converter: new HasTextToVisibleConverter()),
                            }),
                            GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand()
                            {
                                Description = "Estado: ",
                                BindingValue = CreateBinding((SoldevoMedicalReportDetailViewModel x) => x.CurrentMedicalReport.Header.ClinicStateProvince),
                                DescriptionColor = Color.Black,
                                ValueColor = Color.Black,
                                DefaultFontSize = FontHelper.GetSize(NamedSize.Medium),
                                VisibilityBinding = CreateBinding((SoldevoMedicalReportDetailViewModel x) => x.CurrentMedicalReport.Header.ClinicStateProvince, converter: new HasTextToVisibleConverter()),
                            }),
                            GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand()
                            {
                                Description = "Bairro: ",
                                BindingValue = CreateBinding((SoldevoMedicalReportDetailViewModel x) => x.CurrentMedicalReport.Header.ClinicDistrict),
                                DescriptionColor = Color.Black,
                                ValueColor = Color.Black,
                                DefaultFontSize = FontHelper.GetSize(NamedSize.Medium),
                                VisibilityBinding = CreateBinding((SoldevoMedicalReportDetailViewModel x) => x.CurrentMedicalReport.Header.ClinicDistrict, converter: new HasTextToVisibleConverter()),
                            }),
                            GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand()
                            {
                                Description = "Fone: ",
                                BindingValue = CreateBinding((SoldevoMedicalReportDetailViewModel x) => x.CurrentMedicalReport.Header.ClinicPhone),
                                DescriptionColor = Color.Black,
                                ValueColor = Color.Black,
                                DefaultFontSize = FontHelper.GetSize(NamedSize.Medium),
                            }),
                            GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand()
                            {
                                Description = "Fax: ",
                                BindingValue = CreateBinding((SoldevoMedicalReportDetailViewModel x) => x.CurrentMedicalReport.Header.ClinicFax),
                                DescriptionColor = Color.Black,
                                ValueColor = Color.Black,
                                DefaultFontSize = FontHelper.GetSize(NamedSize.Medium),
                                VisibilityBinding = CreateBinding((SoldevoMedicalReportDetailViewModel x) => x.CurrentMedicalReport.Header.ClinicFax, converter: new HasTextToVisibleConverter()),
                            }),
                        }
                    },
                    headerText: "Clínica",
                    iconLeft: FontAwesomeSolid.ClinicMedical),
                }
            };

            // One child view per exam, added in list order. An empty list leaves this container
            // empty, and a null CurrentMedicalReport or list makes the foreach throw
            // NullReferenceException before any content is assigned.
            var examsContainer = new StackLayout();
            foreach (var medicalReport in this.Vm.CurrentMedicalReport.MedicalReportList)
            {
                // Each call returns a self-contained block for that exam; nothing links the blocks
                // back to the list afterwards.
                examsContainer.Children.Add(GenerateMedicalReportView(medicalReport));
            }
            // Single-cell grid hosting the exam container, placed below the header in the
            // scrolling stack.
            var examsGrid = new Grid()
            {
                Children =
                {
                    examsContainer
                }
            };

            // Header and exams share one StackLayout inside the ScrollView, so the whole page
            // scrolls as a single column instead of each section scrolling on its own.
            var scrollView = new ScrollView()
            {
                Content = new StackLayout()
                {
                    Children =
                    {
                        headerContainer,
                        examsGrid
                    }
                }
            };
            // Hidden while IsBusy is true, via the inverse converter. This is the mirror of the
            // binding on the animation grid, so at any moment only one of the two layers is
            // visible.
            scrollView.SetBinding(VisualElement.IsVisibleProperty, CreateBinding((SoldevoMedicalReportDetailViewModel x) => x.IsBusy, converter: new InverseBoolToVisibilityConverter()));

            // Three equal star rows and three equal star columns split the area into nine equal
            // cells. Placing the animation in the centre cell confines it to the middle third in
            // both directions, for example a 300×600 area gives it a 100×200 box.
            var loadingAnimationGrid = new Grid()
            {
                RowDefinitions =
                {
                    new RowDefinition() { Height = GridLength.Star },
                    new RowDefinition() { Height = GridLength.Star },
                    new RowDefinition() { Height = GridLength.Star }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition() { Width = GridLength.Star },
                    new ColumnDefinition() { Width = GridLength.Star },
                    new ColumnDefinition() { Width = GridLength.Star }
                }
            };
            // Looping, self-starting animation, so it plays for as long as its grid is visible
            // without any start or stop calls.
            var loadingAnimation = new AnimationView()
            {
                Animation = LottieFiles.Download,
                Loop = true,
                AutoPlay = true
            };
            // Shown exactly when IsBusy is true, the opposite of the scroll view's visibility
            // binding above.
            loadingAnimationGrid.SetBinding(VisualElement.IsVisibleProperty, CreateBinding((SoldevoMedicalReportDetailViewModel x) => x.IsBusy));
            // Grid.Children.Add takes column then row, so (1, 1) is the middle column of the
            // middle row, the centre of the 3×3 layout.
            loadingAnimationGrid.Children.Add(loadingAnimation, 1, 1);

            // All three children sit in the same single cell, so they overlap and later children
            // draw on top. The busy/content switch works because the two bound layers are never
            // visible together. The padding of 10 applies to all of them.
            this.Content = new Grid()
            {
                Padding = 10,
                Children =
                {
                    GenerateLoading(),
                    scrollView,
                    loadingAnimationGrid
                }
            };
        }

        /// <summary>
        /// Produces the block for one exam, top to bottom: a bold title, a divider, the material
        /// and method lines, a column header row, one row per attribute and a closing divider.
        /// Values are copied from the model as the block is built, not bound, so the block does not
        /// follow later edits to that exam.
        /// </summary>
        private View GenerateMedicalReportView(SoldevoMedicalReport medicalReport)
        {
            // Exam name as the section title; larger than the 16-point text used in the attribute
            // rows so each exam stands apart.
            var header = new Label() { FontSize = 20, FontAttributes = FontAttributes.Bold, TextColor = Color.Black, Text = medicalReport.Name };
            Grid headerContainer = new Grid()
            {
                Children =
                {
                    new StackLayout()
                    {
                        // Material and Method go in through ValueDescription as plain values
                        // rather than BindingValue, because these views have no per-exam binding
                        // context of their own.
                        Children =
                        {
                            header,
                            GenerateLine(Color.Black),
                            GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand()
                            {
                                Description = "Material: ",
                                ValueDescription = medicalReport.Material,
                                DefaultFontSize = 14,
                                DescriptionColor = Color.Black,
                                ValueColor = Color.Black,
                            }),
                            GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand()
                            {
                                Description = "Método: ",
                                ValueDescription = medicalReport.Method,
                                DefaultFontSize = 14,
                                DescriptionColor = Color.Black,
                                ValueColor = Color.Black,
                            }),
                        }
                    }
                }
            };

            // Column header row with the same three equal star columns as each attribute row, so
            // the headings line up with the values below. Column 0 has no heading because it holds
            // attribute names.
            Grid columnHeaderContainer = new Grid()
            {
                Margin = new Thickness(0, 0, 0, 20),
                ColumnDefinitions =
                {
                    new ColumnDefinition() { Width = GridLength.Star },
                    new ColumnDefinition() { Width = GridLength.Star },
                    new ColumnDefinition() { Width = GridLength.Star }
                }
            };

            var resultLabel = new Label()
            {
                Text = "Resultado",
                FontSize = 16,
                TextColor = Color.Black,
                FontAttributes = FontAttributes.Bold,
                VerticalTextAlignment = TextAlignment.Center,
            };

            var referenceValueLabel = new Label()
            {
                Text = "Valor de Referência",
                FontSize = 16,
                TextColor = Color.Black,
                FontAttributes = FontAttributes.Bold,
                VerticalTextAlignment = TextAlignment.Center,
            };

            // Column 1 heads the result column and column 2 the reference column, matching where
            // GenerateAttributeView places those values.
            columnHeaderContainer.Children.Add(resultLabel, 1, 0);
            columnHeaderContainer.Children.Add(referenceValueLabel, 2, 0);

            // One row per attribute, in collection order; an empty collection gives a block with
            // headings and no rows, while a null collection makes the foreach throw.
            var attributeComitem = new StackLayout();
            foreach (var attribute in medicalReport.Attributes)
            {
                attributeComitem.Children.Add(GenerateAttributeView(attribute));
            }

            // The top margin of 20 separates this block from the previous one, and the trailing
            // divider closes it, so consecutive exams read as distinct sections.
            return new StackLayout()
            {
                Margin = new Thickness(0, 20, 0, 0),
                Children =
                {
                    headerContainer,
                    columnHeaderContainer,
                    attributeComitem,
                    GenerateLine(Color.Black)
                }
            };
        }

        /// <summary>
        /// Builds one three-column row (attribute name, result, reference range) and makes the
        /// whole row tappable. The attribute's Type decides what appears in the result column.
        /// </summary>
        private View GenerateAttributeView(MedicalReportAttribute reportAttribute)
        {
            // Same three equal star columns as the column header row, keeping cells aligned under
            // "Resultado" and "Valor de Referência".
            var grid = new Grid()
            {
                Padding = 5,
                ColumnDefinitions =
                {
                    new ColumnDefinition() { Width = GridLength.Star },
                    new ColumnDefinition() { Width = GridLength.Star },
                    new ColumnDefinition() { Width = GridLength.Star }
                }
            };

            var nameLabel = new Label()
            {
                FontSize = 16,
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center,
                Text = reportAttribute.Name
            };

            // Result and unit joined by a space; for example Result "12.5" with Unity "mg/dL"
            // gives "12.5 mg/dL". A null unit interpolates as an empty string, leaving "12.5 "
            // with a trailing space.
            var resultValueLabel = new Label()
            {
                FontSize = 16,
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center,
                Text = $"{reportAttribute.Result} {reportAttribute.Unity}"
            };
            // Only Type 1 shows the result text. For any other Type this label is hidden, though
            // it still occupies its place in the stack.
            if (reportAttribute.Type != 1)
            {
                resultValueLabel.IsVisible = false;
            }
            var testResultLabel = new Label()
            {
                FontSize = 16,
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center,
                Text = "Toque para abrir",
                FontAttributes = FontAttributes.Bold,
            };
            // Only Type 2 shows the bold "tap to open" prompt. Together with the check above: Type
            // 1 shows the value, Type 2 shows the prompt, and any other Type leaves the result
            // column blank.
            if (reportAttribute.Type != 2)
            {
                testResultLabel.IsVisible = false;
            }
            var unityLabel = new Label()
            {
                FontSize = 16,
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center,
                Text = reportAttribute.Unity
            };

            // Holds both result variants side by side; given the two Type checks, at most one of
            // them is visible for any attribute.
            var resultValueStackLayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10,
                Children =
                {
                    resultValueLabel,
                    testResultLabel
                }
            };

            // Wraps the stack in a grid so the combined result cell can be placed into a single
            // column of the row grid.
            var resultValue = new Grid()
            {
                Children =
                {
                    resultValueStackLayout
                }
            };

            // Reference range gets the same unit suffix as the result. Unlike the result, it has
            // no Type check, so it is shown for every attribute.
            var valueReferenceLabel = new Label()
            {
                FontSize = 16,
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center,
                Text = $"{reportAttribute.ReferenceValue} {reportAttribute.Unity}"
            };

            // Column positions must match the header row: name in column 0, result in column 1,
            // reference in column 2.
            grid.Children.Add(nameLabel, 0, 0);
            grid.Children.Add(resultValue, 1, 0);
            grid.Children.Add(valueReferenceLabel, 2, 0);
            // The tap recognizer is attached to the whole row for every attribute, not only Type 2
            // rows that show the prompt. A single tap runs ViewAttributeDetailsCommand with this
            // attribute as its parameter, and the command's own logic decides what happens for
            // each type.
            grid.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                NumberOfTapsRequired = 1,
                Command = this.Vm.ViewAttributeDetailsCommand,
                CommandParameter = reportAttribute
            });

            // The caller stacks each returned row in order under the exam's column header row.
            return grid;
        }
    }
}
