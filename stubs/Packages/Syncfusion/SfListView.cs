// Stand-in for Syncfusion.ListView.XForms (SfListView): templated rows as child views, tap selection, ItemTapped and load-more.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    public enum SelectionMode { None, Single, Multiple }
    public enum LoadMoreOption { None, Manual, AutoOnScroll }
    public enum AutoFitMode { None, DynamicHeight }
    public enum Orientation { Vertical, Horizontal }
    public enum TouchGesture { Tap }

    /// <summary>
    /// Carries only the tapped item, whereas Syncfusion's args also give its position and item
    /// type.
    /// </summary>
    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object itemData) => ItemData = itemData;
        public object ItemData { get; }
    }

    public class SfListView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfListView), null,
            propertyChanged: (b, o, n) => ((SfListView)b).Watch(o, n, ((SfListView)b).OnItemsChanged));
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfListView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SfListView)b).ShowSelection());
        public static readonly BindableProperty SelectedItemsProperty = BindableProperty.Create(nameof(SelectedItems), typeof(ObservableCollection<object>), typeof(SfListView), null,
            propertyChanged: (b, o, n) => ((SfListView)b).Watch(o, n, ((SfListView)b).OnSelectionChanged), defaultValueCreator: b => new ObservableCollection<object>());
        public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(SfListView), SelectionMode.Single);
        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(SfListView), false,
            propertyChanged: (b, o, n) => ((SfListView)b).ShowFooter());

        readonly ScrollView scroll = new ScrollView();
        readonly StackLayout panel = new StackLayout { Spacing = 0 }, rows = new StackLayout { Spacing = 0 };
        readonly Button loadMore = new Button { Text = "Carregar mais" };
        readonly ActivityIndicator busy = new ActivityIndicator();
        DataTemplate itemTemplate;
        Orientation orientation;
        AutoFitMode autoFitMode;
        double itemSize = 40;
        Thickness itemSpacing;
        Color selectionBackgroundColor = Color.LightGray;
        LoadMoreOption loadMoreOption;
        ICommand loadMoreCommand;

        public SfListView()
        {
            loadMore.Clicked += (s, e) => LoadMore();
            scroll.Scrolled += (s, e) =>
            {
                bool horizontal = Orientation == Orientation.Horizontal;
                if (LoadMoreOption == LoadMoreOption.AutoOnScroll && (horizontal ? e.ScrollX + scroll.Width : e.ScrollY + scroll.Height) >= (horizontal ? scroll.ContentSize.Width : scroll.ContentSize.Height) - 1)
                    LoadMore();
            };
            panel.Children.Add(rows);
            panel.Children.Add(busy);
            panel.Children.Add(loadMore);
            scroll.Content = panel;
            Content = scroll;
            Refresh();
        }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public ObservableCollection<object> SelectedItems { get => (ObservableCollection<object>)GetValue(SelectedItemsProperty); set => SetValue(SelectedItemsProperty, value); }
        public SelectionMode SelectionMode { get => (SelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public bool IsBusy { get => (bool)GetValue(IsBusyProperty); set => SetValue(IsBusyProperty, value); }
        public DataTemplate ItemTemplate { get => itemTemplate; set { itemTemplate = value; Refresh(); } }
        public Orientation Orientation { get => orientation; set { orientation = value; Refresh(); } }
        public AutoFitMode AutoFitMode { get => autoFitMode; set { autoFitMode = value; Refresh(); } }
        public double ItemSize { get => itemSize; set { itemSize = value; Refresh(); } }
        public Thickness ItemSpacing { get => itemSpacing; set { itemSpacing = value; Refresh(); } }
        public Color SelectionBackgroundColor { get => selectionBackgroundColor; set { selectionBackgroundColor = value; ShowSelection(); } }
        /// <summary>
        /// Stored but ignored, so selection always follows a tap.
        /// </summary>
        public TouchGesture SelectionGesture { get; set; }
        public bool IsScrollBarVisible
        {
            get => scroll.HorizontalScrollBarVisibility != ScrollBarVisibility.Never;
            set => scroll.HorizontalScrollBarVisibility = scroll.VerticalScrollBarVisibility = value ? ScrollBarVisibility.Default : ScrollBarVisibility.Never;
        }
        public LoadMoreOption LoadMoreOption { get => loadMoreOption; set { loadMoreOption = value; ShowFooter(); } }
        public ICommand LoadMoreCommand { get => loadMoreCommand; set { loadMoreCommand = value; ShowFooter(); } }
        public object LoadMoreCommandParameter { get; set; }

        public event EventHandler<ItemTappedEventArgs> ItemTapped;

        void Watch(object oldValue, object newValue, NotifyCollectionChangedEventHandler handler)
        {
            if (oldValue is INotifyCollectionChanged o) o.CollectionChanged -= handler;
            if (newValue is INotifyCollectionChanged n) n.CollectionChanged += handler;
            handler(newValue, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (sender != ItemsSource) return;
            if (e.Action == NotifyCollectionChangedAction.Add && e.NewStartingIndex >= 0)
                for (int i = 0; i < e.NewItems.Count; i++) rows.Children.Insert(e.NewStartingIndex + i, CreateRow(e.NewItems[i]));
            else Refresh();
        }

        void Refresh()
        {
            bool horizontal = Orientation == Orientation.Horizontal;
            scroll.Orientation = horizontal ? ScrollOrientation.Horizontal : ScrollOrientation.Vertical;
            panel.Orientation = rows.Orientation = horizontal ? StackOrientation.Horizontal : StackOrientation.Vertical;
            rows.Children.Clear();
            foreach (var item in ItemsSource ?? new object[0]) rows.Children.Add(CreateRow(item));
            ShowSelection();
            ShowFooter();
        }

        View CreateRow(object item)
        {
            var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
            var content = template?.CreateContent();
            if (content is BindableObject cell) cell.BindingContext = item;
            var row = new ContentView { Content = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item?.ToString() }, BindingContext = item, Padding = ItemSpacing };
            if (Orientation == Orientation.Horizontal) row.WidthRequest = ItemSize;
            else if (AutoFitMode == AutoFitMode.None) row.HeightRequest = ItemSize;
            row.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => OnTapped(item)) });
            return row;
        }

        void OnTapped(object item)
        {
            if (SelectedItems == null) SelectedItems = new ObservableCollection<object>();
            if (SelectionMode == SelectionMode.Multiple)
            {
                if (!SelectedItems.Remove(item)) SelectedItems.Add(item);
                SelectedItem = SelectedItems.LastOrDefault();
            }
            else if (SelectionMode == SelectionMode.Single)
            {
                SelectedItems.Clear();
                SelectedItems.Add(item);
                SelectedItem = item;
            }
            ShowSelection();
            ItemTapped?.Invoke(this, new ItemTappedEventArgs(item));
        }

        void OnSelectionChanged(object sender, NotifyCollectionChangedEventArgs e) => ShowSelection();

        void ShowSelection()
        {
            foreach (var row in rows.Children)
                row.BackgroundColor = SelectedItems?.Contains(row.BindingContext) == true || (SelectedItem != null && Equals(SelectedItem, row.BindingContext)) ? SelectionBackgroundColor : Color.Default;
        }

        void ShowFooter()
        {
            busy.IsVisible = busy.IsRunning = IsBusy;
            loadMore.IsVisible = LoadMoreOption == LoadMoreOption.Manual && LoadMoreCommand != null && !IsBusy;
        }

        void LoadMore()
        {
            if (!IsBusy && LoadMoreCommand?.CanExecute(LoadMoreCommandParameter) == true) LoadMoreCommand.Execute(LoadMoreCommandParameter);
        }
    }
}
