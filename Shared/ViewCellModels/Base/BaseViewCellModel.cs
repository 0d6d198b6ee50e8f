using System.ComponentModel;

namespace Shared.ViewCellModels.Base
{
    /// <summary>
    /// Property change plumbing shared by the list cell models.
    /// </summary>
    public abstract class BaseViewCellModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// With no name every binding on the cell is refreshed.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
