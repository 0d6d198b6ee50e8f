/*
 * Builds a grid of DashboardButton controls from the type prompt's items. A tap records the
 * matching type through TypeSelection.Choose and then hands control back to HeaderCreator.Next.
 * level is taken from the architect's type count when the model is built, so a tap replaces any
 * types chosen after this prompt. The buttons are placed once, from the constructor, into a grid
 * the page passes in. The carousel members stay empty.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Shared.Commands;
using Shared.Controls.Buttons;
using Shared.Dashboard;
using Shared.Ordering.Creators;
using Shared.Ordering.Headers.Architects;
using Shared.ViewCellModels.Dashboards;
using Shared.ViewModels.Base;
using Shared.ViewModels.Creation;
using Shared.WebApi.Objects;
using static Shared.Delegates.Delegates;

namespace Shared.ViewModels.Dashboards
{
    /// <summary>
    /// Order type choice on the dashboard home screen: each type is a dashboard button, two to a
    /// row, and a tap carries header creation on with that type.
    /// </summary>
    public class TypeDashboardViewModel : BaseViewModel
    {
        private Grid gridButtons;
        private HeaderArchitect architect;
        private TypePrompt prompt;
        private OnHeaderCreatedDelegate onHeaderCreated;
        private int level;

        public override string SecondaryHeaderDisplayString
        {
            get { return string.IsNullOrEmpty(prompt.Description) ? "DASHBOARD" : prompt.Description; }
        }

        /// <summary>
        /// The types are all on the grid, so the carousel stays empty and takes no room.
        /// </summary>
        public ObservableCollection<DashboardTypeViewCellModel> CarouselItems { get; set; } = new ObservableCollection<DashboardTypeViewCellModel>();

        /// <summary>
        /// The height is the tallest item plus 20, but never under 140. A tallest item of 100 gives
        /// 140, and one of 150 gives 170. With no items the row is 1, not 0.
        /// </summary>
        public double CarouselRowHeight
        {
            get { return CarouselItems.Count > 0 ? System.Math.Max(CarouselItems.Max(x => x.Height) + 20, 140) : 1; }
        }

        public bool EnableAutoPlay
        {
            get { return CarouselItems.Count > 1; }
        }

        public TapCommand ItemTappedCommand { get; set; }

        public TypeDashboardViewModel(INavigation navigation, Grid gridButtons, HeaderArchitect architect, TypePrompt prompt, OnHeaderCreatedDelegate onHeaderCreated) : base(navigation)
        {
            this.gridButtons = gridButtons;
            this.architect = architect;
            this.prompt = prompt;
            this.onHeaderCreated = onHeaderCreated;
            // The same level rule as TypeViewModel. The types already chosen when the dashboard
            // opens stay, and later ones are dropped on a tap.
            level = architect.Types.Count;

            ItemTappedCommand = new TapCommand(itemTappedMethod, 1000);

            populateButtons();
        }

        private void populateButtons()
        {
            // Clearing first means that calling this again replaces the buttons instead of adding
            // a second set to the grid.
            gridButtons.Children.Clear();

            // Items fill two columns, row by row. Item 0 goes to row 0, column 0. Item 3 goes to
            // row 1, column 1. An odd count leaves the last row half empty.
            for (int i = 0; i < prompt.Items.Count; i++)
            {
                var type = prompt.Items[i];

                // The type's abbreviation rides as the action, so a tap finds its type again.
                var item = new DashboardItem
                {
                    Section = "grid",
                    Text = type.Description,
                    Action = type.Abbrev,
                    BackColor = type.Color,
                    Row = i / 2,
                    Column = i % 2
                };
                var model = new DashboardTypeViewCellModel(item);
                // The model and the button both get the same command. itemTappedMethod acts only
                // on a DashboardViewCellModel argument and ignores anything else.
                model.itemTappedCommand = ItemTappedCommand;

                var button = new DashboardButton();
                button.BindingContext = model;
                button.Command = ItemTappedCommand;

                gridButtons.Children.Add(button);
                Grid.SetRow(button, item.Row);
                Grid.SetColumn(button, item.Column);
            }
        }

        private void itemTappedMethod(object obj)
        {
            var model = obj as DashboardViewCellModel;
            if (model == null) { return; }

            // The type is matched by abbreviation. If two items share one, the first wins. An
            // action that matches no item is ignored.
            var type = prompt.Items.FirstOrDefault(x => x.Abbrev == model.Item.Action);
            if (type == null) { return; }

            TypeSelection.Choose(architect, level, prompt, type);

            new HeaderCreator(navigation, settings, architect, onHeaderCreated).Next();
        }
    }
}
