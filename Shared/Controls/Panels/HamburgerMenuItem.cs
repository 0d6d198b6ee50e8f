namespace Shared.Controls.Panels
{
    /// <summary>
    /// One line of the header's slide-out menu. Text is shown; the action handed to
    /// SlideoutCommand is Action when given, else Text. An empty Text makes a blank separator
    /// line. Alert and Warning mark the line red or yellow.
    /// </summary>
    public class HamburgerMenuItem
    {
        public enum Icon { Home, User, Information, ExclamationMark }

        public HamburgerMenuItem(string text, Icon icon) : this(text, "")
        {
        }

        public HamburgerMenuItem(string text, string action)
        {
            Text = text;
            Action = action;
        }

        public string Text { get; set; }
        public string Action { get; set; }
        public bool Alert { get; set; }
        public bool Warning { get; set; }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Action) ? Text : Action;
        }
    }
}
