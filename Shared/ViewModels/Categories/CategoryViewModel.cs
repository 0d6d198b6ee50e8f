/*
 * Shows one level of a category tree as selectable cells and walks down the tree. Every cell is
 * kept in `all`, and `Categories` holds the cells currently shown after any search. `sequence` is
 * the path of categories chosen on earlier screens. Tapping a category adds it to that path and
 * asks the web API for its children; if there are children the next category screen opens,
 * otherwise the category's item list opens. With checkboxes, the selected categories' items can be
 * gathered, with duplicates dropped, and added to the order in one pass. The order, read-only and
 * startup subclasses differ only in the screens they push and in how done and back are passed on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AirServices.DTO.Responses;
using Shared.Commands;
using Shared.Extensions;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Elements;
using Shared.Ordering.Elements.Auxiliary;
using Shared.Ordering.Headers;
using Shared.Ordering.Headers.Base;
using Shared.Setup;
using Shared.ViewCellModels.Categories;
using Shared.Views.ItemSearch.ItemList;
using Shared.WebApi;
using Shared.WebApi.Objects;
using Xamarin.Forms;
using static Shared.Delegates.Delegates;

namespace Shared.ViewModels.Categories
{
    /// <summary>
    /// Base for the category screens; subclasses override the two screen hooks and
    /// `addSelectedComplete` to choose where navigation leads.
    /// </summary>
    public class CategoryViewModel : Base.BaseViewModel
    {
        /// <summary>
        /// May be null; the constructor then builds an empty ParameterReader instead of reading
        /// order parameters.
        /// </summary>
        protected Order order;
        protected ParameterReader parameterReader;
        protected SettingsReader settingsReader;

        /// <summary>
        /// Path from the root to this screen. It is copied from `previous`, so later changes to the
        /// caller's list do not reach it. Taps build a new list from it and never change it, so
        /// every tap on this screen starts from the same path.
        /// </summary>
        private List<Category> sequence = new List<Category>();

        public virtual bool ShowDoneButton
        {
            get
            {
                return false;
            }
        }

        public virtual bool ShowCheckBox
        {
            get
            {
                // Checks the full list, not the filtered one, so hiding cells with a search does
                // not hide the checkbox column; it is false when there are no categories.
                return all.Any(x => x.IsSelectable);
            }
        }

        public virtual bool ShowAddButton
        {
            get
            {
                return false;
            }
        }

        private bool allSelected;
        /// <summary>
        /// Both property names are raised because `AllUnselected` is derived from this value and
        /// has no setter of its own.
        /// </summary>
        public bool AllSelected
        {
            get { return allSelected; }
            set
            {
                if (allSelected != value)
                {
                    allSelected = value;
                    this.NotifyPropertyChanged("AllSelected");
                    this.NotifyPropertyChanged("AllUnselected");
                }
            }
        }

        public bool AllUnselected
        {
            get
            {
                return !this.AllSelected;
            }
        }

        /// <summary>
        /// A width of 0 collapses the select-all column when no cell can be selected.
        /// </summary>
        public double SelectAllColumnWidth
        {
            get
            {
                if (ShowCheckBox) { return 70; }
                return 0;
            }
        }

        /// <summary>
        /// Only visible cells count, so a selected cell hidden by a search does not show the add
        /// row. The value is computed on each read, so any code that changes a selection must raise
        /// "AddAllRowHeight" itself.
        /// </summary>
        public double AddAllRowHeight
        {
            get
            {
                if (Categories.Any(x => x.Selected))
                {
                    return 60;
                }
                return 0;
            }
        }

        public TapCommand CategoryTappedCommand { get; set; }
        public TapCommand CategorySelectedCommand { get; set; }
        public TapCommand CategorySwipedCommand { get; set; }

        public TapCommand SelectAllCommand { get; set; }
        public TapCommand AddSelectedCommand { get; set; }

        public Command TextChangedCommand { get; set; }

        /// <summary>
        /// Master list of cells. A cell leaves it only when a delete succeeds, and search results
        /// are always drawn from it.
        /// </summary>
        private List<CategoryViewCellModel> all = new List<CategoryViewCellModel>();
        public System.Collections.ObjectModel.ObservableCollection<CategoryViewCellModel> Categories { get; set; } = new System.Collections.ObjectModel.ObservableCollection<CategoryViewCellModel>();

        /// <summary>
        /// Each cell gets the same command instances, so a tap, checkbox tap or swipe on any cell
        /// runs the matching handler here with that cell as the parameter.
        /// </summary>
        public CategoryViewModel(INavigation navigation, Order order, CategorySet categorySet, List<Category> categories, List<Category> previous = null) : base(navigation)
        {
            this.order = order;

            if (order != null)
            {
                this.parameterReader = new ParameterReader(order.Parameters);
            }
            else
            {
                this.parameterReader = new ParameterReader();
            }

            this.settingsReader = new SettingsReader(settings);

            this.TextChangedCommand = new Command(searchTextChanged);

            this.SelectAllCommand = new TapCommand(selectAllMethod, 1000);
            this.AddSelectedCommand = new TapCommand(addSelectedMethod, 1000);

            this.CategoryTappedCommand = new TapCommand(categoryTappedCommand, 1000);
            this.CategorySelectedCommand = new TapCommand(categorySelectedCommand, 1000);
            this.CategorySwipedCommand = new TapCommand(categorySwipedCommand, 1000);

            foreach (var c in categories)
            {
                CategoryViewCellModel vcm = new CategoryViewCellModel(c);

                vcm.CategoryTappedCommand = this.CategoryTappedCommand;
                vcm.CheckboxTappedCommand = this.CategorySelectedCommand;
                vcm.SwipeRightCommand = this.CategorySwipedCommand;

                all.Add(vcm);
            }

            // The screen starts with no filter, so it shows every cell.
            this.Categories.AddRange(this.all);

            if (previous != null)
            {
                this.sequence.AddRange(previous);
            }
        }

        private void searchTextChanged(object obj)
        {
            // Null text is treated as empty, and empty text restores the full list.
            String searchText = obj?.ToString() ?? "";

            if (String.IsNullOrEmpty(searchText))
            {
                this.Categories.ReplaceAll(this.all);
                return;
            }

            // Case-insensitive substring match on Description; for example, "CAB" matches
            // "Cabinets".
            this.Categories.ReplaceAll(all.FindAll(x => x.Description.ToLower().Contains(searchText.ToLower())));
        }

        protected virtual async Task showNextCategoryScreen(CategorySet categorySet, List<Category> categories, List<Category> newSequence)
        {

        }

        protected virtual async Task showItemListScreen(Category category, ItemSetDisplay itemSetDisplay, List<ItemDetail> itemDetails)
        {

        }

        private async void categorySelectedCommand(object obj)
        {
            if (obj == null) { return; }
            var viewCell = (obj as CategoryViewCellModel);

            // Only the cell's flag is flipped; `AllSelected` is left as it was, so the select-all
            // state can differ from the cells.
            viewCell.Selected = !viewCell.Selected;

            this.NotifyPropertyChanged("AddAllRowHeight");
        }

        /// <summary>
        /// Only deletable cells respond. After the user confirms, the category is deleted through
        /// the web API, and the cell is removed from both lists only when the call reports success.
        /// On failure the lists stay as they were and an alert is shown.
        /// </summary>
        private async void categorySwipedCommand(object obj)
        {
            if (obj == null) { return; }

            var viewCell = (obj as CategoryViewCellModel);

            if (!viewCell.IsDeletable) { return; }

            if (await Application.Current.MainPage.DisplayAlert("Delete?", "Are you sure you want to delete this category?", "Yes", "No"))
            {
                await ShowWaitScreen("Removing category...");

                WebApiCategory webApiCategory = new WebApiCategory(settings);
                bool result = await webApiCategory.Delete(this.settings.User, this.order, viewCell.Category);

                await HideWaitScreen();

                if (result)
                {
                    // Removing from `all` as well stops a later search from bringing the deleted
                    // cell back.
                    all.Remove(viewCell);
                    this.Categories.Remove(viewCell);
                }
                else
                {
                    await DisplayAlert("Failed to Delete", "Sorry, but we were unable to delete your category.  Please try again, or contact support of the problem persists.", "Okay");
                }
            }
        }

        /// <summary>
        /// Asks for the children of the path plus the tapped category. A non-empty answer opens the
        /// next category level. An empty answer runs an item search over that same path and opens
        /// the item list for the tapped category. The wait screen is hidden only after the new page
        /// has been pushed.
        /// </summary>
        private async void categoryTappedCommand(object obj)
        {
            if (obj == null) { return; }

            var viewCell = (obj as CategoryViewCellModel);
            var category = viewCell.Category;

            // A fresh list, so the deeper screen gets its own path and this screen's `sequence`
            // stays unchanged for later taps.
            var newSequence = new List<Category>();
            newSequence.AddRange(sequence);
            newSequence.Add(category);

            await ShowWaitScreen("retrieving lists...");

            WebApiCategory webApiCategory = new WebApiCategory(settings);
            var response = await webApiCategory.Get(this.settings.User, this.order, newSequence);

            if (response.Categories.Count > 0)
            {
                await this.showNextCategoryScreen(response.CategorySet, response.Categories, newSequence);
            }
            else
            {
                await ShowWaitScreen("retrieving items...");

                WebApiItem webApiItem = new WebApiItem(settings);
                // The empty string is passed as the search text, so only the category path filters
                // the items.
                var result = await webApiItem.Search(this.settings.User, this.order, new Filter(newSequence), "");

                await this.showItemListScreen(newSequence.Last(), result.ItemSetDisplay, result.ItemDetails);
            }

            await HideWaitScreen();
        }

        /// <summary>
        /// The flag is flipped first and then copied to each visible cell. Cells hidden by the
        /// current search keep their own selection.
        /// </summary>
        private async void selectAllMethod(object obj)
        {
            this.AllSelected = !AllSelected;

            foreach (var vcm in this.Categories)
            {
                vcm.Selected = this.AllSelected;
            }
            this.NotifyPropertyChanged("AddAllRowHeight");
        }
       
        /// <summary>
        /// Every selected visible category is searched separately with the current path plus that
        /// category. The results are merged in a dictionary keyed by item Number. Only items not
        /// already in the order become saved Items, and each one keeps the ID of the first category
        /// that returned it as its ListId. The order is notified once at the end, and then the
        /// `addSelectedComplete` hook runs.
        /// </summary>
        private async void addSelectedMethod(object obj)
        {
            bool result = await DisplayAlert("Add Selected?", "Are you sure you want to add all items from the selected categories?\r\n\r\nThis could potentially take some time.\r\n\r\nWhen this process is complete, you will be returned to your order.", "Yes", "No");

            if (!result) { return; }

            await ShowWaitScreen("Retrieving items from all selected categories...");

            Dictionary<string, ItemDetail> allItemDetails = new Dictionary<string, ItemDetail>();

            foreach (var vcm in this.Categories)
            {
                if (vcm.Selected)
                {
                    var category = vcm.Category;
                    // The wait text changes for each category, so the user sees which category is
                    // being fetched.
                    await ShowWaitScreen("Retrieving items from all selected categories...\r\n " + category.Description);


                    await Task.Delay(250);

                    List<Category> newSequence = new List<Category>();
                    newSequence.AddRange(this.sequence);
                    newSequence.Add(category);

                    WebApiItem webApiItem = new WebApiItem(settings);
                    var response = await webApiItem.Search(this.settings.User, this.order, new Filter(newSequence), "");

                    if (response.ItemDetails.Count > 0)
                    {
                        foreach (var itemDetail in response.ItemDetails)
                        {
                            // First category wins. If item "A1" comes back for category X and then
                            // for category Y, it is kept once, with X's ID as its ListId.
                            if (!allItemDetails.ContainsKey(itemDetail.Number))
                            {
                                itemDetail.ListId = category.ID;
                                allItemDetails.Add(itemDetail.Number, itemDetail);
                            }
                        }
                    }
                }
            }

            await ShowWaitScreen("Adding " + allItemDetails.Count + " items to your order...");

            await Task.Delay(250);

            foreach (var itemDetail in allItemDetails.Values)
            {
                // Items the order already contains are skipped, so running this twice does not add
                // the same number twice.
                if (this.order.Find(itemDetail.Number, false) == null)
                {
                    Item item = new Item(this.order, itemDetail.Number);

                    item.ApplyDetails(itemDetail);

                    item.ListId = itemDetail.ListId;
                    item.Save(true);

                    this.order.Add(item);
                }
            }

            // One notification after all additions, rather than one for each item.
            this.order.NotifyItemModified(null);

            await HideWaitScreen();

            this.addSelectedComplete();
        }

        /// <summary>
        /// Runs after the items have been added and the wait screen hidden. It does nothing here;
        /// `OrderCategoryViewModel` overrides it to offer a return to the order.
        /// </summary>
        protected virtual void addSelectedComplete()
        {

        }
    }

    /// <summary>
    /// Category browsing inside an editable order. `OnDone` is passed to every deeper category or
    /// item-list screen, so finishing at any depth reaches the same handler.
    /// </summary>
    public class OrderCategoryViewModel : CategoryViewModel
    {
        public OnBackDelegate OnBack;
        public OnDoneDelegate OnDone;

        public override string PrimaryHeaderDisplayString
        {
            get
            {
                // The header shows the first customer's display name when the order has customers,
                // and falls back to the base text otherwise.
                if (order.Customers.Count > 0)
                {
                    return order.Customers[0].DisplayName;
                }
                return base.PrimaryHeaderDisplayString;
            }
        }

        public override string SecondaryHeaderDisplayString
        {
            get
            {
                return settingsReader.LabelLists;
            }
        }

        public OrderCategoryViewModel(INavigation navigation, Order order, CategorySet categorySet, List<Category> categories, List<Category> previous = null) : base(navigation, order, categorySet, categories, previous)
        {
        
        }

        /// <summary>
        /// Only `OnDone` is passed on; the deeper screen does not receive `OnBack`.
        /// </summary>
        protected override async Task showNextCategoryScreen(CategorySet categorySet, List<Category> categories, List<Category> newSequence)
        {
            var treeview = new Views.Categories.OrderCategoryView(this.order, categorySet, categories, newSequence);
            treeview.OnDone = this.OnDone;

            await navigation.PushAsync(treeview, false);
        }

        protected override async Task showItemListScreen(Category category, ItemSetDisplay itemSetDisplay, List<ItemDetail> itemDetails)
        {
            var itemList = new Views.Items.CategoryItemListView(order, category, itemSetDisplay, itemDetails, true, true);
            itemList.OnDone = this.OnDone;

            await navigation.PushAsync(itemList, false);
        }

        /// <summary>
        /// Base navigation runs first, then the `OnBack` listener is told.
        /// </summary>
        public override void BackMethod()
        {
            base.BackMethod();


            this.OnBack?.Invoke();
        }

        /// <summary>
        /// The alert returns true for "Return to order", which goes through `BackMethod` and so
        /// also raises `OnBack`. "Stay here" leaves the screen open.
        /// </summary>
        protected override async void addSelectedComplete()
        {
            var result = await DisplayAlert("Add Complete", "The selected categories have been added to your order.\r\n\r\nHow would you like to continue.", "Return to order", "Stay here");

            if (result)
            {
                this.BackMethod();
            }
        }
    }

    /// <summary>
    /// Same flow as the order variant, but it pushes the read-only category and item-list views and
    /// keeps the base no-op `addSelectedComplete`.
    /// </summary>
    public class ReadOnlyCategoryViewModel : CategoryViewModel
    {
        public OnBackDelegate OnBack;
        public OnDoneDelegate OnDone;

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

        public override string SecondaryHeaderDisplayString
        {
            get
            {
                return settingsReader.LabelLists;
            }
        }

        public ReadOnlyCategoryViewModel(INavigation navigation, Order order, CategorySet categorySet, List<Category> categories, List<Category> previous = null) : base(navigation, order, categorySet, categories, previous)
        {
          
        }

        protected override async Task showNextCategoryScreen(CategorySet categorySet, List<Category> categories, List<Category> newSequence)
        {
            var treeview = new Views.Categories.ReadOnlyCategoryView(this.order, categorySet, categories, newSequence);
            treeview.OnDone = this.OnDone;

            await navigation.PushAsync(treeview, false);
        }

        protected override async Task showItemListScreen(Category category, ItemSetDisplay itemSetDisplay, List<ItemDetail> itemDetails)
        {
            var itemList = new Views.Items.ReadOnlyCategoryItemListView(order, category, itemSetDisplay, itemDetails);
            itemList.OnDone = this.OnDone;

            await navigation.PushAsync(itemList, false);
        }

        public override void BackMethod()
        {
            base.BackMethod();


            this.OnBack?.Invoke();
        }
    }

    /// <summary>
    /// Category browsing during a startup flow. The done button on this screen and the `OnDone` of
    /// every screen it pushes all lead to `doneMethod`, so finishing at any depth reports the same
    /// `startup` object.
    /// </summary>
    public class StartupCategoryViewModel : CategoryViewModel
    {
        private global::Shared.Ordering.Auxiliary.Startup startup;

        public OnDoneDelegate OnDone;

        public override bool ShowDoneButton
        {
            get
            {
                return true;
            }
        }

        public TapCommand DoneCommand { get; set; }

        /// <summary>
        /// Public and with a defaulted parameter, so it can be handed to deeper views as their
        /// `OnDone` and also wrapped by `DoneCommand`.
        /// </summary>
        public void doneMethod(object obj = null)
        {
            this.OnDone?.Invoke(this.startup);
        }

        public StartupCategoryViewModel(INavigation navigation, global::Shared.Ordering.Auxiliary.Startup startup, Order order, CategorySet categorySet, List<Category> categories, List<Category> previous = null) : base(navigation, order, categorySet, categories, previous)
        {
            this.startup = startup;

            this.DoneCommand = new TapCommand(doneMethod, 1000);
        }

        protected override async Task showNextCategoryScreen(CategorySet categorySet, List<Category> categories, List<Category> newSequence)
        {
            var treeview = new Views.Categories.StartupCategoryView(this.startup, this.order, categorySet, categories, newSequence);
            treeview.OnDone = this.doneMethod;

            await navigation.PushAsync(treeview, false);
        }

        protected override async Task showItemListScreen(Category category, ItemSetDisplay itemSetDisplay, List<ItemDetail> itemDetails)
        {
            var itemList = new Views.Items.StartupItemListView(startup, category, order, itemSetDisplay, itemDetails);
            itemList.OnDone = this.doneMethod;
            await navigation.PushAsync(itemList, false);
        }
    }
}
