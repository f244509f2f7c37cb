/*
 * Two converters share DashboardItensConverterParameter to select one menu item by Index and one
 * of its four lists by Type: publications, ratings, groups or tags. DashboardItensConverter
 * returns the selected list itself. DashboardItensVisibilityConverter returns whether that list
 * has any element. An index past the end yields null or false. Any exception, such as a wrong
 * value or parameter type, a null parameter or a null link in the Itens.Collection chain, is
 * caught and yields null or false instead of reaching the binding.
 */
using FenroRio.ViewModels.Dashboard;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using Xamarin.Forms;

namespace FenroRio.Converters
{
    public class DashboardItensConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var vm = (ObservableCollection<DashboardMenuitem>)value;
                var param = (DashboardItensConverterParameter)parameter;

                // With Index 2 and two items, 3 > 2 returns early. A null collection makes
                // vm?.Count null, so the lifted comparison is false. Execution then continues, the
                // indexer throws, and the catch returns null. A negative index also reaches the
                // indexer, and its exception is caught the same way.
                if (param.Index + 1 > vm?.Count)
                {
                    return null;
                }

                switch (param.Type)
                {
                    case DashboardItemType.Publication:
                        return vm[param.Index].Itens.Collection.PublicationList;
                    case DashboardItemType.Rating:
                        return vm[param.Index].Itens.Collection.RatingList;
                    case DashboardItemType.Group:
                        return vm[param.Index].Itens.Collection.GroupList;
                    case DashboardItemType.Tag:
                        return vm[param.Index].Itens.Collection.TagList;
                    default: return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }       

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ConvertBack passes the value back unchanged.
            return value;
        }
    }

    public class DashboardItensVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var vm = (ObservableCollection<DashboardMenuitem>)value;
                var param = (DashboardItensConverterParameter)parameter;

                if (param.Index + 1 > vm?.Count)
                {
                    return false;
                }

                switch (param.Type)
                {
                    case DashboardItemType.Publication:
                        // Count > 0, so an existing but empty list gives false.
                        return vm[param.Index].Itens.Collection.PublicationList.Count > 0;
                    case DashboardItemType.Rating:
                        return vm[param.Index].Itens.Collection.RatingList.Count > 0;
                    case DashboardItemType.Group:
                        return vm[param.Index].Itens.Collection.GroupList.Count > 0;
                    case DashboardItemType.Tag:
                        return vm[param.Index].Itens.Collection.TagList.Count > 0;
                    default: return null;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }


    /// <summary>
    /// Index is the zero-based position in the menu collection. Type selects which of that item's
    /// lists is used.
    /// </summary>
    public class DashboardItensConverterParameter
    {
        public int Index { get; set; }
        public DashboardItemType Type { get; set; }
    }
}
