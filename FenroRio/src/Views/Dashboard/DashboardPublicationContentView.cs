/*
 * Shows the dashboard publication feed as a list bound to a DashboardExtendedViewModel resolved
 * from the App container. Rows come from CurrentDashboardItens.Feed.Collection.PublicationList. A
 * "Carregando..." footer is visible while that collection's IsBusy is true. When the row equal to
 * LastItemOnList scrolls into view and the list holds items, LoadMoreFeedCommand runs to fetch the
 * next page. Errors while building the view are shown in a dialog instead of being thrown.
 */
using System;
using System.Linq.Expressions;
using FenroRio.Controls;
using FenroRio.Controls.CustomCells;
using FenroRio.Helpers;
using FenroRio.Services.Dialog;
using FenroRio.ViewModels.Dashboard;
using Xamarin.Forms;
namespace FenroRio.Views.Dashboard
{
    public class DashboardPublicationContentView : ContentView
    {
        /// <summary>
        /// Casts BindingContext on each access, so the context must stay a
        /// DashboardExtendedViewModel.
        /// </summary>
        public DashboardExtendedViewModel Vm => (DashboardExtendedViewModel)BindingContext;

        public DashboardPublicationContentView()
        {
            Margin = new Thickness(0,0,0,-15); // aplicando offset negativo no bottom
            BindingContext = App.Resolve<DashboardExtendedViewModel>();
            OnCreate();
        }
        public void OnCreate()
        {
            try
            {
                var customLabelLoading = new CustomLabel(new CustomLabelParameter() { FontType = FontHelper.FontType.Regular, Text = "Carregando...", FontSize = CustomLabelFontSize.Medium, HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center });
                customLabelLoading.SetBinding(IsVisibleProperty, CreateBinding(x => x.CurrentDashboardItens.Feed.Collection.IsBusy));

                var customListView = new CustomListView()
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    ItemTemplate = new PublicationDataTemplateSelector(),
                    Footer = customLabelLoading
                };

                customListView.ItemAppearing += (sender, e) =>
                {
                    // Infinite-scroll trigger: it fires only for the row that Equals the
                    // collection's LastItemOnList, not on every appearing row.
                    if (e.Item.Equals(Vm.CurrentDashboardItens.Feed.Collection.LastItemOnList))
                    {
                        // The null-conditional chain and the Count > 0 check keep an empty or
                        // missing list from requesting more items.
                        if (Vm.CurrentDashboardItens?.Feed?.Collection?.PublicationList?.Count > 0)
                            //Comando para carregar mais itens na lista
                            Vm.LoadMoreFeedCommand.Execute(null);
                    }
                };

                customListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, CreateBinding(x => x.CurrentDashboardItens.Feed.Collection.PublicationList));
                Content = customListView;
            }
            catch (Exception e)
            {
                // If building fails before the list is assigned, Content stays unset and only the
                // dialog appears.
                DialogExceptionService.Show(e);
            }

        }

        /// <summary>
        /// Builds the binding path from a typed lambda on the view model, so a renamed property
        /// breaks the build rather than failing silently at runtime.
        /// </summary>
        public static Binding CreateBinding(Expression<Func<DashboardExtendedViewModel, object>> propertyGetter, BindingMode mode = BindingMode.Default, IValueConverter converter = null, object converterParameter = null, string stringFormat = null) => Binding.Create(propertyGetter, mode, converter, converterParameter, stringFormat);

    }
}
