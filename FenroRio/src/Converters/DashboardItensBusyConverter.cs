using FenroRio.ViewModels.Dashboard;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using Xamarin.Forms;

namespace FenroRio.Converters
{
    /// <summary>
    /// True while the dashboard menu item at the given index is loading its lists; false when the
    /// index is out of range.
    /// </summary>
    public class DashboardItensBusyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var vm = value as ObservableCollection<DashboardMenuitem>;
            var param = parameter as DashboardItensConverterParameter;
            if (vm == null || param == null || param.Index < 0 || param.Index >= vm.Count)
                return false;
            return vm[param.Index]?.Itens?.Collection?.IsBusy ?? false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
