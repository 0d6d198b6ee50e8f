namespace Shared.ViewCellModels.Totals
{
    /// <summary>
    /// A row of the totals list; TotalTemplateSelector picks the cell from the row's type.
    /// </summary>
    public abstract class TotalViewCellModel
    {
        public string Text { get; private set; }

        protected TotalViewCellModel(string text)
        {
            Text = text;
        }
    }

    /// <summary>
    /// The bold title over a block of totals.
    /// </summary>
    public class TotalHeaderViewCellModel : TotalViewCellModel
    {
        public TotalHeaderViewCellModel(string text) : base(text)
        {
        }
    }

    /// <summary>
    /// One label and its filled-in value.
    /// </summary>
    public class TotalEntryViewCellModel : TotalViewCellModel
    {
        public string Value { get; private set; }

        public TotalEntryViewCellModel(string text, string value) : base(text)
        {
            Value = value;
        }
    }
}
