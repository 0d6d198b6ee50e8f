/*
 * Shows an AR record's invoices as a list of cell models, lets the user enter payments against
 * single invoices or the whole record, and keeps running totals. The constructor copies the header
 * details, wraps each payment from ar.All() in a cell model with a shared tap command, pads the
 * shortcuts when the record is unsent, and computes the first totals. Each payment page it pushes
 * reports back through OnDone, which reruns applyPaymentsToInvoices so the totals and rows
 * refresh. Instruction pages report back by raising change notifications for HasRequirements,
 * HasWarning and HamburgerMenuItems. Once ar.Sent is true, invoice taps are ignored, payment entry
 * is hidden and no shortcuts are added.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Shared.Commands;
using Shared.Controls.Panels;
using Shared.Delegates;
using Shared.Extensions;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Containers;
using Shared.Ordering.Elements;
using Shared.Ordering.Factories;
using Shared.Ordering.Headers;
using Shared.ViewCellModels.AccountsReceivable;
using Shared.ViewCells.AccountsReceivable;
using Shared.ViewModels.Base;
using Shared.Views.AccountsReceivable;
using Shared.Views.Instructions;
using Shared.Views.Instructions.Interfaces;
using Xamarin.Forms;

namespace Shared.ViewModels.AccountsReceivable
{
    public class  ARInvoiceListViewModel : BaseViewModel
    {
        /// <summary>
        /// Invoked with null after the base back handling, so the page that pushed this one can
        /// react when it closes.
        /// </summary>
        public Delegates.Delegates.OnDoneDelegate OnDone;

        /// <summary>
        /// Read without a null check by most members, so it must be set by the constructor; only
        /// HamburgerMenuItems tests it for null.
        /// </summary>
        protected AR ar = null;
        ParameterReader parameterReader = null;
        /// <summary>
        /// Reset to null at the start of every applyPaymentsToInvoices pass; the three Partial*
        /// properties read it and return false or an empty string while it is null.
        /// </summary>
        protected Payment partial;

        public bool IsSendAllowed { get { if (ar.Sent) return false; return true; } }

        public override string PrimaryHeaderDisplayString
        {
            get
            {
                // Uses the first customer's display name and falls back to the base header when
                // the record has no customers.
                if (ar.Customers.Count > 0)
                    return ar.Customers[0].DisplayName;
                else
                    return base.PrimaryHeaderDisplayString;
            }
        }

        public override string SecondaryHeaderDisplayString { get { return "AR"; } }

        public override ObservableCollection<HamburgerMenuItem> HamburgerMenuItems
        {
            get
            {
                // The collection is rebuilt on every read, so raising a HamburgerMenuItems change
                // is enough to show a fresh HRID.
                ObservableCollection<HamburgerMenuItem> items = new ObservableCollection<HamburgerMenuItem>();
                items.Add(new HamburgerMenuItem("HOME", HamburgerMenuItem.Icon.Home));
                items.Add(new HamburgerMenuItem("", ""));
                items.Add(new HamburgerMenuItem("USER SETUP", HamburgerMenuItem.Icon.User));
                items.Add(new HamburgerMenuItem("HELP", HamburgerMenuItem.Icon.Information));
                items.Add(new HamburgerMenuItem("REPORT A PROBLEM", HamburgerMenuItem.Icon.ExclamationMark));

                // The HRID entry is appended only when a record is present.
                if (ar != null)
                {
                    items.Add(new HamburgerMenuItem("", ""));
                    items.Add(new HamburgerMenuItem("HRID: " + ar.HumanRedableId, ""));
                }

                return items;
            }
        }

        public bool HasRequirements { get { return ar.Incomplete; } }
        public bool HasWarning { get { return ar.Warnings; } }


        public ObservableCollection<Detail> HeaderDetails { get; set; } = new ObservableCollection<Detail>();
        public ObservableCollection<InvoiceViewCellModel> Invoices { get; set; } = new ObservableCollection<InvoiceViewCellModel>();
        public List<Shortcut> Shortcuts { get; set; } = new List<Shortcut>();
        public virtual string EditPaymentText { get { return "ENTER PAYMENT"; } }
        public bool IsEditPaymentVisible
        {
            get
            {
                if (ar.Sent)
                    return false;
                return true;
            }
        }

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
        public string PartialUnpaidAmount
        {
            get
            {
                // Formatted with two decimals, so a Paid of 12.5 shows as "12.50".
                if (partial != null)
                    return partial.Paid.ToString("F2");
                return "";
            }
        }

        public virtual DataTemplate InvoiceTemplate
        {
            get
            {
                // Each row gets its own new cell; subclasses can override this to swap the row
                // layout.
                return new DataTemplate(() => { return new ARInvoicePaymentViewCell(); });
            }
        }

        public TapCommand PaymentCommand { get; set; }
        public TapCommand ShortcutCommand { get; set; }


        public ARInvoiceListViewModel(INavigation navigation, AR ar) : base(navigation)
        {
            this.ar = ar;
            parameterReader = new ParameterReader(ar.Parameters);

            HeaderDetails.AddRange(ar.Details);

            foreach (Payment payment in ar.All())
            {
                InvoiceViewCellModel invoiceViewCellModel = new InvoiceViewCellModel(ar, payment);
                // Every row shares the same handler, which receives the tapped cell model as its
                // parameter.
                invoiceViewCellModel.CheckboxTappedCommand = new TapCommand(invoiceTappedMethod);
                Invoices.Add(invoiceViewCellModel);
            }

            // Shortcuts stay empty for a sent record.
            if (!ar.Sent)
            {
                foreach (Shortcut shortcut in ar.Shortcuts)
                    Shortcuts.Add(shortcut);
                // Pads with blank shortcuts up to three: one shortcut from the record gets two
                // blanks added, while four or more are kept unchanged.
                while (Shortcuts.Count < 3)
                    Shortcuts.Add(new Shortcut());
            }

            PaymentCommand = new TapCommand(paymentMethod);
            ShortcutCommand = new TapCommand(shortcutMethod);

            // Run once here so the totals show before any payment is entered.
            applyPaymentsToInvoices();
        }

        public override async Task SlideoutAction(object obj)
        {
            // A null argument becomes an empty string, matches no branch and goes to the base
            // handler.
            string action = (obj?.ToString() ?? "").ToLower();
            if (action == "clear all")
            {
                // Clearing zeroes Paid on every payment and unselects every row; the totals are
                // then recomputed.
                foreach (InvoiceViewCellModel invoiceViewCellModel in Invoices)
                {
                    invoiceViewCellModel.Payment.Paid = 0;
                    invoiceViewCellModel.Selected = false;
                }
                applyPaymentsToInvoices();
            }
            else if (action.ToLower() == "payment")
            {
                paymentMethod();
            }
            else if (action.ToLower() == "instructions")
            {
                InstructionView instructionView = new InstructionView(ar);
                // Instructions can change the record's requirement and warning flags and its menu,
                // so those bindings are refreshed when the page finishes.
                instructionView.OnDone = (_obj) =>
                {
                    NotifyPropertyChanged("HasRequirements");
                    NotifyPropertyChanged("HasWarning");
                    NotifyPropertyChanged("HamburgerMenuItems");
                };
                await navigation.PushAsync(instructionView, false);
            }
            else
                await base.SlideoutAction(obj);
        }

        public override void BackMethod()
        {
            base.BackMethod();

            OnDone?.Invoke(null);
        }

        protected virtual async void paymentMethod()
        {
            ARPaymentView paymentView = new ARPaymentView(ar);
            // Recomputes the totals when the whole-record payment page finishes.
            paymentView.OnDone = onPaymentDone;
            await navigation.PushAsync(paymentView, false);
        }
        void onPaymentDone(object obj)
        {
            applyPaymentsToInvoices();
        }

        protected virtual async void shortcutMethod(object obj)
        {
            if (obj == null)
                return;

            Shortcut shortcut = obj as Shortcut;
            // Only "instructions" and "home" are handled; any other action does nothing.
            switch (shortcut.Action.ToLower())
            {
                case "instructions":
                    Shortcut.ShortcutParameter parameters = shortcut.ShortcutParameters;
                    // With no named instruction, the general instruction page opens via
                    // SlideoutAction, which is not awaited here.
                    if (parameters == null || string.IsNullOrEmpty(parameters.Instruction))
                    {
                        SlideoutAction("instructions");
                        break;
                    }
                    // Keys are matched case-insensitively; an unknown key or a null view from the
                    // factory leaves the user on this page.
                    Instruction instruction = ar.Instructions.FirstOrDefault(x => x.Key.ToLower() == parameters.Instruction.ToLower());
                    if (instruction == null)
                        break;
                    InstructionViewFactory instructionViewFactory = new InstructionViewFactory();
                    IInstructionView factoryView = instructionViewFactory.Create(ar, instruction, false);
                    if (factoryView == null)
                        break;
                    factoryView.OnDone = (_obj) =>
                    {
                        NotifyPropertyChanged("HasRequirements");
                        NotifyPropertyChanged("HasWarning");
                        NotifyPropertyChanged("HamburgerMenuItems");
                    };
                    await navigation.PushAsync(factoryView.Page, false);
                    break;
                case "home":
                    SlideoutAction("home");
                    break;
            }
        }

        void invoiceTappedMethod(object obj)
        {
            if (obj == null)
                return;

            // A sent record is read-only, so taps on its rows are ignored.
            if (ar.Sent)
                return;

            InvoiceViewCellModel invoiceViewCellModel = obj as InvoiceViewCellModel;
            handleInvoiceTapped(invoiceViewCellModel);
        }

        protected virtual void handleInvoiceTapped(InvoiceViewCellModel invoiceViewCellModel)
        {
            // Opens the pay page for the tapped row's own payment; OnPaymentComplete refreshes the
            // totals when it returns.
            ARPayInvoiceView paymentView = new ARPayInvoiceView(ar, invoiceViewCellModel.Payment);
            paymentView.OnDone = OnPaymentComplete;
            navigation.PushAsync(paymentView, false);
        }

        void OnPaymentComplete(object obj = null)
        {
            applyPaymentsToInvoices();
        }

        protected virtual void applyPaymentsToInvoices()
        {
            // Amount tendered is cash plus check.
            float total = ar.Cash + ar.Check;

            float totalInvoices = 0;
            float totalPaid = 0;
            float unpaid = total;

            partial = null;

            foreach (InvoiceViewCellModel invoiceViewCellModel in Invoices)
            {
                Payment payment = invoiceViewCellModel.Payment;
                // Sums every row's invoice total and applied amount, and notifies each row so it
                // redraws with its current Paid.
                totalInvoices += payment.Total;
                totalPaid += payment.Paid;
                invoiceViewCellModel.NotifyPropertyChanged();
            }

            // Writes the sums back onto the record, so Total and Applied travel with it.
            ar.Total = totalInvoices;
            ar.Applied = totalPaid;
            // The difference is tendered minus applied: cash 50 and check 30 against 60 applied
            // gives "20.00"; applying more than is tendered makes it negative.
            unpaid = total - totalPaid;

            TotalAmount = totalInvoices.ToString("F2");
            // TotalPaid shows the amount tendered, while TotalApplied shows the sum of Paid across
            // the invoices.
            TotalPaid = total.ToString("F2");
            TotalApplied = totalPaid.ToString("F2");
            TotalDifference = unpaid.ToString("F2");

            // The total properties are plain auto-properties that raise nothing themselves, so
            // each change is announced here.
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
