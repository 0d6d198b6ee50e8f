namespace Shared
{
    public delegate void OnKeypadValueEnteredHandler(string value);
    public delegate void OnKeypadDeleteHandler();
    public delegate void OnKeypadDismissedHandler();
    public delegate void OnKeypadAcceptedHandler();
    /// <summary>
    /// The user picked another keypad; the allowed list goes with it so the next keypad offers
    /// the same choices.
    /// </summary>
    public delegate void OnKeypadChangedHandler(string[] keyboardsAllowed, string nextKeypad);
    /// <summary>
    /// A view model asks its page to show a keypad, the first of those allowed.
    /// </summary>
    public delegate void OnKeypadRequestHandler(string[] keyboardsAllowed);
    public delegate void OnKeypadDismissHandler();
}
