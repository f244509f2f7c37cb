/*
 * Attached to a Xamarin.Forms ListView, it runs LoadMoreCommand when the item a set offset from
 * the end of the items source appears, so more data can be fetched as the user nears the bottom.
 * Attaching subscribes to ItemAppearing. Detaching unsubscribes and drops the list reference.
 */
using System;
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace FenroRio.Controls
{
    public class ListViewLoadMoreBehavior : Behavior<ListView>
    {
        public static readonly BindableProperty LoadMoreCommandProperty = BindableProperty.Create<ListViewLoadMoreBehavior, ICommand>(bp => bp.LoadMoreCommand, null);

        /// <summary>
        /// The offset counts back from the end. With the default of 1 and 20 items, the last item
        /// (index 19) triggers loading; with 3, index 17 does.
        /// </summary>
        public ListViewLoadMoreBehavior(int _diferenceOnItemToLoad = 1)
        {
            diferenceOnItemToLoad = _diferenceOnItemToLoad;
        }

        public ICommand LoadMoreCommand
        {

            get { return (ICommand)GetValue(LoadMoreCommandProperty); }
            set { SetValue(LoadMoreCommandProperty, value); }
        }

        private ListView listView;
        private int diferenceOnItemToLoad;

        protected override void OnAttachedTo(ListView bindable)
        {
            base.OnAttachedTo(bindable);
            listView = bindable;

            listView.ItemAppearing += InfiniteListView_ItemAppearing;
        }

        protected override void OnDetachingFrom(ListView bindable)
        {
            base.OnDetachingFrom(bindable);
            listView.ItemAppearing -= InfiniteListView_ItemAppearing;
            listView = null;
        }

        void InfiniteListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            try
            {
                var items = listView.ItemsSource as IList;
                var item = e.Item as object;

                // Items are compared by reference, and the command runs only if it is set and
                // CanExecute(null) allows it. A source that is not an IList never triggers. An
                // offset of zero or above the count throws, and the catch below swallows it.
                if (items != null && item == items[items.Count - diferenceOnItemToLoad])
                    if (LoadMoreCommand != null && LoadMoreCommand.CanExecute(null))
                        LoadMoreCommand.Execute(null);
            }
            catch (Exception) { }

        }
    }
}
