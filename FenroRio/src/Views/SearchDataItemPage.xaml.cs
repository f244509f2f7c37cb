/*
 * Builds a search page where each change to the entry text either runs the view model's Find or
 * clears the result list, and a ListView shows the view model's DataItemList. OnCreate places only
 * the search card in a scroll view behind a WhiteSimple content loader. The entry's focus events
 * hide the navigation bar while typing. The page also defines a QR-scan button, a horizontal
 * company-group list bound to a nested view model path, and ListGroups, the SfListView subclass
 * that list uses.
 */
using Naylah.Xamarin.Extensions;
using Syncfusion.ListView.XForms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using System.Collections.ObjectModel;

using FenroRio.Core.Data.DataModels;
using FenroRio.Helpers;
using FenroRio.Controls;
using FenroRio.Controls.Extras;
using FenroRio.Converters;
using FenroRio.Controls.CustomCells;
using FenroRio.Extensions;
using FenroRio.ViewModels;
using FenroRio.Views.Dashboard;

namespace FenroRio.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class SearchDataItemPage : ContentPageDataBase<SearchDataItemViewModel> {
        public SearchDataItemPage() : base(true) {
        }

        public override void OnCreate() {
            var mainLayout = new StackLayout();
            // The layout is wrapped in a scroll view before it is handed to the loader, so the
            // list scrolls with the input card.
            mainLayout.Children.Add(SearchInput());

            this.SetContentLoader(mainLayout.ToScrollView(), FenroRioContentLoader.LoaderType.WhiteSimple);
        }

        /// <summary>
        /// Builds a right-aligned QR code icon with a caption, made tappable by TapViewBehavior.
        /// </summary>
        View QrSearch() {
            var qrButton = new StackLayout {
                HorizontalOptions= LayoutOptions.End,
                Margin = new Thickness(10, 0),
                Children = {
                    new CustomImageIcon(Helpers.Icon.FontAwesomeSolid.Qrcode, IconColor.OnPrimaryColor)
                    { 
                        HorizontalOptions = LayoutOptions.Center
                    },
                    new CustomLabel(
                        new CustomLabelParameter() {
                            FontColor = CustomLabelColor.OnPrimaryColor,
                            FontSize = CustomLabelFontSize.Micro,
                            FontType = FontHelper.FontType.SemiBold,
                            VerticalTextAlign=TextAlignment.Center,
                            Text = "Escanear QR Code"
                        }
                    )
                },
                Behaviors = { new TapViewBehavior() }
            };

            return qrButton;
        }
        View SearchInput() {
            var entry = new CustomEntry(new CustomEntryParameter() { Placeholder = "Buscar" });
            // Both focus events share one handler, which reads e.IsFocused, so a single method
            // covers hiding and restoring the bar.
            entry.Focused += Entry_Focused;
            entry.Unfocused += Entry_Focused;
            // Runs on every text change, so each keystroke with non-empty text starts a Find call.
            entry.TextChanged += async (sender, e) => {
                if (!String.IsNullOrEmpty(e?.NewTextValue)) {
                    await Vm.Find(e.NewTextValue);
                } else {
                    // Null or empty text assigns a fresh empty collection instead of calling Find,
                    // which clears the results bound below.
                    Vm.DataItemList = new ObservableCollection<DataItem>();
                }
            };
            var search = new CustomSfTextInputLayout(entry, "Digite para Buscar", 20);
            var resultList = new ListView(ListViewCachingStrategy.RecycleElement) {
                ItemTemplate = new DataTemplate(typeof(DataItemSimpleCell)),
                HasUnevenRows = true
            };
            resultList.SetBinding(ListView.ItemsSourceProperty, CreateBinding((SearchDataItemViewModel x) => x.DataItemList));
            // Visibility is bound to the same DataItemList through
            // HasItemOnListToVisibleConverter, so it follows whichever collection the text handler
            // last assigned.
            resultList.SetBinding(IsVisibleProperty, CreateBinding((SearchDataItemViewModel x) => x.DataItemList, converter: new HasItemOnListToVisibleConverter()));


            var layout = new StackLayout();
            layout.Children.Add(search);
            layout.Children.Add(resultList);

            return new CustomFrame(layout, "Buscar um Item", true, Helpers.Icon.FontAwesomeSolid.Search);
        }


        void Entry_Focused(object sender, FocusEventArgs e) {
            // Negates focus: focused gives false and hides the bar, unfocused gives true and shows
            // it again.
            NavigationPage.SetHasNavigationBar(this, !e.IsFocused);
        }

        View CompanyGroupList() {
            var companyGroupList = new ListGroups() {
            ItemTemplate = new DataTemplate(typeof(Views.Dashboard.GroupDashboard))
            };
            // The binding path goes through CurrentList and CurrentCompanyGroupList to reach
            // GroupList.
            companyGroupList.SetBinding(SfListView.ItemsSourceProperty, CreateBinding((SearchDataItemViewModel x) => x.CurrentList.CurrentCompanyGroupList.GroupList));
            companyGroupList.SetBinding(IsVisibleProperty, CreateBinding((SearchDataItemViewModel x) => x.CurrentList.CurrentCompanyGroupList.GroupList, converter: new HasItemOnListToVisibleConverter()));

            return companyGroupList.SetHearder(Helpers.Icon.FontAwesomeSolid.Ad, "Grupo de Estabelecimentos", false);
        }
    }

    /// <summary>
    /// Horizontal SfListView with fixed 110-unit items in a 140-unit-high strip, tap selection and
    /// a transparent selection background.
    /// </summary>
    public class ListGroups : SfListView {
        public ListGroups() {
            LoadMoreOption = LoadMoreOption.Manual;
            ItemSpacing = 2;
            IsScrollBarVisible = false;
            Orientation = Orientation.Horizontal;
            SelectionGesture = TouchGesture.Tap;
            ItemSize = 110;
            HeightRequest = 140;
            SelectionBackgroundColor = Color.Transparent;
        }
    }
}
