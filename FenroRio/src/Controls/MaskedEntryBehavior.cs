/*
 * Formats an Entry's text against a mask as the user types. Every mask character other than 'X' is
 * a literal, which is inserted at its position. Text longer than the mask is cut back. Setting
 * Mask rebuilds the table of literal positions, and each text change re-applies that table.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace FenroRio.Controls
{
    public class MaskedEntryBehavior : Behavior<Entry>
    {
        #region Private Fields
        private IDictionary<int, char> _positions;
        private string _mask = "";
        #endregion

        #region Public Properties
        public string Mask
        {
            get { return _mask; }
            set
            {
                _mask = value;
                SetPositions();
            }
        }
        #endregion

        #region Protected Methods
        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += OnEntryTextChanged;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnEntryTextChanged;
            base.OnDetachingFrom(entry);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// For the mask "XXX.XXX-XX" the table holds 3 -&gt; '.' and 7 -&gt; '-'. A null or empty
        /// mask clears the table, which turns formatting off.
        /// </summary>
        private void SetPositions()
        {
            if (string.IsNullOrEmpty(Mask))
            {
                _positions = null;
                return;
            }

            var positions = new Dictionary<int, char>();
            for (var i = 0; i < Mask.Length; i++)
                if (Mask[i] != 'X')
                    positions.Add(i, Mask[i]);

            _positions = positions;
        }

        private void OnEntryTextChanged(object sender, TextChangedEventArgs args)
        {
            Entry entry = sender as Entry;
            string text = entry.Text;

            // A hidden entry is left as it is: it may share its binding with a shown one of another mask.
            if (string.IsNullOrWhiteSpace(text) || _positions == null || !entry.IsVisible) return;

            // Drops the newest character when the text outgrows the mask. The assignment raises
            // TextChanged again, and that call formats the shortened text.
            if (text.Length > _mask.Length)
            {
                entry.Text = text.Remove(text.Length - 1);
                return;
            }

            // A literal is checked only once the text reaches its position. With the mask
            // "XXX.XXX", typing "1234" gives "123.4", while "123" is left as it is.
            foreach (KeyValuePair<int, char> position in _positions)
            {
                if (text.Length >= (position.Key + 1))
                {
                    char value = position.Value;
                    string strValue = value.ToString();
                    if (text.Substring(position.Key, 1) != strValue)
                        text = text.Insert(position.Key, strValue);
                }
            }

            // Assigning only when something changed keeps the TextChanged event from re-entering
            // without end.
            if (entry.Text != text) entry.Text = text;
        }

        #endregion
    }
}
