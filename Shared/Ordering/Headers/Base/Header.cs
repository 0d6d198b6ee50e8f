/*
 * Base for stored headers. The second constructor stamps a new key, creation time and short id,
 * and takes the lists that creation gathered in a HeaderArchitect; the parameterless one serves
 * loading from the database or JSON. Each list is marked Ignore so SQLite skips it, while its
 * matching Blob property, marked JsonIgnore, carries the list as JSON text in the table; JSON
 * output writes the lists themselves. Incomplete and Warnings are worked out from the instructions
 * on each read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Shared.Dashboard;
using Shared.Data;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Headers.Architects;
using Shared.Serializers;
using Shared.Setup.Config;
using SQLite;

namespace Shared.Ordering.Headers.Base
{
    /// <summary>
    /// What orders and ARs share: identity, state and what their creation gathered (customers,
    /// types, parameters, ...). The lists are stored in the database as JSON text.
    /// </summary>
    public abstract class Header : Record
    {
        protected Header()
        {
        }

        protected Header(User user, HeaderArchitect architect)
        {
            // HumanRedableId is the first eight characters of the key in upper case: a key
            // starting "3f2a9c1e-" gives "3F2A9C1E".
            Key = Guid.NewGuid().ToString();
            Created = DateTime.Now;
            HumanRedableId = Key.Substring(0, 8).ToUpper();
            // The lists are assigned, not copied, so the header and the architect share the same
            // list objects afterwards.
            Customers = architect.Customers;
            Types = architect.Types;
            Parameters = architect.Parameters;
            Totals = architect.Totals;
            Startups = architect.Startups;
            Shortcuts = architect.Shortcuts;
            DashboardItems = architect.DashboardItems;
            Instructions = architect.Instructions;
            Temporary = architect.Temporary;
        }

        /// <summary>
        /// The header's id on the server.
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// A short id shown to the user.
        /// </summary>
        public string HumanRedableId { get; set; }

        public DateTime Created { get; set; }

        public bool Sent { get; set; }

        public DateTime SentOn { get; set; }

        public bool Deleted { get; set; }

        public bool Locked { get; set; }

        public bool Temporary { get; set; }

        [Ignore]
        public List<Customer> Customers { get; set; } = new List<Customer>();

        [Ignore]
        public List<Auxiliary.Type> Types { get; set; } = new List<Auxiliary.Type>();

        [Ignore]
        public List<Parameter> Parameters { get; set; } = new List<Parameter>();

        [Ignore]
        public List<Instruction> Instructions { get; set; } = new List<Instruction>();

        [Ignore]
        public List<Total> Totals { get; set; } = new List<Total>();

        [Ignore]
        public List<Startup> Startups { get; set; } = new List<Startup>();

        [Ignore]
        public List<Shortcut> Shortcuts { get; set; } = new List<Shortcut>();

        [Ignore]
        public List<DashboardItem> DashboardItems { get; set; } = new List<DashboardItem>();

        /// <summary>
        /// The getter runs when the row is written and the setter when it is read back. The setter
        /// replaces Customers with a new list, so earlier references to the old list no longer
        /// follow it.
        /// </summary>
        [JsonIgnore]
        public string CustomersBlob { get { return JSON.Serialize(Customers); } set { Customers = list<Customer>(value); } }

        [JsonIgnore]
        public string TypesBlob { get { return JSON.Serialize(Types); } set { Types = list<Auxiliary.Type>(value); } }

        [JsonIgnore]
        public string ParametersBlob { get { return JSON.Serialize(Parameters); } set { Parameters = list<Parameter>(value); } }

        [JsonIgnore]
        public string InstructionsBlob { get { return JSON.Serialize(Instructions); } set { Instructions = list<Instruction>(value); } }

        [JsonIgnore]
        public string TotalsBlob { get { return JSON.Serialize(Totals); } set { Totals = list<Total>(value); } }

        [JsonIgnore]
        public string StartupsBlob { get { return JSON.Serialize(Startups); } set { Startups = list<Startup>(value); } }

        [JsonIgnore]
        public string ShortcutsBlob { get { return JSON.Serialize(Shortcuts); } set { Shortcuts = list<Shortcut>(value); } }

        [JsonIgnore]
        public string DashboardItemsBlob { get { return JSON.Serialize(DashboardItems); } set { DashboardItems = list<DashboardItem>(value); } }

        /// <summary>
        /// Null or empty text, and a blob that deserializes to null, all give an empty list, so
        /// loading never leaves a list property null.
        /// </summary>
        static List<T> list<T>(string blob)
        {
            if (string.IsNullOrEmpty(blob))
            {
                return new List<T>();
            }
            return JSON.Deserialize<List<T>>(blob) ?? new List<T>();
        }

        /// <summary>
        /// A required instruction is unanswered, so the header cannot be sent.
        /// </summary>
        [Ignore, JsonIgnore]
        public bool Incomplete
        {
            // Any over an empty list is false, so a header with no instructions is never
            // incomplete.
            get { return Instructions.Any(x => x.Required && !x.Answered); }
        }

        /// <summary>
        /// An instruction that warns when unanswered is unanswered.
        /// </summary>
        [Ignore, JsonIgnore]
        public bool Warnings
        {
            // Checks the Warning flag instead of Required; an instruction with both flags counts
            // here and in Incomplete.
            get { return Instructions.Any(x => x.Warning && !x.Answered); }
        }
    }
}
