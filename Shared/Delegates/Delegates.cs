using Shared.Enums;
using Shared.Ordering.Elements;
using Shared.Ordering.Headers.Base;

namespace Shared.Delegates
{
    /// <summary>
    /// Callbacks that views and view models hand each other.
    /// </summary>
    public static class Delegates
    {
        public delegate void OnDoneDelegate(object obj);
        public delegate void OnBackDelegate();
        public delegate void OnHeaderCreatedDelegate(Header header);
        public delegate void OnHeaderDeletedDelegate(Header header);
        public delegate void OnHeaderProblemDelegate();
        public delegate void OnItemDeletedDelegate(Item item);
        public delegate void OnItemModifiedDelegate(Item item);
        /// <summary>
        /// Asks the view a yes/no question, such as "keypad visible".
        /// </summary>
        public delegate bool OnQueryView(string query);
    }

    public static class SortDelegates
    {
        public delegate void OnSortSelected(SortField sortField, SortDirection sortDirection);
    }

    public static class FocusDelegates
    {
        public delegate void OnFocusRequestedHandler();
        public delegate void OnFocusDismissedHandler();
    }
}
