/*
 * Keeps a pending sort field and direction, starting from the caller's current ones, and changes
 * them as the user taps choices. Each field has a flag and its negation, so the view can bind a
 * ticked and an empty mark to each choice. Changing the field raises all eight field flags, and
 * changing the direction raises both direction flags. Nothing is reported until the done command,
 * which passes the pair to SortSelected and then closes the popup.
 */
using Shared.Commands;
using Shared.Enums;
using static Shared.Delegates.SortDelegates;

namespace Shared.ViewModels.Prebooks
{
    /// <summary>
    /// The sort popup of the order screen: one field and one direction are ticked; OKAY hands
    /// them to SortSelected and closes the popup.
    /// </summary>
    public class OrderSortPopupViewModel : Base.BasePopupViewModel
    {
        /// <summary>
        /// One field is held rather than one flag per choice, so selecting a field clears the
        /// others without extra code.
        /// </summary>
        private SortField sortField;
        private SortDirection sortDirection;

        public OnSortSelected SortSelected { get; set; }

        public bool SortingByModified => sortField == SortField.Modified;
        public bool NotSortingByModified => !SortingByModified;
        public bool SortingByQuantity => sortField == SortField.Quantity;
        public bool NotSortingByQuantity => !SortingByQuantity;
        public bool SortingByDescription => sortField == SortField.Description;
        public bool NotSortingByDescription => !SortingByDescription;
        public bool SortingByItem => sortField == SortField.Item;
        public bool NotSortingByItem => !SortingByItem;

        /// <summary>
        /// Any direction other than Ascending shows as NotAscending.
        /// </summary>
        public bool Ascending => sortDirection == SortDirection.Ascending;
        public bool NotAscending => !Ascending;

        public TapCommand CommandSortModified { get; set; }
        public TapCommand CommandSortQuantity { get; set; }
        public TapCommand CommandSortDescription { get; set; }
        public TapCommand CommandSortItem { get; set; }
        public TapCommand CommandAscending { get; set; }
        public TapCommand CommandDescending { get; set; }
        public TapCommand CommandDone { get; set; }

        public OrderSortPopupViewModel(SortField currentSortField, SortDirection currentSortDirection)
        {
            sortField = currentSortField;
            sortDirection = currentSortDirection;

            CommandSortModified = new TapCommand(() => setField(SortField.Modified));
            CommandSortQuantity = new TapCommand(() => setField(SortField.Quantity));
            CommandSortDescription = new TapCommand(() => setField(SortField.Description));
            CommandSortItem = new TapCommand(() => setField(SortField.Item));
            CommandAscending = new TapCommand(() => setDirection(SortDirection.Ascending));
            CommandDescending = new TapCommand(() => setDirection(SortDirection.Descending));
            CommandDone = new TapCommand(doneMethod, 1000);
        }

        private void setField(SortField value)
        {
            // All eight are raised because the old field's flags turn off as the new one's turn
            // on; raising only the new pair would leave the old tick showing.
            sortField = value;
            NotifyPropertyChanged(nameof(SortingByModified));
            NotifyPropertyChanged(nameof(NotSortingByModified));
            NotifyPropertyChanged(nameof(SortingByQuantity));
            NotifyPropertyChanged(nameof(NotSortingByQuantity));
            NotifyPropertyChanged(nameof(SortingByDescription));
            NotifyPropertyChanged(nameof(NotSortingByDescription));
            NotifyPropertyChanged(nameof(SortingByItem));
            NotifyPropertyChanged(nameof(NotSortingByItem));
        }

        private void setDirection(SortDirection value)
        {
            sortDirection = value;
            NotifyPropertyChanged(nameof(Ascending));
            NotifyPropertyChanged(nameof(NotAscending));
        }

        private void doneMethod()
        {
            // SortSelected runs before BackMethod, so the caller receives the choice while the
            // popup is still open; with no handler set, the popup just closes and the choice goes
            // nowhere.
            SortSelected?.Invoke(sortField, sortDirection);
            BackMethod();
        }
    }
}
