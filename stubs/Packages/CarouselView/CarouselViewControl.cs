// Stand-in for CarouselView.FormsPlugin: a pager that shows the item at Position through ItemTemplate, moved by swipes, arrows or Position, raising PositionSelected.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace CarouselView.FormsPlugin.Android
{
    public static class CarouselViewRenderer
    {
        /// <summary>
        /// Does nothing here. The real Init registers the Android renderer.
        /// </summary>
        public static void Init() { }
    }
}

namespace CarouselView.FormsPlugin.Abstractions
{
    public class PositionSelectedEventArgs : EventArgs
    {
        public PositionSelectedEventArgs(int newValue) => NewValue = newValue;
        public int NewValue { get; }
    }

    public class CarouselViewControl : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselViewControl), null,
            propertyChanged: (b, o, n) => ((CarouselViewControl)b).OnItemsSourceChanged(o, n));
        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselViewControl), 0, BindingMode.TwoWay,
            coerceValue: (b, v) => Math.Max(0, Math.Min((int)v, ((CarouselViewControl)b).Count - 1)),
            propertyChanged: (b, o, n) => ((CarouselViewControl)b).OnPositionChanged((int)n));

        readonly ContentView page = new ContentView();
        readonly Label indicators = new Label { HorizontalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.End, IsVisible = false };
        readonly Button previous, next;
        DataTemplate itemTemplate;

        public CarouselViewControl()
        {
            previous = new Button { Text = "‹", IsVisible = false, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, Command = new Command(() => Position--) };
            next = new Button { Text = "›", IsVisible = false, HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Center, Command = new Command(() => Position++) };
            foreach (var direction in new[] { SwipeDirection.Left, SwipeDirection.Right })
            {
                var swipe = new SwipeGestureRecognizer { Direction = direction };
                swipe.Swiped += (s, e) => Position += e.Direction == SwipeDirection.Left ? 1 : -1;
                GestureRecognizers.Add(swipe);
            }
            Content = new Grid { Children = { page, previous, next, indicators } };
        }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public int Position { get => (int)GetValue(PositionProperty); set => SetValue(PositionProperty, value); }
        public DataTemplate ItemTemplate { get => itemTemplate; set { itemTemplate = value; Show(); } }
        public bool ShowIndicators { get => indicators.IsVisible; set => indicators.IsVisible = value; }
        /// <summary>
        /// This stub stores the colour but never applies it. The real control uses it to tint the
        /// indicators that are not current.
        /// </summary>
        public Color IndicatorsTintColor { get; set; }
        public Color CurrentPageIndicatorTintColor { get => indicators.TextColor; set => indicators.TextColor = value; }
        public bool ShowArrows { get => next.IsVisible; set => previous.IsVisible = next.IsVisible = value; }
        public Color ArrowsBackgroundColor { get => next.BackgroundColor; set => previous.BackgroundColor = next.BackgroundColor = value; }
        public Color ArrowsTintColor { get => next.TextColor; set => previous.TextColor = next.TextColor = value; }

        public event EventHandler<PositionSelectedEventArgs> PositionSelected;

        int Count => ItemsSource?.Cast<object>().Count() ?? 0;

        void OnItemsSourceChanged(object oldValue, object newValue)
        {
            if (oldValue is INotifyCollectionChanged o) o.CollectionChanged -= OnCollectionChanged;
            if (newValue is INotifyCollectionChanged n) n.CollectionChanged += OnCollectionChanged;
            OnCollectionChanged(newValue, null);
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            CoerceValue(PositionProperty);
            Show();
        }

        void OnPositionChanged(int position)
        {
            Show();
            PositionSelected?.Invoke(this, new PositionSelectedEventArgs(position));
        }

        void Show()
        {
            var items = ItemsSource?.Cast<object>().ToList();
            indicators.Text = items == null ? "" : string.Concat(items.Select((x, i) => i == Position ? "●" : "○"));
            if (items == null || items.Count == 0)
            {
                page.Content = null;
                return;
            }
            var item = items[Math.Min(Position, items.Count - 1)];
            var content = (ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate)?.CreateContent();
            if (content is BindableObject cell) cell.BindingContext = item;
            page.Content = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item?.ToString() };
            page.BindingContext = item;
        }
    }
}
