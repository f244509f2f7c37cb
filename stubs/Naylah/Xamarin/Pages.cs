// Stand-in for the Naylah framework: page bases.
using Xamarin.Forms;

namespace Naylah.Xamarin.Controls.Pages
{
    public interface IPageBase
    {
        bool? HandleBack { get; set; }
        bool IsLoading { get; set; }
        void OnCreate();
    }

    public abstract class ContentPageBase : ContentPage, IPageBase
    {
        public static readonly BindableProperty IsLoadingProperty = BindableProperty.Create(nameof(IsLoading), typeof(bool), typeof(ContentPageBase), false, BindingMode.OneWay);

        protected ContentPageBase()
        {
            HandleBack = true;
            OnCreate();
        }

        public bool? HandleBack { get; set; }

        public bool IsLoading
        {
            get => (bool)GetValue(IsLoadingProperty);
            set => SetValue(IsLoadingProperty, value);
        }

        public virtual void OnCreate()
        {
        }
    }

    public class MasterDetailNavigationPage : MasterDetailPage
    {
        public MasterDetailNavigationPage()
        {
            Master = new ContentPage { Title = "Menu" };
            Detail = new NavigationPage(new ContentPage());
        }
    }
}
