/*
 * Wraps one Category for a list row, exposing its text, colour and flags for binding, and holding
 * three settable tap commands. Selection lives only here, so rebuilding the cell models clears it.
 */
using Shared.Commands;
using Shared.Ordering.Auxiliary;
using Shared.ViewCellModels.Base;
using Xamarin.Forms;

namespace Shared.ViewCellModels.Categories
{
    /// <summary>
    /// One category row: tap drills down, the checkbox selects it, a right swipe deletes it.
    /// </summary>
    public class CategoryViewCellModel : BaseViewCellModel
    {
        /// <summary>
        /// Not stored on Category, unlike invoice selection, which is kept on Payment.
        /// </summary>
        private bool selected;

        public Category Category { get; private set; }

        public TapCommand CategoryTappedCommand { get; set; }
        public TapCommand CheckboxTappedCommand { get; set; }
        public TapCommand SwipeRightCommand { get; set; }

        public CategoryViewCellModel(Category category)
        {
            Category = category;
        }

        public string Description => Category.Description ?? "";

        public bool IsSelectable => Category.IsSelectable;

        public bool IsDeletable => Category.IsDeletable;

        /// <summary>
        /// The category's own colour, or white when it has none.
        /// </summary>
        public Color BackColor
        {
            get
            {
                if (string.IsNullOrEmpty(Category.Color))
                {
                    return Color.White;
                }

                // Parsed on every read, e.g. "#FF8800" or a colour name the converter accepts.
                return (Color)new ColorTypeConverter().ConvertFromInvariantString(Category.Color);
            }
        }

        public bool Selected
        {
            get { return selected; }
            set
            {
                // The change check stops repeated notifications; Unselected is raised too because
                // it reads the same field.
                if (selected != value)
                {
                    selected = value;
                    NotifyPropertyChanged(nameof(Selected));
                    NotifyPropertyChanged(nameof(Unselected));
                }
            }
        }

        public bool Unselected => !selected;
    }
}
