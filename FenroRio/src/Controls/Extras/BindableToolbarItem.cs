/*
 * Toolbar item with a two-way bindable IsVisible that defaults to true. It shows or hides itself
 * by adding itself to, or removing itself from, its parent page's ToolbarItems on the main thread.
 */
using System;
using Xamarin.Forms;

namespace FenroRio.Controls.Extras
{
    public class BindableToolbarItem : ToolbarItem
    {
        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(BindableToolbarItem), true, BindingMode.TwoWay, null, OnIsVisibleChanged, null, null, null);

        public bool IsVisible
        {
            get => (bool)GetValue(IsVisibleProperty);
            set => SetValue(IsVisibleProperty, value);
        }

        static void OnIsVisibleChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            // Nothing happens until the item has a parent, and that parent is cast to ContentPage.
            if (!(bindable is BindableToolbarItem toolbarItem) || toolbarItem.Parent == null) return;
            var toolbarItems = ((ContentPage)toolbarItem.Parent).ToolbarItems;
            // The collection changes only when its membership differs from the new value, so
            // setting the same value twice adds or removes nothing.
            if ((bool)newvalue && !toolbarItems.Contains(toolbarItem))
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() => toolbarItems.Add(toolbarItem));
            }
            else if (!(bool)newvalue && toolbarItems.Contains(toolbarItem))
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() => toolbarItems.Remove(toolbarItem));
            }
        }
    }
}
