namespace Shared.Views.Help
{
    /// <summary>
    /// HELP from the side menu: the help page with the general help text.
    /// </summary>
    public class SlideoutHelpView : PageHelpView
    {
        public SlideoutHelpView() : base("HELP")
        {
        }
    }
}
