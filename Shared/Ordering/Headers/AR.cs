using System.Collections.Generic;
using Newtonsoft.Json;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Elements;
using Shared.Ordering.Headers.Architects;
using Shared.Ordering.Headers.Base;
using Shared.Serializers;
using Shared.Setup.Config;
using SQLite;

namespace Shared.Ordering.Headers
{
    /// <summary>
    /// An accounts-receivable collection: the customer's open invoices (payments, linked by
    /// ParentID) and what was taken in cash and check.
    /// </summary>
    public class AR : Header
    {
        private List<Payment> payments = new List<Payment>();

        public AR()
        {
        }

        public AR(User user, HeaderArchitect architect) : base(user, architect)
        {
        }

        public float Cash { get; set; }

        public float Check { get; set; }

        public string CheckNumber { get; set; }

        /// <summary>
        /// The invoices' total.
        /// </summary>
        public float Total { get; set; }

        /// <summary>
        /// How much of the payment is applied to invoices.
        /// </summary>
        public float Applied { get; set; }

        /// <summary>
        /// Label and value lines describing the customer's account.
        /// </summary>
        [Ignore]
        public List<Detail> Details { get; set; } = new List<Detail>();

        [JsonIgnore]
        public string DetailsBlob
        {
            get { return JSON.Serialize(Details); }
            set { Details = string.IsNullOrEmpty(value) ? new List<Detail>() : JSON.Deserialize<List<Detail>>(value) ?? new List<Detail>(); }
        }

        public void Initialize(List<Payment> payments)
        {
            this.payments = payments;
            foreach (Payment payment in payments)
            {
                payment.AR = this;
            }
        }

        public List<Payment> All()
        {
            return payments.FindAll(x => !x.Deleted);
        }
    }
}
