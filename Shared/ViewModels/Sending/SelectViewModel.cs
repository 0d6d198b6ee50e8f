/*
 * Lists the headers a user can pick for sending and hands the picked ones on to SendMultipleView.
 * The constructor chooses the source headers, wraps each eligible one in a selectable cell model
 * and preselects some of them. Tapping a cell toggles it. The send command is enabled only while
 * at least one cell is selected; it collects the selected models' headers in list order and pushes
 * the next page with the same default header and calling page.
 */
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Services;
using Shared.Commands;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Enums;
using Shared.Ordering.Headers;
using Shared.Ordering.Headers.Base;
using Shared.Setup;
using Shared.ViewCellModels.Sending;
using Shared.ViewModels.Base;
using Shared.Views.Sending;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace Shared.ViewModels.Sending
{
    public class SelectViewModel : BaseViewModel
    {
        /// <summary>
        /// Not used here except to be passed on to SendMultipleView when sending.
        /// </summary>
        private Page callingView;

        private List<Header> headers = new List<Header>();

        public override string SecondaryHeaderDisplayString
        {
            get
            {
                return "ORDERS TO SEND";
            }
        }

        private Header defaultHeader;

        public TapCommand BackCommand { get; set; }
        public TapCommand SendCommand { get; set; }
        public TapCommand HeaderTappedCommand { get; set; }

        /// <summary>
        /// Cell models shown in the list. sendCanExecute and sendMethod read only their Selected
        /// flags, so this collection holds the whole selection state.
        /// </summary>
        public ObservableCollection<ViewCellModels.Headers.HeaderViewCellModel> Headers { get; set; } = new ObservableCollection<ViewCellModels.Headers.HeaderViewCellModel>();

        public SelectViewModel(INavigation navigation, List<Header> _headers, Header defaultHeader, Page callingView) : base(navigation)
        {
            this.callingView = callingView;
            this.defaultHeader = defaultHeader;

            var reader = new SettingsReader(settings);

            // With the dashboard home screen and a default header, only that one header is
            // offered. Otherwise every passed header is offered, even when a default exists.
            if(reader.HomeScreen == "dashboard" && defaultHeader != null)
            {
                headers.Add(defaultHeader);
            }
            else
            {
                headers.AddRange(_headers);
            }

            foreach (var header in headers)
            {
                if (!header.Deleted)
                {
                    // This is an exact runtime type comparison, so only objects whose type is
                    // exactly AR take this branch; every other header is treated as an Order.
                    if(header.GetType() == typeof(AR))
                    {
                        var model = new SelectARViewCellModel(header as AR);

                        // Preselection rule: a complete cell starts selected when there is no
                        // default header, which selects all complete cells, or when it is the
                        // default, which selects just that one. Incomplete cells are still listed
                        // but start unselected.
                        if (!model.Incomplete)
                        {
                            if (defaultHeader == null || header == defaultHeader)
                            {
                                model.Selected = true;
                            }
                        }
                        
                        Headers.Add(model);
                    }
                    else
                    {
                        var order = header as Order;

                        var parameters = new ParameterReader(order.Parameters);

                        // An order with no items is skipped unless its parameters mark it as a
                        // survey.
                        if (order.All().Count != 0 || parameters.TypeOfHeader == TypeOfHeader.Survey)
                        {
                            var model = new SelectOrderViewCellModel(order);

                            if (!model.Incomplete)
                            {
                                if (defaultHeader == null || header == defaultHeader)
                                {
                                    model.Selected = true;
                                }
                            }

                            Headers.Add(model);
                        }
                    }
                }
            }

            BackCommand = new TapCommand(backMethod, 1000);
            SendCommand = new TapCommand(sendMethod, sendCanExecute, 1000);
            HeaderTappedCommand = new TapCommand(headerTappedMethod, 1000);
        }

        private void headerTappedMethod(object obj)
        {
            // Incomplete cells cannot be toggled, so they never become selected and are never
            // sent.
            if (obj == null) { return; }

            var model = obj as ViewCellModels.Headers.HeaderViewCellModel;

            if (model.Incomplete) { return; }

            model.Selected = !model.Selected;
        }

        private async void backMethod()
        {
            navigation.PopAsync(false);
        }

        private bool sendCanExecute()
        {
            return Headers.Any(x => x.Selected);
        }

        private void sendMethod()
        {
            var selected = Headers.Where(x => x.Selected).ToList();

            var selectedHeaders = new List<Header>();

            foreach (var model in selected)
            {
                selectedHeaders.Add(model.Header);
            }

            var view = new SendMultipleView(selectedHeaders, defaultHeader, callingView);
            navigation.PushAsync(view, false);
        }
    }
}
