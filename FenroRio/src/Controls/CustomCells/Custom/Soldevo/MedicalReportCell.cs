/*
 * Builds a cell for one medical report: a bold name, then a black divider and "Material:" and
 * "Método:" rows, above a nested ListView of the report's attributes. The list draws each
 * attribute with MedicalReportAttributeCell under a MedicalReportHeader. Every binding resolves
 * against the SoldevoMedicalReport set as the cell's binding context, and the nested rows get each
 * attribute as their own context.
 */
using FenroRio.Helpers;
using FenroRio.Services.Custom.Soldevo.Models;
using Xamarin.Forms;

namespace FenroRio.Controls.CustomCells.Custom.Soldevo
{
    /// <summary>
    /// Cell for one SoldevoMedicalReport: title, a divider, material and method lines, then a
    /// nested list of its attributes.
    /// </summary>
    public class MedicalReportCell : ViewCell
    {
        public MedicalReportCell()
        {
            // Tuple deconstruction pairs each name with the object in the same position on the
            // right.
            var (
                name,
                topInfo,
                mainGrid,
                attrList
            ) = (
                new Label
                {
                    FontSize = 20,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.Black
                },
                new StackLayout
                {
                    Children =
                    {
                        PageHelper.GenerateLine(Color.Black),
                        PageHelper.GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand
                        {
                            Description = "Material: ",
                            BindingValue = Binding.Create<SoldevoMedicalReport>(x => x.Material),
                            DefaultFontSize = 14
                        }),
                        PageHelper.GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand
                        {
                            Description = "Método: ",
                            BindingValue = Binding.Create<SoldevoMedicalReport>(x => x.Method),
                            DefaultFontSize = 14
                        })
                    }
                },
                new Grid(),
                new ListView
                {
                    ItemTemplate = new DataTemplate(typeof(MedicalReportAttributeCell)),
                    Header = new MedicalReportHeader(),
                    HasUnevenRows = true,
                    VerticalOptions = LayoutOptions.FillAndExpand
                }
            );
            name.SetBinding(Label.TextProperty, Binding.Create<SoldevoMedicalReport>(x => x.Name));
            // Binds the nested list to the report's Attributes; HasUnevenRows lets each attribute
            // row size to its content.
            attrList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, Binding.Create<SoldevoMedicalReport>(x => x.Attributes));

            // Inserting at index 0 puts the name above the divider line that the initializer
            // already added first.
            topInfo.Children.Insert(0, name);
            // mainGrid holds only topInfo, in its single default cell.
            mainGrid.Children.Add(topInfo);

            var mainStackLayout = new StackLayout
            {
                Children =
                {
                    mainGrid,
                    attrList
                }
            };

            View = mainStackLayout;
        }

        void ListAttributes_ItemTapped(object sender, ItemTappedEventArgs e)
        {
        }
    }
}
