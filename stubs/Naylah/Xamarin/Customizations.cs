// Stand-in for the Naylah framework: loader overlay, card, section label, dividers, pinch-to-zoom and image gallery views.
using System;
using System.Collections;
using System.Collections.Specialized;
using Naylah.Xamarin.Common;
using Naylah.Xamarin.Controls.Pages;
using Xamarin.Forms;
using XView = Xamarin.Forms.View;

namespace Naylah.Xamarin.Controls.Customizations
{
    public class ContentLoader : Grid
    {
        public static readonly BindableProperty IsLoadingProperty = BindableProperty.Create(nameof(IsLoading), typeof(bool), typeof(ContentLoader), false,
            propertyChanged: (b, o, n) => ((ContentLoader)b).Update());

        readonly IPageBase page;
        XView content, loadingContent;
        bool? barBefore;

        public ContentLoader(IPageBase page)
        {
            this.page = page;
        }

        public bool IsLoading
        {
            get => (bool)GetValue(IsLoadingProperty);
            set => SetValue(IsLoadingProperty, value);
        }

        public bool HideNavigationBar { get; set; } = true;

        public bool HandlePageBack { get; set; }

        public XView Content
        {
            get => content;
            set { Swap(content, value, 0); content = value; }
        }

        public XView LoadingContent
        {
            get => loadingContent;
            set { Swap(loadingContent, value, Children.Count); loadingContent = value; Update(); }
        }

        void Swap(XView old, XView now, int index)
        {
            if (old != null)
                Children.Remove(old);
            if (now != null)
                Children.Insert(Math.Min(index, Children.Count), now);
        }

        void Update()
        {
            if (loadingContent != null)
                loadingContent.IsVisible = IsLoading;
            if (!(page is Page p))
                return;
            if (IsLoading && HideNavigationBar && barBefore == null)
            {
                barBefore = NavigationPage.GetHasNavigationBar(p);
                NavigationPage.SetHasNavigationBar(p, false);
            }
            else if (!IsLoading && barBefore != null)
            {
                NavigationPage.SetHasNavigationBar(p, barBefore.Value);
                barBefore = null;
            }
        }
    }

    public class CardView : Frame
    {
        public CardView()
        {
            CornerRadius = 4;
            HasShadow = true;
            Padding = 8;
            Margin = 4;
        }
    }

    public class LabelSection : Label
    {
        public LabelSection()
        {
            FontAttributes = FontAttributes.Bold;
            FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            Margin = new Thickness(8, 8, 8, 4);
            TextColor = (Application.Current as BootStrapper)?.StyleKit?.AccentColor ?? Color.Default;
        }
    }

    public class HeaderDivider : BoxView
    {
        public HeaderDivider()
        {
            HeightRequest = 1;
            BackgroundColor = (Application.Current as BootStrapper)?.StyleKit?.DividerColor ?? Color.LightGray;
        }
    }

    public class FooterDivider : HeaderDivider
    {
    }

    public class PinchToZoomContainer : ContentView
    {
        double startScale = 1, panX, panY;

        public PinchToZoomContainer()
        {
            var pinch = new PinchGestureRecognizer();
            pinch.PinchUpdated += (s, e) =>
            {
                if (Content == null)
                    return;
                if (e.Status == GestureStatus.Started)
                    startScale = Content.Scale;
                else if (e.Status == GestureStatus.Running)
                    Content.Scale = Math.Max(1, Math.Min(6, startScale * e.Scale));
            };
            var pan = new PanGestureRecognizer();
            pan.PanUpdated += (s, e) =>
            {
                if (Content == null || Content.Scale <= 1)
                    return;
                if (e.StatusType == GestureStatus.Started)
                {
                    panX = Content.TranslationX;
                    panY = Content.TranslationY;
                }
                else if (e.StatusType == GestureStatus.Running)
                {
                    var limitX = Width * (Content.Scale - 1) / 2;
                    var limitY = Height * (Content.Scale - 1) / 2;
                    Content.TranslationX = Math.Max(-limitX, Math.Min(limitX, panX + e.TotalX));
                    Content.TranslationY = Math.Max(-limitY, Math.Min(limitY, panY + e.TotalY));
                }
            };
            GestureRecognizers.Add(pinch);
            GestureRecognizers.Add(pan);
        }
    }

    public class ImageGalleryView : ScrollView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ImageGalleryView), null,
            propertyChanged: (b, o, n) => ((ImageGalleryView)b).OnItemsSourceChanged(o as INotifyCollectionChanged, n as INotifyCollectionChanged));

        readonly StackLayout strip = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 4 };

        public ImageGalleryView()
        {
            Orientation = ScrollOrientation.Horizontal;
            Content = strip;
        }

        public event EventHandler<object> ItemClick;

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate { get; set; }

        void OnItemsSourceChanged(INotifyCollectionChanged old, INotifyCollectionChanged now)
        {
            if (old != null)
                old.CollectionChanged -= Rebuild;
            if (now != null)
                now.CollectionChanged += Rebuild;
            Rebuild(null, null);
        }

        void Rebuild(object sender, NotifyCollectionChangedEventArgs e)
        {
            strip.Children.Clear();
            if (ItemsSource == null || ItemTemplate == null)
                return;
            foreach (var item in ItemsSource)
            {
                var view = (XView)ItemTemplate.CreateContent();
                view.BindingContext = item;
                var tap = new TapGestureRecognizer();
                tap.Tapped += (s, a) => ItemClick?.Invoke(this, item);
                view.GestureRecognizers.Add(tap);
                strip.Children.Add(view);
            }
        }
    }
}
