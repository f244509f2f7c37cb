// Stand-in for Syncfusion.SfPicker.XForms: one Picker per column, shown while IsOpen, holding SelectedItem and raising SelectionChanged and OkButtonClicked.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.SfPicker.XForms
{
    public class SelectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Carries only the new value, whereas Syncfusion's selection args also hold the old one.
        /// </summary>
        public SelectionChangedEventArgs(object newValue) => NewValue = newValue;
        public object NewValue { get; }
    }

    public class SfPicker : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(object), typeof(SfPicker), null,
            propertyChanged: (b, o, n) => ((SfPicker)b).Build());
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfPicker), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SfPicker)b).Sync());
        public static readonly BindableProperty IsOpenProperty = BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(SfPicker), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SfPicker)b).body.IsVisible = (bool)n);

        readonly Label header = new Label();
        readonly StackLayout columns = new StackLayout { Orientation = StackOrientation.Horizontal }, footer, body;
        List<List<object>> items = new List<List<object>>();
        bool multiColumn, syncing, showColumnHeader;
        object columnHeaderText;

        public SfPicker()
        {
            footer = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                IsVisible = false,
                Children = { new Button { Text = "Cancelar", Command = new Command(() => IsOpen = false) }, new Button { Text = "OK", Command = new Command(Ok) } },
            };
            // Each column is a plain Xamarin.Forms Picker, not the scrolling wheel column that
            // Syncfusion's picker draws.
            Content = body = new StackLayout { IsVisible = false, Children = { header, columns, footer } };
        }

        public object ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public bool IsOpen { get => (bool)GetValue(IsOpenProperty); set => SetValue(IsOpenProperty, value); }
        public string HeaderText { get => header.Text; set => header.Text = value; }
        public bool ShowHeader { get => header.IsVisible; set => header.IsVisible = value; }
        public bool ShowFooter { get => footer.IsVisible; set => footer.IsVisible = value; }
        public bool ShowColumnHeader { get => showColumnHeader; set { showColumnHeader = value; Build(); } }
        public object ColumnHeaderText { get => columnHeaderText; set { columnHeaderText = value; Build(); } }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
        public event EventHandler<SelectionChangedEventArgs> OkButtonClicked;

        void Build()
        {
            var source = (ItemsSource as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();
            multiColumn = source.Count > 0 && source.All(c => c is IEnumerable && !(c is string));
            items = multiColumn ? source.Select(c => ((IEnumerable)c).Cast<object>().ToList()).ToList() : new List<List<object>> { source };
            var titles = columnHeaderText is IEnumerable list && !(columnHeaderText is string) ? list.Cast<object>().ToList() : new List<object> { columnHeaderText };
            columns.Children.Clear();
            for (int i = 0; i < items.Count; i++)
            {
                var picker = new Picker { ItemsSource = items[i], Title = ShowColumnHeader && i < titles.Count ? titles[i]?.ToString() : null, HorizontalOptions = LayoutOptions.FillAndExpand };
                picker.SelectedIndexChanged += (s, e) => Pick();
                columns.Children.Add(picker);
            }
            Sync();
        }

        void Sync()
        {
            syncing = true;
            var selected = multiColumn ? (SelectedItem as IEnumerable)?.Cast<object>().ToList() : new List<object> { SelectedItem };
            for (int i = 0; i < columns.Children.Count; i++)
            {
                var value = selected != null && i < selected.Count ? selected[i] : null;
                ((Picker)columns.Children[i]).SelectedIndex = items[i].FindIndex(x => Equals(x, value) || (value != null && x?.ToString() == value.ToString()));
            }
            syncing = false;
        }

        void Pick()
        {
            if (syncing) return;
            var values = columns.Children.Cast<Picker>().Select(p => p.SelectedItem).ToList();
            SelectedItem = multiColumn ? new ObservableCollection<object>(values) : values.FirstOrDefault();
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(SelectedItem));
        }

        void Ok()
        {
            IsOpen = false;
            OkButtonClicked?.Invoke(this, new SelectionChangedEventArgs(SelectedItem));
        }
    }
}
