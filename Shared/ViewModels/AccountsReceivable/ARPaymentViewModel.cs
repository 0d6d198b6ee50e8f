/*
 * Handles entry of the cash and check collected for an AR record, along with a check number. Total
 * is the sum already applied to invoices, Paid is cash plus check, and Balance is Total minus
 * Paid. These three are plain properties, so the handlers raise their change notifications by
 * hand. The record is updated and saved only when DONE passes the check-number rule; "CLEAR ALL"
 * in the slide-out empties the entry fields only.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Shared.Commands;
using Shared.Helpers.Devices;
using Shared.Helpers.Entry;
using Shared.Controls.Panels;
using Shared.ViewModels.Base;

using Shared.Ordering.Headers;
using Shared.Ordering.Elements;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Factories;
using Shared.Ordering.Containers;
using Shared.Converters;
using Shared.Delegates;
using System.Linq;

namespace Shared.ViewModels.AccountsReceivable
{
    public class ARPaymentViewModel : BaseViewModel
    {
        /// <summary>
        /// Invoked after the record is saved and before the page pops.
        /// </summary>
        public Delegates.Delegates.OnDoneDelegate OnDone;

        AR ar;

        ParameterReader parameterReader;

        /// <summary>
        /// Shared by the cash and check setters: while one of them is formatting, a nested
        /// assignment to either one is dropped instead of re-entering.
        /// </summary>
        bool formatting;

        string cashAmount = "";
        string checkAmount = "";
        string checkNumber = "";

        public override string PrimaryHeaderDisplayString
        {
            get
            {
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
                return "AR PAYMENT ENTRY";
            }
        }

        public override ObservableCollection<HamburgerMenuItem> HamburgerMenuItems
        {
            get
            {
                var items = new ObservableCollection<HamburgerMenuItem>();

                items.Add(new HamburgerMenuItem("HOME", ""));
                items.Add(new HamburgerMenuItem("", ""));
                items.Add(new HamburgerMenuItem("CLEAR ALL", ""));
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

        public string CashAmount
        {
            get
            {
                return cashAmount;
            }
            set
            {
                if (!formatting)
                {
                    formatting = true;

                    string temp = EntryFormatters.AsPrice(value);
                    cashAmount = temp;
                    NotifyPropertyChanged("CashAmount");

                    formatting = false;
                }
            }
        }
        public string CheckAmount
        {
            get
            {
                return checkAmount;
            }
            set
            {
                if (!formatting)
                {
                    formatting = true;

                    string temp = EntryFormatters.AsPrice(value);
                    checkAmount = temp;
                    NotifyPropertyChanged("CheckAmount");

                    formatting = false;
                }
            }
        }
        public string CheckNumber
        {
            get
            {
                return checkNumber;
            }
            set
            {
                if (checkNumber != value)
                {
                    checkNumber = value;
                    NotifyPropertyChanged("CheckNumber");
                }
            }
        }

        /// <summary>
        /// Set in the constructor and by the handlers below, with no change notification of their
        /// own.
        /// </summary>
        public string Total { get; set; }
        public string Paid { get; set; }
        public string Balance { get; set; }

        public string DoneText
        {
            get
            {
                return "DONE";
            }
        }
        public string TotalText
        {
            get
            {
                return "Total:";
            }
        }

        public double TotalRowHeight
        {
            get
            {
                // IsTotalVisible always returns true, so the height is 40.
                if (IsTotalVisible)
                {
                    return 40;
                }
                return 10;
            }
        }

        public bool IsTotalVisible
        {
            get
            {
                return true;
            }
        }

        public bool IsBalanceVisible
        {
            get
            {
                return true;
            }
        }

        public Command TextChangedCommand { get; set; }
        public TapCommand DoneCommand { get; set; }
        public Command FieldFocusedCommand { get; set; }

        public ARPaymentViewModel(INavigation navigation, AR ar) : base(navigation)
        {
            this.ar = ar;

            parameterReader = new ParameterReader(ar.Parameters);

            // With 150 applied to invoices, cash 100 and check 20, the constructor gives Total
            // "150.00", Paid "120.00" and Balance "30.00".
            Total = ar.All().Where(x => x.Paid != 0).Sum(x => x.Paid).ToString("F2");
            Paid = (ar.Cash + ar.Check).ToString("F2");
            Balance = (Change.ToFloat(Total) - Change.ToFloat(Paid)).ToString("F2");

            // Loaded through the formatting setters, so the stored amounts appear as price text.
            CashAmount = ar.Cash.ToString("F2");
            CheckAmount = ar.Check.ToString("F2");
            CheckNumber = ar.CheckNumber;

            DoneCommand = new TapCommand(doneMethod);

            TextChangedCommand = new Command(textChangedMethod);
            FieldFocusedCommand = new Command(fieldFocusedMethod);

        }

        void fieldFocusedMethod()
        {
            float cash = Change.ToFloat(CashAmount);
            float check = Change.ToFloat(CheckAmount);

            float paid = cash + check;

            // Balance is recomputed from the current cash and check fields only here, when a field
            // gains focus.
            Balance = (Change.ToFloat(Total) - paid).ToString("F2");

            NotifyPropertyChanged("Balance");
        }

        void textChangedMethod(object obj)
        {
            float cash = Change.ToFloat(CashAmount);
            float check = Change.ToFloat(CheckAmount);

            float paid = cash + check;

            // Paid is refreshed on every keystroke; Balance is notified but keeps the value last
            // computed by fieldFocusedMethod or the constructor.
            Paid = paid.ToString("F2");

            NotifyPropertyChanged("Paid");
            NotifyPropertyChanged("Balance");
        }

        void doneMethod()
        {
            // Any positive check amount needs a check number; otherwise the alert is shown and
            // nothing is saved.
            if (Change.ToFloat(CheckAmount) > 0 && string.IsNullOrEmpty(CheckNumber))
            {
                DisplayAlert("Check Number Required", "When paying by check, you must enter a check number.", "Okay");
                return;
            }

            // The parsed field values replace the record's amounts, and the record is saved before
            // OnDone lets the opener refresh its totals.
            ar.Cash = Change.ToFloat(CashAmount);
            ar.Check = Change.ToFloat(CheckAmount);
            ar.CheckNumber = CheckNumber;

            ar.Save(true);

            OnDone?.Invoke(null);

            navigation.PopAsync(false);
        }

        public override void BackMethod()
        {
            base.BackMethod();
        }

        public override async Task SlideoutAction(object obj)
        {
            if ((obj?.ToString() ?? "").ToLower() == "clear all")
            {
                // The fields are emptied through their setters; the record keeps its saved amounts
                // until DONE is pressed.
                CashAmount = "";
                CheckAmount = "";
                CheckNumber = "";
            } else
            {
                await base.SlideoutAction(obj);
            }
         
        }
    }
}
