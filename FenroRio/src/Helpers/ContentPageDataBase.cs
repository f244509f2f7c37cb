/*
 * Base page for screens backed by a view model of type T. The constructor applies the navigation
 * bar options, resolves T from the app container and makes it the BindingContext, and paints the
 * background from the shared style kit. It then optionally puts the view model into its loading
 * state and finally calls the subclass's OnCreate. Vm and CreateBinding give subclasses typed
 * access to that view model.
 */
using Acr.UserDialogs;
using Autofac;
using FenroRio.Controls;
using FenroRio.Helpers;
using FenroRio.Infra.Controls.Buttons;
using FenroRio.Infra.Controls.Layouts;
using FenroRio.Infra.Controls.Pages;
using FenroRio.Models;
using FenroRio.Mvvm;
using FenroRio.Styles;
using System;
using System.Linq.Expressions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenroRio.Helpers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public abstract class ContentPageDataBase<T> : Naylah.Xamarin.Controls.Pages.ContentPageBase where T : FenroRio.Mvvm.AppViewModelBase
    {
        public ContentPageDataBase(bool setIsLoading = true, bool hideNavigationBar = false, bool navigationBarButtonVisible = true)
        {
            if (hideNavigationBar) NavigationPage.SetHasNavigationBar(this, false);
            if (!navigationBarButtonVisible) NavigationPage.SetHasBackButton(this, false);
            BindingContext = App.Resolve<T>();
            BackgroundColor = App.Current.StyleKit.BackgroundPrimary;
            if (setIsLoading) Vm?.SetIsLoading(true);
            // OnCreate runs inside the base constructor, before the derived constructor body, so
            // it must not depend on anything that body assigns.
            OnCreate();
        }

        public abstract void OnCreate();

        public static Binding CreateBinding(Expression<Func<T, object>> propertyGetter, BindingMode mode = BindingMode.Default, IValueConverter converter = null, object converterParameter = null, string stringFormat = null)
        {
            return Binding.Create(propertyGetter, mode, converter, converterParameter, stringFormat);
        }

        public FenroRioStyleKit StyleKit
        {
            get
            {
                return App.Current.StyleKit;
            }
        }
        public T Vm { get { return (T)BindingContext; } }
    }
}
