using System.ComponentModel;
using System.Windows.Input;
using Shared.Resources;
using Xamarin.Forms;

namespace Shared.Controls.Buttons
{
    /// <summary>
    /// What a TileFlagButton shows and does. Action names the flag ("history", "prebook",
    /// "component", "substitute"); its colours come from the app resources of that name, as the
    /// other tiles colour the same flags.
    /// </summary>
    public class TileFlagButtonModel : INotifyPropertyChanged
    {
        private string text;
        private bool isVisible;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Action { get; set; }

        public ICommand Command { get; set; }

        public string Text
        {
            get { return text; }
            set { text = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Text))); }
        }

        public bool IsVisible
        {
            get { return isVisible; }
            set { isVisible = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsVisible))); }
        }

        public Color BackColor
        {
            get { return Action == "substitute" ? Color.FromRgb(255, 233, 51) : ResourceContainer.Get<Color>(Action + "Backcolor"); }
        }

        public Color ForeColor
        {
            get { return Action == "substitute" ? Color.Black : ResourceContainer.Get<Color>(Action + "Forecolor"); }
        }

        public Color BorderColor
        {
            get { return Action == "substitute" ? Color.Transparent : ResourceContainer.Get<Color>(Action + "Bordercolor"); }
        }
    }
}
