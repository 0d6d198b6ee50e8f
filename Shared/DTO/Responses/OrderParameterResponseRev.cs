using System.Collections.Generic;
using Shared.Dashboard;
using Shared.Ordering.Auxiliary;

namespace AirServices.DTO.Responses
{
    /// <summary>
    /// What the chosen customers and types make of an order: its parameters, total templates,
    /// startup steps, shortcuts, dashboard items and instructions.
    /// </summary>
    public class OrderParameterResponseRev : Response
    {
        public List<Parameter> Parameters { get; set; }

        public List<Total> Totals { get; set; }

        public List<Startup> Startups { get; set; }

        public List<Shortcut> Shortcuts { get; set; }

        public List<DashboardItem> DashboardItems { get; set; }

        public List<Instruction> Instructions { get; set; }
    }
}
