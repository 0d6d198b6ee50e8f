using System.Collections.Generic;
using Shared.Dashboard;
using Shared.Ordering.Auxiliary;

namespace Shared.Ordering.Headers.Architects
{
    /// <summary>
    /// What header creation has gathered so far: the chosen groups, customers and types, which
    /// steps are done, and the parameters fetched for them. HeaderCreator reads it to pick the next
    /// step; the creators build the header from it.
    /// </summary>
    public class HeaderArchitect
    {
        public bool GroupPromptCompleted { get; set; }

        public bool CustomerPromptCompleted { get; set; }

        public bool TypePromptCompleted { get; set; }

        public bool ParametersCompleted { get; set; }

        public List<Group> Groups { get; set; } = new List<Group>();

        public List<Customer> Customers { get; set; } = new List<Customer>();

        public List<Type> Types { get; set; } = new List<Type>();

        public List<Parameter> Parameters { get; set; } = new List<Parameter>();

        public List<Total> Totals { get; set; } = new List<Total>();

        public List<Startup> Startups { get; set; } = new List<Startup>();

        public List<Shortcut> Shortcuts { get; set; } = new List<Shortcut>();

        public List<DashboardItem> DashboardItems { get; set; } = new List<DashboardItem>();

        public List<Instruction> Instructions { get; set; } = new List<Instruction>();

        /// <summary>
        /// Set from the parameters; a temporary header is not kept once it is done with.
        /// </summary>
        public bool Temporary { get; set; }

        /// <summary>
        /// What a failed step calls, in every creator that carries on this creation.
        /// </summary>
        public Delegates.Delegates.OnHeaderProblemDelegate OnHeaderProblem { get; set; }
    }
}
