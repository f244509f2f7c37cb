/*
 * Defines the row cell for a medical report attribute, the header that labels its columns, and a
 * converter that picks which value element is visible. The cell and the header both use three
 * equal star columns so their text lines up: the name goes in column 0, which the header leaves
 * blank; the result group goes in column 1; and the reference value goes in column 2. The
 * converter compares the attribute's Type with a per-element integer parameter. Type 1 shows the
 * plain result, Type 2 shows the "Toque para abrir" prompt, and any other value hides both while
 * the unit label stays.
 */
using FenroRio.Services.Custom.Soldevo.Models;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FenroRio.Controls.CustomCells.Custom.Soldevo
{
    public class MedicalReportAttributeCell : ViewCell
    {
        public MedicalReportAttributeCell()
        {
            // Tuple deconstruction creates every view in one statement; the names on the left pair
            // up by position with the objects on the right.
            var (
                grid,
                attrName,
                result,
                clickHtml,
                unity,
                referenceValue
            ) = (
                new Grid
                {
                    Padding = 5,
                    ColumnDefinitions =
                        {
                            new ColumnDefinition
                            {
                                // Three equal Star columns each get a third of the width, matching
                                // MedicalReportHeader so the captions sit above the right values.
                                Width = GridLength.Star
                            },
                            new ColumnDefinition
                            {
                                Width = GridLength.Star
                            },
                            new ColumnDefinition
                            {
                                Width = GridLength.Star
                            }
                        }
                },
                new Label
                {
                    FontSize = 16,
                    TextColor = Color.Black,
                    VerticalTextAlignment = TextAlignment.Center
                },
                new Label
                {
                    FontSize = 16,
                    TextColor = Color.Black,
                    VerticalTextAlignment = TextAlignment.Center,
                },
                new Label
                {
                    FontSize = 16,
                    TextColor = Color.Black,
                    VerticalTextAlignment = TextAlignment.Center,
                    Text = "Toque para abrir",
                    FontAttributes = FontAttributes.Bold
                },
                new Label
                {
                    FontSize = 16,
                    TextColor = Color.Black,
                    VerticalTextAlignment = TextAlignment.Center,                    
                },
                new Label
                {
                    FontSize = 16,
                    TextColor = Color.Black,
                    VerticalTextAlignment = TextAlignment.Center,                    
                }
            );

            attrName.SetBinding(Label.TextProperty, Binding.Create<MedicalReportAttribute>(o => o.Name));
            result.SetBinding(Label.TextProperty, Binding.Create<MedicalReportAttribute>(o => o.Result));
            // With parameter 1 the result label shows only when Type is 1; for example, Type 2
            // gives false and hides it.
            result.SetBinding(VisualElement.IsVisibleProperty, Binding.Create<MedicalReportAttribute>(o => o.Type, converter: new MedicalReportAttributeToHtmlVisibilityConverter(), converterParameter: 1));
            // With parameter 2 the prompt label shows only when Type is 2, so at most one of
            // result and prompt is visible for any Type.
            clickHtml.SetBinding(VisualElement.IsVisibleProperty, Binding.Create<MedicalReportAttribute>(o => o.Type, converter: new MedicalReportAttributeToHtmlVisibilityConverter(), converterParameter: 2));
            // Unit has no visibility binding, so it shows beside whichever value element is
            // visible.
            unity.SetBinding(Label.TextProperty, Binding.Create<MedicalReportAttribute>(o => o.Unity));

            // Hidden children take no space in a StackLayout, so the visible value sits directly
            // before the unit in column 1.
            var innerStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10,
                Children =
                {
                    result,
                    clickHtml,
                    unity
                }
            };

            referenceValue.SetBinding(Label.TextProperty, Binding.Create<MedicalReportAttribute>(o => o.ReferenceValue));

            // Column indices 0 to 2 must stay in step with the header's columns.
            grid.Children.Add(attrName, 0, 0);
            grid.Children.Add(innerStackLayout, 1, 0);
            grid.Children.Add(referenceValue, 2, 0);

            View = grid;
        }
    }

    /// <summary>
    /// Header placed above the attribute list; column 0 is left empty because it sits over the
    /// attribute names.
    /// </summary>
    public class MedicalReportHeader : ContentView
    {
        public MedicalReportHeader()
        {
            var mainGrid = new Grid
            {
                Margin = new Thickness(0, 0, 0, 20),
                ColumnDefinitions =
                {
                    new ColumnDefinition
                    {
                        Width = GridLength.Star
                    },
                    new ColumnDefinition
                    {
                        Width = GridLength.Star
                    },
                    new ColumnDefinition
                    {
                        Width = GridLength.Star
                    }
                }
            };

            var resultLabel = new Label { Text = "Resultado", FontSize = 16, TextColor = Color.Black, FontAttributes = FontAttributes.Bold, VerticalTextAlignment = TextAlignment.Center };
            var referenceLabel = new Label { Text = "Valor de Referência", FontSize = 16, TextColor = Color.Black, FontAttributes = FontAttributes.Bold, VerticalTextAlignment = TextAlignment.Center };

            // Columns 1 and 2 line up with the cell's result group and reference value.
            mainGrid.Children.Add(resultLabel, 1, 0);
            mainGrid.Children.Add(referenceLabel, 2, 0);

            Content = mainGrid;
        }
    }

    public class MedicalReportAttributeToHtmlVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Both value and parameter must be boxed ints for the unboxing casts to succeed; null or
        /// any other type, such as a string parameter, throws InvalidCastException.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var data = (int)value;
            var option = (int)parameter;

            // Example: Type 1 with parameter 1 returns true; Type 1 with parameter 2 returns
            // false.
            if (data == option)
            {
                return true;
            }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Throws, so the converter only works in one-way bindings like those above.
            throw new NotImplementedException();
        }
    }
}
