using Shared.Ordering.Elements.Auxiliary;
using Shared.ViewCellModels.Base;
using Xamarin.Forms;

namespace Shared.ViewCellModels.Options
{
    /// <summary>
    /// One option of an item on the detail page: its name, its answer and whether a required
    /// answer is still missing.
    /// </summary>
    public class OptionViewCellModel : BaseViewCellModel
    {
        public Option Option { get; private set; }

        public OptionViewCellModel(Option option)
        {
            Option = option;
        }

        public string Description => Option.Description;

        /// <summary>
        /// The answer as shown: Yes/No for a checkbox, the chosen entry's description for a list.
        /// </summary>
        public string Value
        {
            get
            {
                var type = (Option.Type ?? "").ToLower();

                if (type == "checkbox")
                {
                    return Option.Value == "1" ? "Yes" : "No";
                }

                if (Option.OptionItems != null && Option.OptionItems.Count > 0 && !string.IsNullOrEmpty(Option.ValueDescription))
                {
                    return Option.ValueDescription;
                }

                return Option.Value ?? "";
            }
        }

        public bool Complete => !string.IsNullOrEmpty(Option.Value);

        public bool AlertVisible => Option.Required && !Complete;

        public ImageSource Icon
        {
            get
            {
                if ((Option.Type ?? "").ToLower() == "checkbox")
                {
                    return ImageSource.FromResource(Option.Value == "1" ? "Shared.Resources.Images.circle_done.png" : "Shared.Resources.Images.circle_empty.png");
                }

                return ImageSource.FromResource("Shared.Resources.Images.circle_next.png");
            }
        }
    }
}
