using System.Collections.Generic;

namespace Shared.Dashboard
{
    /// <summary>
    /// One tile of an order's dashboard as the server sends it: where it sits (the carousel, the
    /// button grid or the slide-out menu), what it shows and the action a tap runs.
    /// </summary>
    public class DashboardItem
    {
        public string Section { get; set; } = "";
        public string Text { get; set; } = "";
        public string Action { get; set; } = "";
        public string Image { get; set; } = "";
        public string BackColor { get; set; } = "";
        public string FontColor { get; set; } = "";
        public double Height { get; set; }
        public int Row { get; set; }
        public int Column { get; set; }
        public int RowSpan { get; set; } = 1;
        public int ColumnSpan { get; set; } = 1;
        public DashboardParameters DashboardParameters { get; set; }
    }

    /// <summary>
    /// What an action works on: the category path of "items" and "list", the instruction key of
    /// "meta".
    /// </summary>
    public class DashboardParameters
    {
        public List<string> Category { get; set; } = new List<string>();
        public string MetaKey { get; set; } = "";
    }
}
