using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Shared.Commands;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Creators;
using Shared.Ordering.Headers.Architects;
using Shared.ViewCells.Customers;
using Shared.ViewModels.Base;
using static Shared.Delegates.Delegates;

namespace Shared.ViewModels.Creation
{
    /// <summary>
    /// Customer choice in header creation, with a search over the customers' fields. Customers
    /// with an HTML display are shown as HTML tiles of the height they give.
    /// </summary>
    public class CustomerViewModel : BaseViewModel
    {
        private HeaderArchitect architect;
        private OnHeaderCreatedDelegate onHeaderCreated;
        private List<Customer> customers;
        private bool html;

        public override string SecondaryHeaderDisplayString
        {
            get { return "CUSTOMERS"; }
        }

        public ObservableCollection<Customer> Customers { get; set; }

        public DataTemplate CustomerCellTemplate
        {
            get { return html ? new DataTemplate(typeof(CustomerHtmlViewCell)) : new DataTemplate(typeof(CustomerViewCell)); }
        }

        /// <summary>
        /// -1 lets each row size itself.
        /// </summary>
        public int RowHeight
        {
            get
            {
                if (!html) { return 88; }
                var height = customers.Max(x => x.HtmlTileHeight);
                return height > 0 ? (int)height : -1;
            }
        }

        public TapCommand SearchTextChangedCommand { get; set; }
        public TapCommand CustomerTappedCommand { get; set; }

        public CustomerViewModel(INavigation navigation, HeaderArchitect architect, List<Customer> customers, OnHeaderCreatedDelegate onHeaderCreated) : base(navigation)
        {
            this.architect = architect;
            this.customers = customers;
            this.onHeaderCreated = onHeaderCreated;
            html = customers.Any(x => !String.IsNullOrEmpty(x.HtmlDisplay));

            Customers = new ObservableCollection<Customer>(customers);
            SearchTextChangedCommand = new TapCommand(searchTextChangedMethod);
            CustomerTappedCommand = new TapCommand(customerTappedMethod, 1000);
        }

        private void searchTextChangedMethod(object obj)
        {
            var search = obj?.ToString() ?? "";

            Customers.Clear();
            foreach (var customer in customers)
            {
                if (search == "" || matches(customer, search))
                {
                    Customers.Add(customer);
                }
            }
        }

        /// <summary>
        /// MatchesSearchTerm reads every field; one left empty by the server counts as no match
        /// rather than ending the search.
        /// </summary>
        private static bool matches(Customer customer, string search)
        {
            try { return customer.MatchesSearchTerm(search); }
            catch (NullReferenceException) { return false; }
        }

        private void customerTappedMethod(object obj)
        {
            var customer = obj as Customer;
            if (customer == null) { return; }

            // A new customer invalidates the type choices made for the last one.
            architect.Customers.Clear();
            architect.Customers.Add(customer);
            architect.CustomerPromptCompleted = true;
            architect.TypePromptCompleted = false;
            architect.Types.Clear();
            architect.ParametersCompleted = false;

            new HeaderCreator(navigation, settings, architect, onHeaderCreated).Next();
        }
    }
}
