/*
 * Drives the accounts-receivable menu screen for one AR record: it exposes header text, payment
 * and invoice totals with their colours, the slide-out menu, and the shortcut buttons. The screen
 * opens child pages for sending, payment entry, the invoice list and instructions. Each child page
 * gets an OnDone callback that raises change notifications here, so totals and alert flags read
 * fresh values from the AR record after the child page saves it. Clearing resets both the record
 * and every invoice, saves them, and refreshes all bindings.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Shared.Commands;
using Shared.Helpers.Devices;
using Shared.Controls.Panels;
using Shared.ViewModels.Base;

using Shared.Ordering.Headers;
using Shared.Ordering.Elements;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Factories;
using Shared.Ordering.Containers;

using Shared.Views.Sending;
using Shared.Views.Instructions;
using Shared.Views.AccountsReceivable;

using Shared.Extensions;
using System.Collections.Generic;

namespace Shared.ViewModels.AccountsReceivable
{
    public class ARMenuViewModel : BaseViewModel
    {
        /// <summary>
        /// The AR record this screen reads every displayed value from; its child pages are handed
        /// this same instance.
        /// </summary>
        AR ar;

        ParameterReader parameterReader;

        public override string PrimaryHeaderDisplayString
        {
            get
            {
                // Falls back to the base header text when the record has no customers.
                if (ar.Customers.Count > 0)
                {
                    return ar.Customers[0].DisplayName;
                }

                return base.PrimaryHeaderDisplayString;
            }
        }

        public override string SecondaryHeaderDisplayString
        {
            get
            {
                return "AR MENU";
            }
        }

        public override ObservableCollection<HamburgerMenuItem> HamburgerMenuItems
        {
            // A new collection is built on every read, so raising a change for HamburgerMenuItems
            // lets the view pick up new Alert and Warning flags on the instructions entry.
            get
            {
                var items = new ObservableCollection<HamburgerMenuItem>();

                items.Add(new HamburgerMenuItem("HOME", ""));
                // Send is listed only while the record is neither sent nor locked, following
                // IsSendVisible.
                if(IsSendVisible) { items.Add(new HamburgerMenuItem("SEND", "")); }
                if (ar.Instructions.Count > 0)
                {
                    // The "instructions" tag is the key that SlideoutAction matches
                    // case-insensitively to open the instruction page.
                    items.Add(new HamburgerMenuItem("AR INSTRUCTIONS", "instructions") { Alert = HasRequirements, Warning = HasWarning });
                }
                // Entries with empty text serve as separators between the menu groups.
                items.Add(new HamburgerMenuItem("", ""));

                items.Add(new HamburgerMenuItem("USER SETUP", ""));
                items.Add(new HamburgerMenuItem("HELP", ""));
                items.Add(new HamburgerMenuItem("REPORT A PROBLEM", ""));

                if (ar != null)
                {
                    items.Add(new HamburgerMenuItem("", ""));
                    items.Add(new HamburgerMenuItem($"HRID: {ar.HumanRedableId}", ""));
                }

                return items;
            }
        }

        public bool HasRequirements
        {
            get
            {
                return ar.Incomplete;
            }
        }

        public bool HasWarning
        {
            get
            {
                return ar.Warnings;
            }
        }

        public float PaymentCash
        {
            get
            {
                return ar.Cash;
            }
        }
        public float PaymentCheck
        {
            get
            {
                return ar.Check;
            }
        }
        public string PaymentCashText
        {
            get
            {
                return PaymentCash.ToString("F2");
            }
        }
        public string PaymentCheckText
        {
            get
            {
                return PaymentCheck.ToString("F2");
            }
        }
        public Color PaymentCashColor
        {
            get
            {
                // Zero or negative amounts are shown dim gray and positive amounts black; the
                // other three colour properties use the same rule.
                return (PaymentCash > 0) ? Color.Black : Color.DimGray;
            }
        }
        public Color PaymentCheckColor
        {
            get
            {
                return (PaymentCheck > 0) ? Color.Black : Color.DimGray;
            }
        }

        public float InvoiceTotal
        {
            get
            {
                // Recomputed from the record's invoices on each read, so nothing is cached between
                // refreshes.
                return ar.All().Sum(x => x.Total);
            }
        }
        public float InvoicePaid
        {
            get
            {
                // Leaving out invoices with zero paid does not change the sum; it only skips
                // entries that would add nothing.
                return ar.All().Where(x => x.Paid != 0).Sum(x => x.Paid);
            }
        }
        public string InvoiceTotalText
        {
            get
            {
                return InvoiceTotal.ToString("F2");
            }
        }
        public string InvoicePaidText
        {
            get
            {
                return InvoicePaid.ToString("F2");
            }
        }
        public Color InvoiceTotalColor
        {
            get
            {
                return (InvoiceTotal > 0) ? Color.Black : Color.DimGray;
            }
        }
        public Color InvoicePaidColor
        {
            get
            {
                return (InvoicePaid > 0) ? Color.Black : Color.DimGray;
            }
        }

        public bool IsSendVisible
        {
            get
            {
                // Either flag hides Send, so a sent or locked record cannot be sent again from
                // this menu.
                if (ar.Sent || ar.Locked)
                {
                    return false;
                }
                return true;
            }
        }

        public TapCommand SendCommand { get; set; }
        public TapCommand ShortcutCommand { get; set; }
        public TapCommand PayCommand { get; set; }
        public TapCommand InvoiceCommand { get; set; }
        public TapCommand ClearCommand { get; set; }

        /// <summary>
        /// The view always has at least three shortcut slots to bind to; the constructor pads the
        /// list with empty Shortcut objects.
        /// </summary>
        public List<Shortcut> Shortcuts { get; set; } = new List<Shortcut>();
        public ObservableCollection<Detail> HeaderDetails { get; set; } = new ObservableCollection<Detail>();

        public ARMenuViewModel(INavigation navigation, AR ar) : base(navigation)
        {
            this.ar = ar;

            // Built from the record's parameters.
            parameterReader = new ParameterReader(ar.Parameters);

            HeaderDetails.AddRange(ar.Details);

            // A record that has been sent shows no configured shortcuts, only the empty
            // placeholders added below.
            if (!ar.Sent)
            {
                foreach (Shortcut shortcut in ar.Shortcuts)
                {
                    Shortcuts.Add(shortcut);
                }
            }

            // Pads the list to a minimum of three but never trims it: one configured shortcut gets
            // two blanks, a sent record gets three, and five configured shortcuts stay five.
            while (Shortcuts.Count < 3)
            {
                Shortcuts.Add(new Shortcut());
            }

            SendCommand = new TapCommand(sendMethod);
            ShortcutCommand = new TapCommand(shortcutMethod);
            PayCommand = new TapCommand(payMethod);
            InvoiceCommand = new TapCommand(invoiceMethod);
            ClearCommand = new TapCommand(clearMethod);
        }

        public override async Task SlideoutAction(object obj)
        {
            // A null argument becomes an empty string, so it falls through to the base handler.
            if ((obj?.ToString() ?? "").ToLower() == "instructions")
            {
                InstructionView view = new InstructionView(ar);

                // Once the instruction page finishes, the alert and warning flags and the menu
                // built from them are re-read.
                view.OnDone = new Delegates.Delegates.OnDoneDelegate(_obj =>
                {

                    NotifyPropertyChanged("HasRequirements");
                    NotifyPropertyChanged("HasWarning");
                    NotifyPropertyChanged("HamburgerMenuItems");
                });

                await navigation.PushAsync(view, false);
            }
            else
            {
                await base.SlideoutAction(obj);
            }

        }

        async void shortcutMethod(object obj)
        {
            // A null tap argument ends the method before the cast and the Action lookup.
            if (obj == null)
            {
                return;
            }

            Shortcut shortcut = obj as Shortcut;

            switch (shortcut.Action.ToLower())
            {
                case "instructions":
                    {
                        var parameters = shortcut.ShortcutParameters;
                        // A shortcut with no named instruction opens the general instruction page,
                        // the same path the slide-out menu uses.
                        if (parameters == null || string.IsNullOrEmpty(parameters.Instruction))
                        {
                            SlideoutAction("instructions");
                            break;
                        }
                        // The instruction key and the shortcut's parameter are both lowercased, so
                        // matching ignores case; when no key matches, the tap does nothing.
                        var instruction = ar.Instructions.FirstOrDefault(x => x.Key.ToLower() == parameters.Instruction.ToLower());

                        if (instruction == null)
                        {
                            break;
                        }

                        InstructionViewFactory factory = new InstructionViewFactory();
                        // The factory can return null for an instruction it has no view for; in
                        // that case nothing is pushed.
                        var iView = factory.Create(ar, instruction);

                        if(iView == null)
                        {
                            break;
                        }

                        iView.OnDone = new Delegates.Delegates.OnDoneDelegate(_obj =>
                        {
                            NotifyPropertyChanged("HasRequirements");
                            NotifyPropertyChanged("HasWarning");
                            NotifyPropertyChanged("HamburgerMenuItems");
                        });

                        await navigation.PushAsync(iView.Page, false);

                        break;
                    }
                case "home":
                    {
                        SlideoutAction("home");
                        break;
                    }
                default:
                    break;
            }
        }

        async void sendMethod()
        {
            // Every header in the shared container that is not yet sent is offered on the select
            // page, together with this AR record.
            var headers = HeaderContainer.All.FindAll(x => !x.Sent);

            SelectView view = new SelectView(headers, ar);

            await navigation.PushAsync(view, false);
        }

        async void payMethod()
        {
            ARPaymentView view = new ARPaymentView(ar);

            // The payment page edits cash and check on the record, so only the payment texts and
            // colours need refreshing when it finishes.
            view.OnDone = new Delegates.Delegates.OnDoneDelegate(obj =>
            {
                NotifyPropertyChanged("PaymentCashText");
                NotifyPropertyChanged("PaymentCheckText");

                NotifyPropertyChanged("PaymentCashColor");
                NotifyPropertyChanged("PaymentCheckColor");
            });

            navigation.PushAsync(view, false);
        }

        async void invoiceMethod()
        {
            ARInvoiceListView view = new ARInvoiceListView(ar);

            // The invoice list changes the paid amounts on invoices, so only the invoice total and
            // paid texts and colours are refreshed.
            view.OnDone = new Delegates.Delegates.OnDoneDelegate(obj =>
            {
                NotifyPropertyChanged("InvoiceTotalText");
                NotifyPropertyChanged("InvoicePaidText");

                NotifyPropertyChanged("InvoiceTotalColor");
                NotifyPropertyChanged("InvoicePaidColor");
            });

            navigation.PushAsync(view, false);
        }

        async void clearMethod()
        {
            // Nothing changes unless the user confirms with "Yes".
            var alert = await DisplayAlert("Clear?", "Are you sure you want to clear all payment information?", "Yes", "No");

            if (alert)
            {
                ar.Cash = 0;
                ar.Check = 0;
                ar.CheckNumber = "";

                // Each invoice is zeroed and saved on its own before the record is saved.
                foreach (var invoice in ar.All())
                {
                    invoice.Paid = 0;
                    invoice.Save(true);
                }

                ar.Save(true);

                // A null property name follows the INotifyPropertyChanged convention for "all
                // properties changed", so every binding on the screen is refreshed.
                NotifyPropertyChanged(null);
            }
        }
    }
}
