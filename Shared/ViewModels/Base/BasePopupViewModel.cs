/*
 * Base class for popup view models. It provides property-change notification, a back command that
 * closes the top popup through Rg.Plugins.Popup's PopupNavigation, access to the shared
 * Settings.Instance and a global IFileSystem, and wrappers around the LoadingPage wait screen.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Shared.Commands;
using Shared.Setup;
using Shared.ServiceInterfaces;
using Rg.Plugins.Popup.Services;
using Shared.General;

namespace Shared.ViewModels.Base
{
    public class BasePopupViewModel : INotifyPropertyChanged
    {
        public BasePopupViewModel()
        {
            BackCommand = new TapCommand(BackMethod, BackCanExecute, 1000);
        }

        protected void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public TapCommand BackCommand { get; set; }

        protected Settings settings
        {
            // The setter replaces the global Settings.Instance, so every view model reading it
            // sees the new object.
            get { return Settings.Instance; }
            set { Settings.Instance = value; }
        }

        protected IFileSystem fileSystem
        {
            // Each read asks DependencyService for the global IFileSystem instance.
            get { return DependencyService.Get<IFileSystem>(DependencyFetchTarget.GlobalInstance); }
        }

        public virtual bool BackCanExecute()
        {
            return true;
        }

        public virtual void BackMethod()
        {
            // Closes the topmost popup without animation. The returned task is not awaited.
            PopupNavigation.PopAsync(false);
        }

        protected async Task ShowWaitScreen(string text)
        {
            await LoadingPage.Show(text);
        }

        protected async Task HideWaitScreen()
        {
            await LoadingPage.Hide();
        }
    }
}
