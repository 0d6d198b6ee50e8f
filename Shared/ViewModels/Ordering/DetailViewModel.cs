/*
 * Backs the detail screen for one order item: its tile, option list, quantity breaks, favorite
 * toggle and an on-screen quantity keypad. Keypad digits edit item.Qty directly. An item with no
 * ID yet is saved at once, while other items are only flagged through quantityValuesChanged and
 * saved when the view disappears. The owner hears of changes through the OnDone, OnItemDeleted and
 * OnItemModified delegates. On first appearance an incomplete popup option opens its own page
 * first, and OnOptionDone shows the keypad once it finishes.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Shared.ViewModels.Base;
using Shared.Commands;
using Shared.Controls.Buttons;
using Shared.Controls.ItemTiles;
using Shared.Ordering.Auxiliary;
using Shared.Setup;
using Shared.Helpers.Items;
using Shared.Ordering.Factories;
using Shared.Delegates;
using static Shared.Delegates.Delegates;
using Shared.Ordering.Elements.Auxiliary;
using Shared.Views.Options.Interfaces;
using Shared.Ordering.Favorites.Helpers;
using Shared.Views.Options;
using Shared.ViewModels.Ordering.Submodels;
using Shared.ViewCellModels.Items;
using Shared.ViewCellModels.Options;
using Shared.Ordering.Headers;
using Shared.Ordering.Elements;
using Shared.Controls.Panels;
using Forms9Patch;
using Shared.Controls.ItemTiles.Factories;
using Shared.Views.Help;

namespace Shared.ViewModels.Ordering
{
    public class DetailViewModel : BaseViewModel
    {
        protected Order order;
        protected Item item;
        private ParameterReader parameterReader;
        private SettingsReader settingsReader;
        /// <summary>
        /// Set when this screen was opened as a post-lookup popup; it skips the automatic popup
        /// option and hides DELETE.
        /// </summary>
        private bool isPostLookupPopup = false;
        private FavoriteHelper favoriteHelper;

        /// <summary>
        /// Becomes true once the keypad has been shown for initial focus, so OnOptionDone shows it
        /// only the first time.
        /// </summary>
        private bool initialFocusRequested = false;
        /// <summary>
        /// Set by keypad edits on items that already have an ID; ViewDisappearing saves the item
        /// when it is true.
        /// </summary>
        protected bool quantityValuesChanged = false;

        public override Object PrintableObject => item;

        public OnDoneDelegate OnDone { get; set; }

        public OnItemDeletedDelegate OnItemDeleted { get; set; }

        public OnItemModifiedDelegate OnItemModified { get; set; }

        /// <summary>
        /// Locked or sent orders make the item read-only, which also hides the keypad and disables
        /// option and quantity-break taps.
        /// </summary>
        public bool IsItemEditable
        {
            get
            {
                if (order.Locked)
                    return false;

                if (order.Sent)
                    return false;

                return true;
            }
        }

        protected bool OrderAllowsQuantityEdit
        {
            get
            {
                // Temporary orders never allow quantity edits; otherwise the order's AllowQtyEdit
                // parameter decides. With no order the result is false.
                if (order != null)
                {
                    if (order.Temporary)
                    {
                        return false;
                    }

                    var reader = new ParameterReader(order.Parameters);

                    return reader.AllowQtyEdit;
                }

                return false;
            }
        }

        public override ObservableCollection<Controls.Panels.HamburgerMenuItem> HamburgerMenuItems
        {
            get
            {
                var items = new ObservableCollection<HamburgerMenuItem>();
                items.Add(new Controls.Panels.HamburgerMenuItem("HOME", ""));
                items.Add(new Controls.Panels.HamburgerMenuItem("", ""));
                // DELETE appears only when the item is editable and the screen is not a
                // post-lookup popup. Entries with empty text are placed between groups.
                if (!isPostLookupPopup && IsItemEditable)
                {
                    items.Add(new Controls.Panels.HamburgerMenuItem("DELETE", ""));
                    items.Add(new Controls.Panels.HamburgerMenuItem("", ""));
                }

                // Both print entries depend on the label-printing parameter.
                if (parameterReader.EnableLabelPrinting)
                    items.Add(new Controls.Panels.HamburgerMenuItem("PRINT TAG", ""));

                items.Add(new Controls.Panels.HamburgerMenuItem("", ""));

                if (parameterReader.EnableLabelPrinting)
                    items.Add(new Controls.Panels.HamburgerMenuItem("PRINT SETUP", ""));

                items.Add(new Controls.Panels.HamburgerMenuItem("USER SETUP", ""));

                items.Add(new Controls.Panels.HamburgerMenuItem("HELP","" ));

                items.Add(new Controls.Panels.HamburgerMenuItem("REPORT A PROBLEM", ""));

                // The order's human-readable id is shown as the last entry.
                if (order != null)
                {
                    items.Add(new Controls.Panels.HamburgerMenuItem("", ""));
                    items.Add(new HamburgerMenuItem("HRID: " + order.HumanRedableId, ""));
                }

                return items;
            }
        }

        public virtual View CreateItemTile()
        {
            var factory = new ItemTileFactory(parameterReader);
            return factory.Create();
        }

        public virtual double ItemTileHeight
        {
            get
            {
                return parameterReader.TileHeight;
            }
        }

        public virtual ItemViewCellModel CreateItemViewModel(Item item)
        {
            // Tapping the tile's plus control runs quantityTapped, which reopens the keypad.
            return new ItemViewDetailModel(item, onFlagClicked) { PlusCommand = new Command(quantityTapped) };
        }
        public ItemViewCellModel ItemModel { get; set; }

        public bool IsFavorite => favoriteHelper.IsFavorite;
        public bool AllowFavorites => parameterReader.AllowFavorites;

        public TapCommand FavoriteCommand { get; set; }

        public double QuantityBreakAreaHeight
        {
            get
            {
                // The break area takes 64 units only when the item has quantity breaks and is zero
                // otherwise.
                if (QuantityBreakModel.HasQuantityBreaks)
                {
                    return 64;
                }
                return 0;
            }
        }

        public QuantityBreakModel QuantityBreakModel { get; set; }

        /// <summary>
        /// Raw visibility requested by callers; the public property adds the editability checks on
        /// top of it.
        /// </summary>
        bool quantityKeypadVisible { get; set; } = true;
        public bool QuantityKeypadVisible
        {
            get
            {
                // Hidden whenever the item is not editable or the order forbids quantity edits,
                // whatever the stored flag says.
                if (!IsItemEditable) return false;

                if (!OrderAllowsQuantityEdit) return false;

                return quantityKeypadVisible;
            }
            set
            {
                quantityKeypadVisible = value;
                // Reads the gated getter, so the reset happens only when the keypad really shows;
                // the next digit then replaces the quantity instead of appending to it.
                if (QuantityKeypadVisible )
                {
                    isFirstQuantityTap = true;
                }
                NotifyPropertyChanged("QuantityKeypadVisible");
            }
        }

        /// <summary>
        /// Stays true until a digit is typed after the keypad opens; while it is true, the next key
        /// starts a fresh number.
        /// </summary>
        protected bool isFirstQuantityTap = true;

        public Command QuantityKeyPressedCommand { get; set; }
        public Command QuantityDeleteCommand { get; set; }
        public Command QuantityDismissedCommand { get; set; }
        public Command QuantityBreakTappedCommand { get; set; }
        public TapCommand OptionTappedCommand { get; set; }
        public TapCommand DoneCommand { get; set; }

        public ObservableCollection<OptionViewCellModel> Options { get; set; } = new ObservableCollection<OptionViewCellModel>();

        public DetailViewModel(INavigation navigation, Order order, Item item, bool postLookupPopUp = false) : base(navigation)
        {
            this.order = order;
            this.item = item;

            parameterReader = new ParameterReader(order.Parameters);
            settingsReader = new SettingsReader(settings);

            favoriteHelper = new FavoriteHelper(item);
            isPostLookupPopup = postLookupPopUp;

            QuantityBreakModel = new QuantityBreakModel(item);

            // CreateItemViewModel is virtual and runs here inside the base constructor, so an
            // override executes before the derived constructor body.
            ItemModel = CreateItemViewModel(item);
            ItemModel.AllowActionFlags = false;

            // A substituted item gets a "substitute" option naming the original, placed ahead of
            // the item's own options. item.Details must not be null, because its OptionList is
            // enumerated next.
            if (!string.IsNullOrEmpty(item.OriginalItem))
            {
                Options.Add( new OptionViewCellModel(new Option("substitute", item.OriginalItem, item.OriginalDescription)));
            }

            foreach (var option in item.Details.OptionList)
            {
                Options.Add(new OptionViewCellModel(option));
            }

            OptionTappedCommand = new TapCommand(optionTappedMethod, optionTappedCanExecute);
            QuantityBreakTappedCommand = new Command(quantityBreakMethod, quantityBreakCanExecute);
            FavoriteCommand = new TapCommand(favoriteMethod);

            DoneCommand = new TapCommand(doneMethod);

            QuantityKeyPressedCommand = new Command(quantityKeyPressed);
            QuantityDeleteCommand = new Command(quantityDeletePressed);
            QuantityDismissedCommand = new Command(quantityDismissedPressed);
        }

        protected void onFlagClicked(Item item, TileFlagButtonModel model)
        {
            var helper = new ItemActionHelper();
            helper.ShowItems(navigation, settings, order, item, model);
        }

        public override void ViewAppearing(bool firstApperance)
        {
            if (firstApperance)
            {
                // Deferred to the main thread and delayed 250 ms before choosing between a popup
                // option and the keypad.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Task.Delay(250);

                    if (!isPostLookupPopup)
                    {
                        // Unless this screen is itself a popup, the first option flagged Popup and
                        // not yet complete opens its page. The keypad is hidden and
                        // initialFocusRequested stays false, so OnOptionDone shows the keypad when
                        // that option finishes.
                        var postLookupOption = Options.FirstOrDefault(x => x.Option.Popup == true && x.Complete == false);
                        if (postLookupOption != null)
                        {
                            var factory = new OptionViewFactory();
                            var optionView = factory.Create(item, postLookupOption.Option);
                            if (optionView == null)
                            {
                                // If no page can be built for the option, neither a page nor the
                                // keypad is shown.
                                return;
                            }

                            optionViewCell = postLookupOption;
                            optionView.OnDone = OnOptionDone;
                            QuantityKeypadVisible = false;
                            await navigation.PushAsync(optionView.Page,false);                            
                            return;
                        }
                    }

                    // With no pending popup option, the keypad is shown directly and marked as
                    // already requested.
                    initialFocusRequested = true;
                    QuantityKeypadVisible = true;
                });
            }

            base.ViewAppearing(firstApperance);
        }

        public override void ViewDisappearing()
        {
            base.ViewDisappearing();

            // Deferred save of keypad edits on existing items, with a fresh timestamp; a deleted
            // item is not saved here.
            if (quantityValuesChanged)
            {
                if(!item.Deleted)
                { 
                    item.Save(refreshTimeStamp: true);
                    OnItemModified?.Invoke(item);
                    ItemModel.NotifyInputPropertiesChanged();
                }
            }
        }

        public async override Task SlideoutAction(object obj)
        {
            if (obj.ToString().ToLower() == "delete")
            {
                if (await DisplayAlert("Delete?", "Are you sure you want to delete this item?", "Yes", "No"))
                {
                    // Deleting sets the quantity to zero, saves, tells the owner and then leaves
                    // the screen through doneMethod.
                    item.Deleted = true;
                    item.Qty = 0;
                    item.Save(true);
                    OnItemDeleted?.Invoke(item);
                    doneMethod();
                }
            }
            else
            {
                await base.SlideoutAction(obj);
            }
        }

        void favoriteMethod()
        {
            // Toggles the favorite and notifies both the bound property and the owner.
            favoriteHelper.SetFavorite(!favoriteHelper.IsFavorite);
            NotifyPropertyChanged("IsFavorite");
            OnItemModified?.Invoke(item);
            ItemModel.NotifyInputPropertiesChanged();
        }

        public virtual void quantityKeyPressed(object obj)
        {
            if (obj == null)
            {
                return;
            }

            var qtyString = "";
            // After the first tap, digits append to the current quantity with leading zeros
            // trimmed, and at most four digits are kept. For example, Qty 12 with key 3 gives 123,
            // while key 5 on the first tap after opening gives 5.
            if(!isFirstQuantityTap)
            {
                qtyString = item.Qty.ToString();
                qtyString = qtyString.TrimStart('0');
            }
            if (qtyString.Length < 4)
            {
                qtyString += obj.ToString();
            }
            isFirstQuantityTap = false;

            int newQty = 0;
            // A string that does not parse leaves newQty at 0.
            _ = int.TryParse(qtyString, out newQty);

            // Typing a quantity revives a deleted item. An item with ID below 1 is saved
            // immediately; others wait for ViewDisappearing.
            item.Deleted = false;
            item.Qty = newQty;
            if(item.ID < 1)
            {
                item.Save(true);
            }
            else
            {
                quantityValuesChanged = true;
            }
            OnItemModified?.Invoke(item);

            ItemModel.NotifyInputPropertiesChanged();
        }
        public virtual void quantityDeletePressed(object obj)
        {
            var qtyString = item.Qty.ToString();
            qtyString = qtyString.TrimStart('0');
            isFirstQuantityTap = false;
            // Removes the last digit, so Qty 123 becomes 12, and Qty 5 becomes an empty string
            // that parses to 0. A quantity of 0 trims to empty and nothing changes.
            if(!string.IsNullOrEmpty(qtyString))
            {
                qtyString = qtyString.Substring(0, qtyString.Length - 1);

                int newQty = 0;
                _ = int.TryParse(qtyString, out newQty);

                item.Deleted = false;
                item.Qty = newQty;
                // Unlike a key press, this always defers the save to ViewDisappearing, even for
                // items without an ID.
                quantityValuesChanged = true;
                OnItemModified?.Invoke(item);
                ItemModel.NotifyInputPropertiesChanged();
            }
        }
        public virtual void quantityDismissedPressed(object obj)
        {
            QuantityKeypadVisible = false;
        }

        bool resetting = false;
        void quantityTapped()
        {
            // Ignored when the keypad could not be shown anyway.
            if (!IsItemEditable) return;
            if (!OrderAllowsQuantityEdit) return;

            resetting = true;
            QuantityKeypadVisible = true;
            resetting = false;
        }

        bool optionTappedCanExecute(object obj)
        {
            if (!IsItemEditable) return false;

            return true;
        }
        OptionViewCellModel optionViewCell;
        void optionTappedMethod(object obj)
        {
            optionViewCell = obj as OptionViewCellModel;

            var option = optionViewCell.Option;

            // Checkbox options flip between "1" and "0", with any value other than "1" becoming
            // "1". The change is written back into the item with OptionHelper.Reblob and saved at
            // once.
            if (option.Type.ToLower() == "checkbox")
            {
                if (option.Value == "1")
                { 
                    option.Value = "0";
                }
                else
                {
                    option.Value = "1";
                }

                OptionHelper.Reblob(item);
                item.Save(true);
                OnOptionDone(option);

                return;
            }

            // A printtag option runs the same slideout action as the menu's PRINT TAG entry.
            if (option.Type.ToLower() == "printtag")
            {
                SlideoutAction("print tag");
                return;
            }


            // Any other type opens the page built by OptionViewFactory, and a type it cannot build
            // is ignored. OnOptionDone refreshes optionViewCell when that page finishes.
            var factory = new OptionViewFactory();
            var optionView = factory.Create(item, option);
            if (optionView == null)
            {
                return;
            }

            optionView.OnDone = OnOptionDone;
            navigation.PushAsync(optionView.Page,false);
        }

        bool quantityBreakCanExecute(object obj)
        {
            if (!IsItemEditable) return false;

            return true;
        }

        void quantityBreakMethod(object obj)
        {
            // The command parameter is parsed as an int and mapped by QuantityBreakModel to the
            // quantity to set; the item is saved at once rather than later.
            item.Qty = QuantityBreakModel.GetQuantity(int.Parse(obj.ToString()));
            item.Save(true);
            OnItemModified?.Invoke(item);
            ItemModel.NotifyInputPropertiesChanged();
        }

        //Hack to not ask for quantity keypad on initial focus
        private async void OnOptionDone(Object obj = null)
        {
            // optionViewCell must already have been set by whichever code opened the option.
            optionViewCell.NotifyPropertyChanged();
            ItemModel?.NotifyInputPropertiesChanged();
            OnItemModified?.Invoke(item);
            // Only the first completion before initial focus shows the keypad, after a 250 ms
            // delay; later completions leave the keypad as it is.
            if (!initialFocusRequested)
            {
                initialFocusRequested = true;
                await Task.Delay(250);
                QuantityKeypadVisible = true;
            }
        }

        public override void BackMethod()
        {
            // Back first closes an open keypad; only a second back leaves the screen.
            if (QuantityKeypadVisible)
            {
                QuantityKeypadVisible = false;
                return;
            }

            doneMethod();
        }

        private void doneMethod()
        {
            // The owner is told before the page is popped without animation.
            OnDone?.Invoke(null);
            navigation.PopAsync(false);
        }
    }
}
