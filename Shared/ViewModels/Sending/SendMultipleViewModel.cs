using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Shared.Commands;
using Shared.Data;
using Shared.Ordering.Headers;
using Shared.Ordering.Headers.Base;
using Shared.ViewCellModels.Headers;
using Shared.ViewModels.Base;
using Shared.WebApi;

namespace Shared.ViewModels.Sending
{
    /// <summary>
    /// Sends the chosen orders and ARs one after another when the page first shows, each row
    /// showing how its send went. A sent header is locked and marked sent; one that fails stays
    /// unsent and can be tapped to try again. Done returns to the page sending started from.
    /// </summary>
    public class SendMultipleViewModel : BaseViewModel
    {
        private Header callingHeader;
        private Page callingView;
        private bool sending;

        public ObservableCollection<HeaderViewCellModel> Headers { get; set; } = new ObservableCollection<HeaderViewCellModel>();

        public TapCommand HeaderTappedCommand { get; set; }

        public override string SecondaryHeaderDisplayString => "SENDING";

        public SendMultipleViewModel(INavigation navigation, List<Header> headers, Header callingHeader, Page callingView) : base(navigation)
        {
            this.callingHeader = callingHeader;
            this.callingView = callingView;

            foreach (var header in headers)
            {
                if (header is AR ar)
                {
                    Headers.Add(new ARViewCellModel(ar));
                }
                else
                {
                    Headers.Add(new OrderViewCellModel(header as Order));
                }
            }

            HeaderTappedCommand = new TapCommand(headerTappedMethod, 1000);
        }

        public override void ViewAppearing(bool firstApperance)
        {
            base.ViewAppearing(firstApperance);

            if (firstApperance)
            {
                sendAll(Headers.ToList());
            }
        }

        private void headerTappedMethod(object obj)
        {
            var model = obj as HeaderViewCellModel;
            if (model != null && model.SendFailed && !sending)
            {
                sendAll(new List<HeaderViewCellModel> { model });
            }
        }

        private async void sendAll(List<HeaderViewCellModel> models)
        {
            sending = true;
            foreach (var model in models)
            {
                await send(model);
            }
            sending = false;
        }

        private async Task send(HeaderViewCellModel model)
        {
            var header = model.Header;

            model.SendFailed = false;

            if (header.Sent)
            {
                model.SendStatus = "SENT";
                return;
            }
            if (header.Incomplete)
            {
                fail(model, "MISSING REQUIREMENTS");
                return;
            }
            if (settings.IsOffline)
            {
                fail(model, "OFFLINE - SEND WHEN ONLINE");
                return;
            }

            model.SendStatus = "SENDING...";

            var locked = header.Locked;
            header.Sent = true;
            header.SentOn = DateTime.Now;
            header.Locked = true;

            var api = new WebApiSend();
            var now = DateTime.Now;
            var sent = true;

            // The lines go first, so the server never holds a sent header without them.
            var lines = header is AR ar ? ar.All().Cast<Record>() : (header as Order).All().Cast<Record>();
            foreach (var line in lines)
            {
                sent = await api.Send(settings.User, header is AR ? "payment" : "item", (object)line);
                if (!sent) { break; }
                line.Synced = now;
                line.Save(false);
            }

            if (sent)
            {
                sent = header is AR ? await api.Send(settings.User, "ar", header as AR) : await api.Send(settings.User, "order", header as Order);
            }

            if (!sent)
            {
                header.Sent = false;
                header.SentOn = default(DateTime);
                header.Locked = locked;
                fail(model, "SEND FAILED - TAP TO RETRY");
                return;
            }

            header.Save(true);
            header.Synced = DateTime.Now;
            header.Save(false);

            model.SendStatus = "SENT";
        }

        private void fail(HeaderViewCellModel model, string status)
        {
            model.SendFailed = true;
            model.SendStatus = status;
        }

        /// <summary>
        /// Waits for a running send; the pages above the calling page close, all of them when the
        /// calling header itself was sent.
        /// </summary>
        public override async void BackMethod()
        {
            if (sending) { return; }

            if (callingHeader != null && callingHeader.Sent || callingView == null || !navigation.NavigationStack.Contains(callingView))
            {
                await navigation.PopToRootAsync(false);
                return;
            }

            // The calling view's navigation, since this page's own is let go once it is popped.
            while (callingView.Navigation.NavigationStack.Last() != callingView)
            {
                await callingView.Navigation.PopAsync(false);
            }
        }
    }
}
