using Xamarin.Forms;

namespace Shared.Controls.Keyboards
{
    /// <summary>
    /// A keypad a page shows in place of the system keyboard. It reports keys through its events;
    /// the page owns the text being edited.
    /// </summary>
    public interface IKeyboard
    {
        event OnKeypadValueEnteredHandler OnKeypadValueEntered;
        event OnKeypadDeleteHandler OnKeypadDelete;
        event OnKeypadDismissedHandler OnKeypadDismissed;
        event OnKeypadAcceptedHandler OnKeypadAccepted;
        event OnKeypadChangedHandler OnKeypadChanged;

        double KeypadHeight { get; }
        View View { get; }
        bool AllowDismiss { get; set; }
    }
}
