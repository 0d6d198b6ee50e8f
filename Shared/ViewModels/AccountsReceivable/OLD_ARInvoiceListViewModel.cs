/*
 * View model for an AR's invoice list. It builds one InvoiceViewCellModel per payment in ar.All()
 * and a shortcut list padded to three entries. Each time selection, payment entry or "clear all"
 * changes, it recomputes totals by spreading cash plus check across the selected invoices in list
 * order. It writes the results back to Payment.Paid, ar.Total and ar.Applied, and exposes them as
 * F2 strings with change notifications. Menu and shortcut actions push instruction or payment
 * pages whose completion refreshes the header flags or recomputes totals, and leaving the screen
 * saves an unsent AR with its payments.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Shared.Commands;
using Shared.Controls;
using Shared.Controls.Panels;
using Shared.ViewModels.Base;
using Shared.Ordering.Auxiliary;
using Shared.Extensions;
using Shared.Ordering.Elements;
using Shared.Ordering.Headers;
using Xamarin.Forms;
using Shared.Ordering.Factories;
using Shared.Views.Instructions.Interfaces;
using Shared.Views.Instructions;
using Shared.ViewCellModels.AccountsReceivable;
using Shared.Delegates;
namespace Shared.ViewModels.AccountsReceivable
{
    public class OLD_ARInvoiceListViewModel : BaseViewModel
    {
        /// <summary>
        /// Shared with subclasses: read for sent state, instructions, cash and check, and written
        /// back with the computed Total and Applied.
        /// </summary>
        protected AR ar;
        private ParameterReader parameterReader;
        /// <summary>
        /// The one selected invoice left partly paid by the last allocation pass, or null. At most
        /// one can exist, because a partial payment uses up all remaining cash.
        /// </summary>
        protected Payment partial;

        public bool IsSendAllowed
        {
            get
            {
                if (ar.Sent)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Uses the first customer's display name, and falls back to the base header when the AR
        /// has no customers.
        /// </summary>
        public override string PrimaryHeaderDisplayString
        {
            get
            {
                if (ar.Customers.Count > 0)
                {
                    return ar.Customers[0].DisplayName;
                }
                else
                {
                    return base.PrimaryHeaderDisplayString;
                }
            }
        }

        public override string SecondaryHeaderDisplayString
        {
            get
            {
                return "AR";
            }
        }

        /// <summary>
        /// Rebuilt on every read, so raising HamburgerMenuItems again re-evaluates the send,
        /// instruction alert/warning and payment entries against the AR's current state.
        /// </summary>
        public override ObservableCollection<HamburgerMenuItem> HamburgerMenuItems
        {
            get
            {
                ObservableCollection<HamburgerMenuItem> items = new ObservableCollection<HamburgerMenuItem>();
                items.Add(new HamburgerMenuItem("HOME", ""));
                if(IsSendAllowed)
                    items.Add(new HamburgerMenuItem("SEND", ""));

                if (ar.Instructions.Count > 0)
                {
                    items.Add(new HamburgerMenuItem("AR INSTRUCTIONS", "instructions") { Alert = HasRequirements, Warning = HasWarning });
                }
                if (IsEditPaymentVisible)
                {
                    items.Add(new HamburgerMenuItem("", ""));
                    items.Add(new HamburgerMenuItem(EditPaymentText, "payment"));
                    items.Add(new HamburgerMenuItem("CLEAR ALL", ""));
                }

                items.Add(new HamburgerMenuItem("", ""));
                items.Add(new HamburgerMenuItem("USER SETUP", ""));
                items.Add(new HamburgerMenuItem("HELP", ""));
                items.Add(new HamburgerMenuItem("REPORT A PROBLEM", ""));
                return items;
            }
        }

        /// <summary>
        /// Virtual switches that let subclasses choose which totals section the view shows; this
        /// list shows selectable totals only.
        /// </summary>
        public virtual bool SelectableTotalsVisible
        {
            get { return true; }
        }

        public virtual bool PayableTotalsVisible
        {
            get { return false; }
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

        public virtual string EditPaymentText
        {
            get
            {
                return "ENTER PAYMENT";
            }
        }

        /// <summary>
        /// Payment editing, and the "CLEAR ALL" menu entry that depends on it, is offered only
        /// while the AR has not been sent.
        /// </summary>
        public bool IsEditPaymentVisible
        {
            get
            {
                if (ar.Sent)
                    return false;
                return true;
            }
        }

        public ObservableCollection<Detail> HeaderDetails { get; set; } = new ObservableCollection<Detail>();
        public ObservableCollection<InvoiceViewCellModel> Invoices { get; set; } = new ObservableCollection<InvoiceViewCellModel>();
        public string TotalAmount { get; set; }
        public string TotalPaid { get; set; }
        public string TotalApplied { get; set; }
        public string TotalDifference { get; set; }
        public bool HasPartialPayment
        {
            get
            {
                if (partial != null)
                    return true;
                return false;
            }
        }

        public string PartialPaymentInvoice
        {
            get
            {
                if (partial != null)
                    return "PARTIAL " + partial.Number;
                return "";
            }
        }

        /// <summary>
        /// Remaining balance of the partial invoice, e.g. Total 100 and Paid 70 give "30.00"; empty
        /// when nothing is partly paid.
        /// </summary>
        public string PartialUnpaidAmount
        {
            get
            {
                if (partial != null)
                    return (partial.Total - partial.Paid).ToString("F2");
                return "";
            }
        }

        /// <summary>
        /// Filled in the constructor and padded with blank Shortcut objects so the view always has
        /// at least three.
        /// </summary>
        public List<Shortcut> Shortcuts { get; set; } = new List<Shortcut>();
        /// <summary>
        /// Returns a new template on each read, creating an ARInvoiceSelectViewCell per row;
        /// subclasses override it to use a different cell.
        /// </summary>
        public virtual DataTemplate InvoiceTemplate { get
            {
                return new DataTemplate(() =>
                {
                    return new Shared.ViewCells.AccountsReceivable.ARInvoiceSelectViewCell();
                });
            } }
        public TapCommand PaymentCommand { get; set; }
        public TapCommand ShortcutCommand { get; set; }

        public OLD_ARInvoiceListViewModel(INavigation navigation, AR ar) : base(navigation)
        {
            this.ar = ar;
            parameterReader = new ParameterReader(ar.Parameters);
            HeaderDetails.AddRange(ar.Details);
            // Each row gets the tap command that toggles selection, so rows built here are the
            // only ones the allocation loop walks.
            foreach (Payment payment in ar.All())
            {
                InvoiceViewCellModel model = new InvoiceViewCellModel(ar, payment);
                model.CheckboxTappedCommand = new TapCommand(invoiceTappedMethod);
                Invoices.Add(model);
            }
            // A sent AR contributes no shortcuts, so the padding below leaves it with three blank
            // ones.
            if (!ar.Sent)
            {
                foreach (Shortcut s in ar.Shortcuts)
                {
                    Shortcuts.Add(s);
                }
            }
            while (Shortcuts.Count < 3)
            {
                Shortcuts.Add(new Shortcut());
            }
            PaymentCommand = new TapCommand(paymentMethod);
            ShortcutCommand = new TapCommand(shortcutMethod);
            // Runs last so the totals reflect the initial cash, check and selection once all rows
            // exist.
            applyPaymentsToInvoices();
        }

        public override async Task SlideoutAction(object obj)
        {
            // A null argument becomes an empty string, which matches no branch and goes to the
            // base handler.
            string action = (obj?.ToString() ?? "").ToLower();
            if (action == "clear all")
            {
                // Zeroes each payment and deselects its row, then recomputes so totals and partial
                // state reset together.
                foreach (InvoiceViewCellModel model in Invoices)
                {
                    model.Payment.Paid = 0;
                    model.Selected = false;
                }
                applyPaymentsToInvoices();
            }
            else if (action.ToLower() == "payment")
            {
                paymentMethod();
            }
            else if (action.ToLower() == "instructions")
            {
                InstructionView view = new InstructionView(ar);
                // Instruction answers can change the AR's Incomplete and Warnings flags, so the
                // menu and the header flags are re-raised when the page finishes.
                view.OnDone = _obj =>
                {
                    NotifyPropertyChanged("HasRequirements");
                    NotifyPropertyChanged("HasWarning");
                    NotifyPropertyChanged("HamburgerMenuItems");
                };
                await navigation.PushAsync(view, false);
            }
            else
            {
                await base.SlideoutAction(obj);
            }
        }

        public override void BackMethod()
        {
            // Saves the AR and every payment only while unsent, then returns to the root page.
            if (!ar.Sent)
            {
                ar.Save(true);
                foreach (var payment in ar.All())
                {
                    payment.Save(true);
                }
            }
            navigation.PopToRootAsync(false);
        }

        protected virtual async void paymentMethod()
        {
            Views.AccountsReceivable.ARPaymentView view = new Views.AccountsReceivable.ARPaymentView(ar);
            // Cash or check may change on the payment page, so completion recomputes the
            // allocation.
            view.OnDone = onPaymentDone;
            await navigation.PushAsync(view, false);
        }

        private void onPaymentDone(object obj)
        {
            applyPaymentsToInvoices();
        }

        protected virtual async void shortcutMethod(object obj)
        {
            if (obj == null) return;
            Shortcut shortcut = obj as Shortcut;
            // An "instructions" shortcut without a named instruction opens the general instruction
            // list. A named one is matched to the AR's instructions by key, ignoring case, and
            // nothing happens if no instruction matches or the factory returns no view. Actions
            // other than "instructions" and "home" are ignored.
            switch (shortcut.Action.ToLower())
            {
                case "instructions":
                    {
                        Shortcut.ShortcutParameter parameters = shortcut.ShortcutParameters;
                        if (parameters == null || string.IsNullOrEmpty(parameters.Instruction))
                        {
                            SlideoutAction("instructions");
                            break;
                        }
                        Instruction instruction = ar.Instructions.FirstOrDefault(x => { return x.Key.ToLower() == parameters.Instruction.ToLower(); });
                        if (instruction == null) break;
                        InstructionViewFactory factory = new InstructionViewFactory();
                        IInstructionView view = factory.Create(ar, instruction, false);
                        if (view == null)
                            break;
                        view.OnDone = _obj =>
                        {
                            NotifyPropertyChanged("HasRequirements");
                            NotifyPropertyChanged("HasWarning");
                            NotifyPropertyChanged("HamburgerMenuItems");
                        };
                        await navigation.PushAsync(view.Page, false);
                        break;
                    }
                case "home":
                    {
                        SlideoutAction("home");
                        break;
                    }
            }
        }

        private void invoiceTappedMethod(object obj)
        {
            if (obj == null)
                return;
            // Taps are ignored once the AR is sent, so its selection and paid amounts stay fixed.
            if (ar.Sent) return;
            handleInvoiceTapped(obj as InvoiceViewCellModel);
        }

        /// <summary>
        /// Flips the row's selection and recomputes; the allocation reads Payment.Selected, not the
        /// row.
        /// </summary>
        protected virtual void handleInvoiceTapped(InvoiceViewCellModel invoiceViewCellModel)
        {
            invoiceViewCellModel.Selected = !invoiceViewCellModel.Selected;
            applyPaymentsToInvoices();
        }

        /// <summary>
        /// Allocates cash plus check greedily in list order. Example: cash 100 and check 50 give
        /// 150. Selected invoices of 80 and 100 receive 80, then 70; the second becomes partial and
        /// the difference ends at 0. A third selected invoice would get 0.
        /// </summary>
        protected virtual void applyPaymentsToInvoices()
        {
            float cash = ar.Cash + ar.Check;
            float total = 0;
            float applied = 0;
            float difference = cash;
            partial = null;
            foreach (InvoiceViewCellModel model in Invoices)
            {
                Payment p = model.Payment;
                if (p.Selected)
                {
                    total += p.Total;
                    // An invoice never receives more than its total or more than the cash still
                    // unapplied.
                    float amount = Math.Min(difference, p.Total);
                    applied += amount;
                    p.Paid = amount;
                    // Only an invoice paid more than zero but less than its total counts as
                    // partial; a fully paid invoice or one paid 0 does not.
                    if (amount < p.Total && amount > 0)
                        partial = p;
                    difference -= amount;
                    if (difference < 0) difference = 0;
                }
                else
                {
                    // Unselected invoices lose any earlier paid amount, so deselecting releases
                    // cash to later rows.
                    p.Paid = 0;
                }
                model.NotifyPropertyChanged();
            }
            ar.Total = total;
            ar.Applied = applied;
            TotalAmount = total.ToString("F2");
            TotalPaid = cash.ToString("F2");
            TotalApplied = applied.ToString("F2");
            // Here the difference is the cash left unapplied after the selected invoices, never
            // negative.
            TotalDifference = (difference).ToString("F2");
            NotifyPropertyChanged("TotalAmount");
            NotifyPropertyChanged("TotalPaid");
            NotifyPropertyChanged("TotalApplied");
            NotifyPropertyChanged("TotalDifference");
            NotifyPropertyChanged("HasPartialPayment");
            NotifyPropertyChanged("PartialPaymentInvoice");
            NotifyPropertyChanged("PartialUnpaidAmount");
        }
    }
}
