using System.Collections.Generic;
using Xamarin.Forms;

namespace Shared.Behaviors
{
    /// <summary>
    /// Formats an Entry's text to Mask as it is typed: each X takes a typed character, every
    /// other mask character is inserted at its place, and text longer than the mask is cut.
    /// For example "(XXX)XXX-XXXX" turns 5551234567 into (555)123-4567.
    /// </summary>
    public class MaskedBehavior : Behavior<Entry>
    {
        private string mask = "";
        private Dictionary<int, char> literals = new Dictionary<int, char>();

        public string Mask
        {
            get { return mask; }
            set
            {
                mask = value ?? "";
                literals = new Dictionary<int, char>();
                for (int i = 0; i < mask.Length; i++)
                {
                    if (mask[i] != 'X')
                        literals.Add(i, mask[i]);
                }
            }
        }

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

        private void OnEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = (Entry)sender;
            var text = entry.Text;

            if (string.IsNullOrEmpty(text) || mask.Length == 0)
                return;

            // Deleting keeps the text as the user left it, so a literal can be backspaced over.
            if (e.OldTextValue != null && text.Length < e.OldTextValue.Length)
                return;

            foreach (var literal in literals)
            {
                if (text.Length > literal.Key && text[literal.Key] != literal.Value)
                    text = text.Insert(literal.Key, literal.Value.ToString());
            }

            if (text.Length > mask.Length)
                text = text.Substring(0, mask.Length);

            if (entry.Text != text)
                entry.Text = text;
        }
    }
}
