/*
 * Builds one tile model per found item. If order.Find matches the item number, the order's own
 * line is reused; otherwise a new Item is filled from the detail, and order.Add is called for it
 * only on a tap or in commit. A tap raises the quantity and adds the line at once. Done and back
 * first run commit, which picks up the lines given a quantity without a tap. Done then hands the
 * order to OnDone and either pops this page or, with returnOnDone, leaves the whole run of list
 * pages. Subclasses change the tap, the title and returnOnDone.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Shared.Commands;
using Shared.Controls.Buttons;
using Shared.Helpers.Items;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Elements;
using Shared.Ordering.Elements.Auxiliary;
using Shared.Ordering.Headers;
using Shared.Setup;
using Shared.ViewCells.Items.Factories;
using Shared.ViewCellModels.Items;
using Shared.ViewCellModels.Items.Factories;
using Shared.ViewModels.Base;
using Shared.Views.Categories;
using static Shared.Delegates.Delegates;

namespace Shared.Views.ItemSearch.ItemList
{
    /// <summary>
    /// A list of found items shown with the order's own tiles. A line already on the order shows
    /// with its quantity; the others are new lines that join the order once tapped (one more
    /// each tap) or given a quantity with plus. Done and back hand over every counted line.
    /// </summary>
    public class ItemListViewModel : BaseViewModel
    {
        protected Order order;
        protected ParameterReader parameterReader;
        protected SettingsReader settingsReader;
        protected ItemSetDisplay itemSetDisplay;

        private ItemViewCellFactory viewCellFactory;
        private ItemViewCellModelFactory viewCellModelFactory;
        private DataTemplate dataTemplate;
        private string noResultsText = "";

        public OnDoneDelegate OnDone { get; set; }
        public OnBackDelegate OnBack { get; set; }

        public ObservableCollection<ItemViewCellModel> Items { get; } = new ObservableCollection<ItemViewCellModel>();

        public TapCommand ItemTappedCommand { get; set; }
        public TapCommand DoneCommand { get; set; }

        /// <summary>
        /// Dropping the lists back to the order on Done, rather than only this page.
        /// </summary>
        protected bool returnOnDone = true;

        public virtual bool ShowDoneButton => true;

        public virtual bool SearchBarVisible => false;

        /// <summary>
        /// SearchBarHeight gives 60 when a subclass turns the search bar on and 0 otherwise, so the
        /// row collapses.
        /// </summary>
        public double SearchBarHeight => SearchBarVisible ? 60 : 0;

        public double ItemTileHeight => parameterReader.TileHeight;

        /// <summary>
        /// Visibility derives from the text, so both are raised; setting "" hides the message.
        /// </summary>
        public string NoResultsText
        {
            get { return noResultsText; }
            set
            {
                noResultsText = value;
                NotifyPropertyChanged(nameof(NoResultsText));
                NotifyPropertyChanged(nameof(NoResultsVisible));
            }
        }

        public bool NoResultsVisible => !string.IsNullOrEmpty(noResultsText);

        /// <summary>
        /// The template is built once on first read, and every cell it inflates comes from
        /// viewCellFactory.Create.
        /// </summary>
        public DataTemplate ItemTemplate
        {
            get
            {
                if (dataTemplate == null)
                {
                    dataTemplate = new DataTemplate(() => viewCellFactory.Create());
                }

                return dataTemplate;
            }
        }

        /// <summary>
        /// The title is the first customer's display name when the order has any customer, else the
        /// base text.
        /// </summary>
        public override string PrimaryHeaderDisplayString
        {
            get
            {
                if (order.Customers.Count > 0)
                {
                    return order.Customers[0].DisplayName;
                }

                return base.PrimaryHeaderDisplayString;
            }
        }

        public ItemListViewModel(INavigation navigation, Order order, ItemSetDisplay itemSetDisplay, List<ItemDetail> itemDetails) : base(navigation)
        {
            this.order = order;
            this.itemSetDisplay = itemSetDisplay;
            this.parameterReader = new ParameterReader(order.Parameters);
            this.settingsReader = new SettingsReader(settings);

            viewCellFactory = new ItemViewCellFactory(order);
            viewCellModelFactory = new ItemViewCellModelFactory(order);

            ItemTappedCommand = new TapCommand(itemTappedMethod, 500);
            DoneCommand = new TapCommand(doneMethod, 1000);

            // populate runs last because createModel needs both factories and ItemTappedCommand.
            // Called earlier, the tiles would get a null tap command. A null list is treated as
            // empty.
            populate(itemDetails ?? new List<ItemDetail>());
        }

        protected void populate(List<ItemDetail> itemDetails)
        {
            // Clearing first makes a repeated call replace the tiles rather than append to them.
            Items.Clear();

            foreach (var itemDetail in itemDetails)
            {
                var item = order.Find(itemDetail.Number, false);

                if (item == null)
                {
                    item = new Item(order, itemDetail.Number);
                    item.ApplyDetails(itemDetail);
                    // A new line keeps the ListId of the detail it was found in.
                    item.ListId = itemDetail.ListId;
                }

                Items.Add(createModel(item));
            }
        }

        protected ItemViewCellModel createModel(Item item)
        {
            var model = viewCellModelFactory.Create(item, onFlagClicked);
            // All tiles share this command, and itemTappedMethod expects the tile's model as its
            // parameter.
            model.ItemTappedCommand = ItemTappedCommand;
            // A list is not the order, so a swipe does not delete here.
            model.SwipeRightCommand = new TapCommand(() => { });
            return model;
        }

        private void onFlagClicked(Item item, TileFlagButtonModel model)
        {
            new ItemActionHelper().ShowItems(navigation, settings, order, item, model);
        }

        /// <summary>
        /// A tap on a locked or sent order is ignored silently, and an unorderable item only raises
        /// an alert. Otherwise the line is undeleted, so a line removed earlier comes back; its Qty
        /// goes up by one (2 becomes 3), and it is saved and added.
        /// </summary>
        protected virtual async void itemTappedMethod(object obj)
        {
            var model = obj as ItemViewCellModel;
            var item = model?.Item;

            if (item == null || order.Locked || order.Sent)
            {
                return;
            }

            if (!item.Orderable)
            {
                await DisplayAlert("Unorderable", "This item is unorderable.", "Okay");
                return;
            }

            item.Deleted = false;
            item.Qty++;
            item.Save(true);
            order.Add(item);

            model.NotifyInputPropertiesChanged();
        }

        /// <summary>
        /// Lines counted with the tiles' plus but not tapped join the order here.
        /// </summary>
        protected void commit()
        {
            foreach (var model in Items)
            {
                var item = model.Item;

                // Only lines that are undeleted, have a positive Qty and ID, and are not yet found
                // on the order are added. A line with ID 0 is skipped, and a found one is not
                // added twice.
                if (!item.Deleted && item.Qty > 0 && item.ID > 0 && order.Find(item.Number, false) == null)
                {
                    order.Add(item);
                }
            }
        }

        protected virtual async void doneMethod()
        {
            commit();

            // OnDone gets the order after commit and before any page is popped.
            OnDone?.Invoke(order);

            if (!returnOnDone)
            {
                await navigation.PopAsync(false);
                return;
            }

            await leaveLists();
        }

        /// <summary>
        /// Pops this page and the category and item list pages under it, back to the page that
        /// opened the lists.
        /// </summary>
        protected async Task leaveLists()
        {
            // A copy is taken because RemovePage changes the live stack.
            var stack = navigation.NavigationStack.ToList();

            // The loop walks down from the page under this one and stops at the first page of
            // another type or at index 0, so the root stays. For example, [Root, OrderPage,
            // CategoryView, ItemListView, this]: index 3 and then index 2 are removed, and the
            // walk stops at OrderPage. The pop then leaves [Root, OrderPage].
            for (int i = stack.Count - 2; i > 0 && (stack[i] is CategoryView || stack[i] is global::Shared.Views.Items.ItemListView); i--)
            {
                navigation.RemovePage(stack[i]);
            }

            await navigation.PopAsync(false);
        }

        public override void BackMethod()
        {
            // Counted lines join the order before leaving, and OnBack runs only after
            // base.BackMethod.
            commit();

            base.BackMethod();

            OnBack?.Invoke();
        }
    }
}
