/*
 * Lets a view or button open an action sheet of choices and keeps the chosen item in a bindable
 * SelectedItem. Assigning ItemsSource copies its items into a dictionary keyed by fresh GUID
 * strings. Show builds an Acr.UserDialogs action sheet from that dictionary, and each option looks
 * its item up by key and writes it to SelectedItem. The extension methods create the picker, keep
 * its BindingContext in step with the host element, and wire Show to a tap behavior or to a
 * button's Clicked event.
 */
using Acr.UserDialogs;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace FenroRio.Controls
{
    public class AttachedSheetPicker : BindableObject
    {
        #region Events
        /// <summary>
        /// ItemSelected fires on any change of SelectedItem, including bindings and code;
        /// ItemSelectedByUser fires only after a pick from the sheet.
        /// </summary>
        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;
        public event EventHandler<SelectedItemChangedEventArgs> ItemSelectedByUser;
        private void RaiseItemSelected() => ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(SelectedItem));
        private void RaiseItemSelectedByUser() => ItemSelectedByUser?.Invoke(this, new SelectedItemChangedEventArgs(SelectedItem));
        #endregion

        #region Consts
        public enum AttachedPickerSheetStyle { Auto, Normal, Bottom }
        /// <summary>
        /// Keys are new GUID strings, so duplicate or equal items each get their own option and key
        /// lookups never collide.
        /// </summary>
        private Dictionary<string, object> itemsSourceDic = new Dictionary<string, object>();
        #endregion

        #region Bindable Properties
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(TitleProperty), typeof(string), typeof(AttachedSheetPicker));
        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public AttachedPickerSheetStyle Style { get; set; }

        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSourceProperty), typeof(IEnumerable), typeof(AttachedSheetPicker), propertyChanged: ItemSourcePropertChanged);
        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }
        private static void ItemSourcePropertChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var attacheSheet = bindable as AttachedSheetPicker;
            if (attacheSheet == null)
                return;

            // The dictionary is replaced before the null check, so a null ItemsSource leaves an
            // empty sheet. Items added later to the same collection are not seen until ItemsSource
            // is reassigned.
            attacheSheet.itemsSourceDic = new Dictionary<string, object>();
            if (newValue == null)
                return;

            foreach (var item in (IEnumerable)newValue)
            {
                attacheSheet.itemsSourceDic.Add(Guid.NewGuid().ToString(), item);
            }
        }

        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItemProperty), typeof(object), typeof(AttachedSheetPicker), propertyChanged: SelectedItemPropertyChanged);
        private static void SelectedItemPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var attacheSheet = bindable as AttachedSheetPicker;
            if (attacheSheet == null)
                return;

            // BindableObject runs this callback only when the stored value actually changes.
            attacheSheet.RaiseItemSelected();
        }
        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }
        #endregion

        #region Optional Properties
        public Func<object, string> PresentationConverter { get; set; }
        #endregion

        #region Public Methods
        public void Show()
        {
            // Bottom always uses the bottom sheet and Normal never does. Auto uses it only for at
            // most six items, so 6 items give a bottom sheet and 7 a normal one.
            ActionSheetConfig actionSheet = new ActionSheetConfig
            {
                UseBottomSheet = Style == AttachedPickerSheetStyle.Bottom || (Style == AttachedPickerSheetStyle.Auto && this.itemsSourceDic.Count <= 6),
                Title = Title
            };

            foreach (var dicItem in this.itemsSourceDic)
            {
                // Each loop iteration captures its own dicItem, so every option selects its own
                // key.
                actionSheet.Add(TryGetItemDescription(dicItem), () => TrySelectItem(dicItem.Key), null);
            }

            UserDialogs.Instance.ActionSheet(actionSheet);
        }
        /// <summary>
        /// A null item throws NullReferenceException here. Without a converter the text is
        /// ToString, and the GUID key is used only when ToString returns null.
        /// </summary>
        private string TryGetItemDescription(KeyValuePair<string, object> dicItem)
        {
            if (this.PresentationConverter != null)
                return TryGetItemDescription(dicItem.Value);

            return (dicItem.Value.ToString() ?? dicItem.Key.ToString());
        }
        /// <summary>
        /// Returns null when PresentationConverter is unset.
        /// </summary>
        public string TryGetItemDescription(object item)
        {
            return PresentationConverter?.Invoke(item);
        }
        /// <summary>
        /// The key lookup skips keys from a dictionary that ItemsSource has since replaced.
        /// Re-picking the current item raises ItemSelectedByUser but not ItemSelected.
        /// </summary>
        private void TrySelectItem(string key)
        {
            if (this.itemsSourceDic.TryGetValue(key, out object item))
            {
                this.SelectedItem = item;
                RaiseItemSelectedByUser();
            }
        }
        #endregion
    }

    public static class AttachedSheetPickerExtensions
    {
        /// <summary>
        /// Bindings set on the returned picker resolve against the element's current
        /// BindingContext.
        /// </summary>
        public static AttachedSheetPicker AttachSheetPicker(this View element, bool addTapViewBehavior = true)
        {
            var asp = new AttachedSheetPicker
            {
                BindingContext = element.BindingContext
            };

            element.BindingContextChanged += (s, e) =>
            {
                asp.BindingContext = element.BindingContext;
            };

            if (addTapViewBehavior)
            {
                var tapBehavior = new TapViewBehavior()
                { Command = new Command(() => { asp.Show(); }) };
                element.Behaviors.Add(tapBehavior);
            }

            return asp;
        }

        /// <summary>
        /// Passes false so no tap behavior is added; when useButtonClick is set, Clicked opens the
        /// sheet instead.
        /// </summary>
        public static AttachedSheetPicker AttachSheetPicker(this Button button, bool usePresentationAsButtonText = true, bool useButtonClick = true)
        {
            var asp = AttachSheetPicker((View)button, false);
            if (usePresentationAsButtonText)
            {
                asp.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == AttachedSheetPicker.SelectedItemProperty.PropertyName)
                    {
                        button.Text = asp.TryGetItemDescription(asp.SelectedItem);
                    }
                };
            }

            if (useButtonClick)
            {
                button.Clicked += (s, e) => { asp.Show(); };
            }

            return asp;
        }
    }
}
