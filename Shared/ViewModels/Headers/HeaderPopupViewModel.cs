using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Shared.Commands;
using Shared.Ordering.Containers;
using Shared.Ordering.Headers.Base;
using Shared.ViewModels.Base;
using Shared.Views.Sending;

namespace Shared.ViewModels.Headers
{
    /// <summary>
    /// What the order and AR option popups share: close, send and delete. Pages open from the
    /// popup go onto the main page's navigation, after the popup has closed.
    /// </summary>
    public abstract class HeaderPopupViewModel : BasePopupViewModel
    {
        protected Header header;

        public Delegates.Delegates.OnHeaderDeletedDelegate OnHeaderDeleted;

        public TapCommand CloseCommand { get; set; }
        public TapCommand SendCommand { get; set; }
        public TapCommand DeleteCommand { get; set; }

        /// <summary>
        /// A sent or locked header cannot be sent again.
        /// </summary>
        public bool IsSendVisible
        {
            get { return !header.Sent && !header.Locked; }
        }

        protected INavigation navigation
        {
            get { return Application.Current.MainPage.Navigation; }
        }

        protected HeaderPopupViewModel(Header header)
        {
            this.header = header;

            CloseCommand = new TapCommand(BackMethod, 1000);
            SendCommand = new TapCommand(sendMethod, 1000);
            DeleteCommand = new TapCommand(deleteMethod, 1000);
        }

        private async void sendMethod()
        {
            await PopupNavigation.PopAsync(false);

            // Every unsent header is offered, with this one chosen.
            var view = new SelectView(HeaderContainer.All.FindAll(x => !x.Sent), header);
            await navigation.PushAsync(view, false);
        }

        /// <summary>
        /// The header is marked deleted and saved, so the next start purges it from the
        /// database, and it leaves the list at once.
        /// </summary>
        private async void deleteMethod()
        {
            var confirm = await Application.Current.MainPage.DisplayAlert("Delete?", "Are you sure you want to delete this order?", "Yes", "No");
            if (!confirm) { return; }

            header.Deleted = true;
            header.Save(true);

            HeaderContainer.Remove(header);

            await PopupNavigation.PopAsync(false);

            OnHeaderDeleted?.Invoke(header);
        }
    }
}
