/*
 * Builds a cell with no tap action that shows a TimeBox's span in one horizontal row: start time,
 * a fixed separator, then end time. Both times bind to the LocalDateTime of Start and End. Each
 * passes through DatetimeToHourConverter, which turns it into the displayed hour text.
 */
using Xamarin.Forms;
using FenroRio.Core.Data.DataModels;
using FenroRio.Converters;
using FenroRio.Helpers;

namespace FenroRio.Controls.CustomCells
{
    public class TimeBoxCell : ViewCell
    {

        public TimeBoxCell()
        {

            // Start and separator labels each carry a right margin of 20 to space the three texts
            // apart. The end label has none because it is last in the row.
            var lblStart = new Label {
                
                Margin = new Thickness(0,0,20,0),
                TextColor = Color.Black,
                FontSize = FontHelper.GetSize(NamedSize.Medium)
            
            
            
            
            
            };
               
            lblStart.SetBinding(Label.TextProperty,
                               Binding.Create<TimeBox>(
                               x => x.Start.LocalDateTime,
                               mode: BindingMode.Default,
                               converter: new DatetimeToHourConverter()
                               
                               ));



            var lblEnd = new Label
            {
                TextColor = Color.Black, FontSize = FontHelper.GetSize(NamedSize.Medium)};
            lblEnd.SetBinding(Label.TextProperty,
                               Binding.Create<TimeBox>(
                               x => x.End.LocalDateTime,
                               mode: BindingMode.Default,
                               converter: new DatetimeToHourConverter()
                               
                               ));


            // A fixed, unbound text, so the row always reads start, " às ", end in that order.
            var lblSeparator = new Label
            {
                TextColor = Color.Black, Margin = new Thickness(0,0,20,0), FontSize = FontHelper.GetSize(NamedSize.Medium), Text = " às "};


            var stackTime = new StackLayout
            {
            Orientation = StackOrientation.Horizontal,
            Children = {
                 lblStart,
                lblSeparator,
                lblEnd
                }
            
            
            };
            // Padding of 20 surrounds the row. No tap behavior is attached, so this cell only
            // displays data.
            var gridContent = new Grid() { Padding = 20 };
            gridContent.Children.Add(stackTime);
            this.View = gridContent;
        }
    }
}
