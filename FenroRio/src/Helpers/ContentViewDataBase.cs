/*
 * Base for reusable views typed to a view model T, giving them the shared style kit, a typed Vm
 * cast of whatever BindingContext they receive, and a helper that builds bindings from a lambda
 * over T.
 */
using System;
using System.Linq.Expressions;
using FenroRio.Mvvm;
using FenroRio.Styles;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenroRio.Helpers
{
    public abstract class ContentViewDataBase<T> : ContentView where T : AppViewModelBase
    {
        public ContentViewDataBase(bool setIsLoading = true)
        {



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
        /// <summary>
        /// Null until a BindingContext is set; a context of another type throws on the cast.
        /// </summary>
        public T Vm { get { return (T)BindingContext; } }
    }
}
