/*
 * Drives an order-entry screen. It mirrors the order's undeleted items into the observable Items
 * collection of cell models, builds the slideout menu from the order's state and parameters, and
 * turns scanned, typed or camera-read values into new items or quantity changes. Search input
 * flows from SearchCommand, TextDoneCommand or the camera popup into performSearch, which ends in
 * completeSearch. The constructor hooks the order's delete and modify callbacks, so edits made on
 * pushed views return through OnItemDeleted and OnItemModified. Protected virtual hooks let
 * subclasses change parsing, matching, item setup and quantity counting.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Shared.ViewModels.Base;
using Shared.Ordering.Headers;
using Shared.Ordering.Containers;
using Shared.Ordering.Helpers;
using Shared.Controls.Panels;
using Shared.Extensions;
using Shared.Delegates;
using Shared.Commands;
using Shared.ViewCellModels.Items;
using Shared.Enums;
using Shared.Ordering.Auxiliary;
using Shared.Setup;
using Shared.Helpers.Items;
using Shared.Ordering.Elements;
using Shared.Ordering.Elements.Auxiliary;
using Shared.WebApi.Objects;
using Shared.Views.Items;
using Shared.Background.Tasks;
using Rg.Plugins.Popup.Services;
using Shared.Ordering.Elements.Handlers.Lookup;
using Shared.ViewPopups.Scanners;
using Shared.ViewCellModels.Items.Factories;
using Shared.ViewCells.Items.Factories;
using Shared.Controls.ItemTiles.Factories;
using Shared.Ordering.Favorites;
using Shared.ViewModels.Ordering.Submodels;
using Shared.ViewPopups.Sorting;
using Shared.Audio;
using Shared.Helpers.Printing;
using Shared.WebApi;
using Shared.Background.Abstracts;
using Shared.Views.Totals;
using Shared.Data.Repositories;
using Shared.Converters;
using System.Threading.Tasks;
using Shared.Views.Ordering.Details;
using System.Linq;
using Newtonsoft.Json;
using Shared.Controls.Buttons;
using AirServices.DTO.Responses;
using Shared.ServiceInterfaces;
using Rg.Plugins.Popup.Pages;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Plugin.Media;
using Rg.Plugins.Popup.Contracts;
using Plugin.Media.Abstractions;
namespace Shared.ViewModels.Ordering
{
    /// <summary>
    /// The ViewModel for the OrderView.
    /// </summary>
    /// 

    public class OrderViewModel : BaseViewModel
    {
        // Public Delegates

        public delegate void OnBatchBeginHandler();
        public delegate void OnBatchEndHandler();

        // Public Events

        public OnBatchBeginHandler BatchBegin;
        /// <summary>
        /// BatchBegin and BatchEnd are raised only around the clear-and-refill of Items in
        /// OnItemDeleted, so a listening view can treat that rebuild as one change. Either may be
        /// left null.
        /// </summary>
        public OnBatchEndHandler BatchEnd;

        /// <summary>
        /// FocusRequest is raised 250 ms after the view appears when EntryKeypadPopup is set, and
        /// again after each search when EntryKeypadAfterEntry is set and the camera popup is not
        /// open.
        /// </summary>
        public FocusDelegates.OnFocusRequestedHandler FocusRequest;
        public FocusDelegates.OnFocusDismissedHandler FocusDismiss;

        /// <summary>
        /// The order is shared with every view pushed from here. Those views report changes back
        /// through the order's OnItemDeleted and OnItemModified hooks, which the constructor sets.
        /// </summary>
        protected Order order;
        /// <summary>
        /// Built once in the constructor from order.Parameters. Most visibility, lookup, printing
        /// and entry decisions below read from it.
        /// </summary>
        protected ParameterReader parameterReader;
        protected SettingsReader settingsReader;
        /// <summary>
        /// Created on the first read of SecondaryHeaderDisplayString and reused after that.
        /// </summary>
        protected OrderHeaderHelper header;

        // Public Properties

        public ObservableCollection<ItemViewCellModel> Items { get; set; } = new ObservableCollection<ItemViewCellModel>();
        /// <summary>
        /// The constructor copies the order's shortcuts here only for unsent orders, then pads the
        /// list with blank Shortcut objects until it holds at least three.
        /// </summary>
        public List<Shortcut> Shortcuts { get; set; } = new List<Shortcut>();

        public override object PrintableObject => order;

        public override string PrimaryHeaderDisplayString
        {
            get
            {
                // The first customer's DisplayName wins. An order with no customers falls back to
                // the base header text.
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
                if (header == null)
                {
                    header = new OrderHeaderHelper(order);
                }

                // HasCustomHeader selects the helper's custom header over its type-based header.
                if (parameterReader.HasCustomHeader)
                {
                    return header.CustomHeader;
                }

                return header.TypeHeader;
            }
        }

        public Color Backcolor
        {
            get
            {
                return parameterReader.Backcolor;
            }
        }
    
        public virtual Keyboard KeyboardType
        {
            get
            {
                // The comparison is exact and case-sensitive, so only the value "numeric" gives
                // the numeric keypad. Any other value gives the default keyboard.
                if (parameterReader.EntryKeypadType == "numeric")
                {
                    return Xamarin.Forms.Keyboard.Numeric;
                }

                return Xamarin.Forms.Keyboard.Default;
            }
        }

        /// <summary>
        /// handleCameraStartup sets this each time the view appears. The setter raises a change
        /// notification only when the value actually changes.
        /// </summary>
        public bool AllowCameraScanning
        {
            get
            {
                return allowCameraScanning;
            }

            set
            {
                if (allowCameraScanning != value)
                {
                    allowCameraScanning = value;
                    NotifyPropertyChanged("AllowCameraScanning");
                }
            }
        }

        public bool IsBaseSendVisible
        {
            get
            {
                // The base send button shows only for an unsent order whose parameters enable
                // ShowBaseSendButton.
                if (order.Sent)
                {
                    return false;
                }

                if (!parameterReader.ShowBaseSendButton)
                {
                    return false;
                }

                return true;
            }
        }

        public bool IsSendAllowed
        {
            get
            {
                // Temporary and already-sent orders cannot be sent. This also decides whether SEND
                // appears in the slideout menu.
                if (order.Temporary)
                {
                    return false;
                }

                if (order.Sent)
                {
                    return false;
                }

                return true;
            }
        }

        public bool SearchBarVisible
        {
            get
            {
                // The search bar is hidden for locked or sent orders. SearchBarHeight follows this
                // value and collapses to 0 when the bar is hidden.
                if (order.Locked)
                {
                    return false;
                }

                if (order.Sent)
                {
                    return false;
                }

                return true;
            }
        }

        public double SearchBarHeight
        {
            get
            {
                if (!SearchBarVisible)
                {
                    return 0;
                }

                return 60;
            }
        }
        public bool HasRequirements
        {
            get
            {
                return order.Incomplete;
            }
        }

        public bool HasWarning
        {
            get
            {
                return order.Warnings;
            }
        }

        /// <summary>
        /// The list is rebuilt on every read, so it reflects the order's current Sent, Locked,
        /// Temporary and instruction state. Entries with empty labels are placed between groups.
        /// The instructions view's OnDone raises a change notification for this property so the
        /// menu gets rebuilt.
        /// </summary>
        public override ObservableCollection<HamburgerMenuItem> HamburgerMenuItems
        {
            get
            {
                var items = new ObservableCollection<HamburgerMenuItem>();

                items.Add(new HamburgerMenuItem("HOME", ""));
                
                if (ShowDoneInSlideout)
                {
                    items.Add(new HamburgerMenuItem("DONE", ""));
                }

                if (IsSendAllowed)
                {
                    items.Add(new HamburgerMenuItem("SEND", ""));
                }

                items.Add(new HamburgerMenuItem("", ""));
                items.Add(new HamburgerMenuItem("SORT BY", ""));

                if (!order.Temporary)
                {
                    items.Add(new HamburgerMenuItem("TOTALS", ""));
                }

                if (order.Instructions.Count > 0)
                {
                    // The entry carries alert and warning flags taken from order.Incomplete and
                    // order.Warnings.
                    items.Add(new HamburgerMenuItem("ORDER INSTRUCTIONS", "instructions") { Alert = HasRequirements, Warning = HasWarning });

                }

                // Lists, search and favorites are offered only while the order is neither sent nor
                // locked. Lists and search also need a non-empty label from settings, and that
                // label becomes the menu text.
                if (!order.Sent && !order.Locked && parameterReader.AllowLists && !string.IsNullOrEmpty(settingsReader.LabelLists))
                {
                    items.Add(new HamburgerMenuItem(settingsReader.LabelLists, "lists"));
                }

                if (!order.Sent && !order.Locked && parameterReader.AllowSearch && !string.IsNullOrEmpty(settingsReader.LabelSearch))
                {                    
                    items.Add(new HamburgerMenuItem(settingsReader.LabelSearch, "search"));
                }

                if (!order.Sent && !order.Locked && parameterReader.AllowFavorites)
                {
                    items.Add(new HamburgerMenuItem("FAVORITES", ""));
                }

                items.Add(new HamburgerMenuItem("", ""));

                // Delete is offered only for orders that are unsent, unlocked and not temporary.
                if (!order.Sent && !order.Locked && !order.Temporary)
                {
                    items.Add(new HamburgerMenuItem("DELETE", ""));
                    items.Add(new HamburgerMenuItem("", ""));
                }

                if (parameterReader.EnableLabelPrinting)
                {
                    items.Add(new HamburgerMenuItem("PRINT TAGS", ""));
                }

                if (parameterReader.EnableReceiptPrinting)
                {
                    items.Add(new HamburgerMenuItem("PRINT RECEIPT", ""));
                }

                items.Add(new HamburgerMenuItem("", ""));

                if (parameterReader.EnableAnyPrinting)
                {
                    items.Add(new HamburgerMenuItem("PRINT SETUP", ""));
                }

                items.Add(new HamburgerMenuItem("USER SETUP", ""));
                items.Add(new HamburgerMenuItem("HELP", ""));
                items.Add(new HamburgerMenuItem("REPORT A PROBLEM", ""));

                if (order != null)
                {
                    items.Add(new HamburgerMenuItem("", ""));
                    // The last entry shows the order's HumanRedableId.
                    items.Add(new HamburgerMenuItem($"HRID: {order.HumanRedableId}", ""));
                }

                return items;
            }
        }

        public virtual double ItemTileHeight
        {
            get
            {
                return parameterReader.TileHeight;
            }
        }

        private DataTemplate dataTemplate;
        public DataTemplate ItemTemplate
        {
            get
            {
                // The template is created once and reused. Each cell it produces comes from
                // viewCellFactory.Create, which is bound to this order.
                if (dataTemplate == null)
                {
                    dataTemplate = new DataTemplate(() =>
                    {
                        return viewCellFactory.Create();
                    });
                }

                return dataTemplate;
            }
        }

        protected Submodels.LiveTotalModel totalModel;

        private AudioPlayer audioPlayer;
        protected AudioPlayer AudioPlayer
        {
            get
            {
                // Created on first use with the current settings. performSearch uses it for the
                // rescan sound.
                if (audioPlayer == null)
                {
                    audioPlayer = new AudioPlayer(settings);
                }

                return audioPlayer;
            }
        }

        /// <summary>
        /// The lookup handler to use when doing item looks from the server
        /// </summary>
        /// 
        private ILookupHandler lookupHandler;
        protected virtual ILookupHandler LookupHandler
        {
            get
            {
                // The handler type is chosen once, on first use, and then cached. QueuedLookup
                // gives a queued handler without navigation; otherwise an instant handler that
                // receives navigation is used. Changing the parameter later does not switch the
                // handler.
                if (lookupHandler == null)
                {
                    if (parameterReader.QueuedLookup)
                    {
                        lookupHandler = new QueuedLookupHandler(order, settings);
                    }
                    else
                    {
                        lookupHandler = new InstantLookupHandler(navigation, order, settings);
                    }
                }

                return lookupHandler;
            }
        }

        /// <summary>
        /// The total model that holds and synchronize the totals calculations between order/list/dashboard
        /// </summary>
        /// 
        public virtual LiveTotalModel TotalModel
        {
            get
            {
                // Created lazily. populateItemList rebinds it only if it already exists, so the
                // totals model is never built just by refreshing the list.
                if (totalModel == null)
                {
                    totalModel = new LiveTotalModel(order);
                }

                return totalModel;
            }
        }

        /// <summary>
        /// The setter raises no change notification; getSearchValue raises one when it clears the
        /// text. A null value would reach StartsWith, so callers pass strings.
        /// </summary>
        public string SearchText
        {
            get
            {
                return searchText;
            }

            set
            {
                if (searchText != value)
                {
                    // Input timing starts when the text goes from empty to non-empty.
                    // getSearchValue measures from that moment, and performSearch passes the
                    // elapsed time to the lookup handler.
                    if (string.IsNullOrEmpty(searchText))
                    {
                        InputStartTime = DateTime.Now;
                    }

                    searchText = value;

                    // Only leading carriage returns and line feeds are dropped here. For example,
                    // "\r\n123" is stored as "123", while "12\r3" is kept as is until
                    // getSearchValue strips it.
                    while (searchText.StartsWith("\r") || searchText.StartsWith("\n"))
                    {
                        searchText = searchText.Substring(1);
                    }
                }
            }
        }


        // Public Fields

        public Shared.Commands.TapCommand CameraCommand { get; set; }
        /// <summary>
        /// SearchCommand and TextDoneCommand share searchMethod and searchCanExecute. They differ
        /// only in the numeric argument given to TapCommand.
        /// </summary>
        public Shared.Commands.TapCommand SearchCommand { get; set; }
        public Shared.Commands.TapCommand TextDoneCommand { get; set; }        

        public Shared.Commands.TapCommand DoneCommand { get; set; }

        public Shared.Commands.TapCommand ShortcutCommand { get; set; }

        public Commands.TapCommand ItemTappedCommand { get; set; }

        /// <summary>
        /// doneCanExecute queries this with "keypad visible". A true answer blocks the done action.
        /// </summary>
        public Delegates.Delegates.OnQueryView QueryView;

        /// <summary>
        /// Protected Fields
        /// </summary>
        /// 
        protected Shared.Enums.SortField currentSortField = Shared.Enums.SortField.Modified;
        /// <summary>
        /// The sort field starts at Modified; the direction starts at the enum's default value.
        /// Both are changed only by onSortSelected.
        /// </summary>
        protected Shared.Enums.SortDirection currentSortDirection;

        /// <summary>
        /// Private Fields
        /// </summary>
        /// 
        private string searchText = "";
        /// <summary>
        /// Reset by the SearchText setter whenever text arrives into an empty field.
        /// </summary>
        private DateTime InputStartTime = DateTime.Now;
        /// <summary>
        /// Resolved when this object is constructed. The reader is enabled at the end of the
        /// constructor, disabled at the start of each search, and re-enabled after a delay by
        /// enableReader.
        /// </summary>
        private IScanner scanner = DependencyService.Get<IScanner>();

        private ItemViewCellModelFactory viewCellModelFactory;
        private ItemViewCellFactory viewCellFactory;       



        private bool allowCameraScanning;

        /// <summary>
        /// True while the camera popup is open, from cameraMethod until onCameraClosing. While it
        /// is true, completeSearch skips the focus request.
        /// </summary>
        private bool isInCameraScanning;

        /// <summary>
        /// The cell touched by the last search. A short numeric entry that follows sets this cell's
        /// quantity instead of adding an item. It is cleared when the list is rebuilt or when its
        /// item is deleted.
        /// </summary>
        private ItemViewCellModel previousItem;

        private string removeNonEntryCharacters(string input)
        {
            // Removes every carriage return, line feed and tab anywhere in the string, not just at
            // the start.
            return input.Replace("\r", "").Replace("\n", "").Replace("\t", "");
        }

        /// <summary>
        /// Subclasses override these four members to change the done action's placement, image and
        /// label. The defaults put a SEND button on screen and leave DONE out of the slideout.
        /// </summary>
        public virtual bool ShowDoneInSlideout
        {
            get
            {
                return false;
            }
        }

        public virtual bool ShowDoneButton
        {
            get
            {
                return true;
            }
        }

        public virtual ImageSource DoneImage
        {
            get
            {
                return ImageSource.FromResource($"Shared.Resources.Images.circle_send.png");
            }
        }

        public virtual string DoneText
        {
            get
            {
                return "SEND";
            }
        }


        /// <summary>
        /// Orders items for populateItemList. The field picks the key: item number, description,
        /// quantity, or the Modified timestamp as the fallback for any other field.
        /// </summary>
        public class ItemSorter : IComparer<Item>
        {
            private Enums.SortField field;
            private Enums.SortDirection direction;

            public ItemSorter(Enums.SortField field, Enums.SortDirection direction)
            {
                this.field = field;
                this.direction = direction;
            }

            public int Compare(Item x, Item y)
            {
                int comparison = 0;

                switch (field)
                {
                    case Enums.SortField.Item: comparison = string.Compare(x.Number, y.Number); break;
                    // An item without Details sorts as if its description were the empty string,
                    // so such items come first in ascending order.
                    case Enums.SortField.Description: comparison = string.Compare(x.Details != null ? x.Details.Description : "", y.Details != null ? y.Details.Description : ""); break;
                    case Enums.SortField.Quantity: comparison = x.Qty.CompareTo(y.Qty); break;
                    default: comparison = x.Modified.CompareTo(y.Modified); break;
                }

                if (direction == Enums.SortDirection.Descending)
                {
                    // Descending order flips the sign of the result. For example, a comparison of
                    // 1 (x after y) becomes -1 (x before y).
                    comparison = comparison * -1;
                }

                return comparison;
            }
        }

        /// <summary>
        /// Instantiates a generally useable order view from the abstract
        /// Implementation should override instantiateItem() to instantiate the correct type
        /// </summary>
        /// 
        public OrderViewModel(INavigation navigation, Order order) : base(navigation)
        {
            // The readers and factories must exist before the commands and before
            // populateItemList, which builds cells through the factory.
            this.order = order;
            this.parameterReader = new ParameterReader(order.Parameters);
            this.settingsReader = new SettingsReader(settings);

            viewCellFactory = new ItemViewCellFactory(order);
            viewCellModelFactory = new Shared.ViewCellModels.Items.Factories.ItemViewCellModelFactory(order);

            // OnItemDeleted is assigned, replacing any earlier handler, while OnItemModified is
            // added to the existing handlers.
            order.OnItemDeleted = OnItemDeleted;
            order.OnItemModified += OnItemModified;

            // Sent orders get no shortcuts from the order, only the blank placeholders added
            // below.
            if (!order.Sent)
            {
                foreach (var shortcut in order.Shortcuts)
                {
                    Shortcuts.Add(shortcut);
                }
            }

            // Pads to a minimum of three. For example, one order shortcut gets two blank Shortcut
            // objects added, and five shortcuts stay as they are.
            while (Shortcuts.Count < 3)
            {
                Shortcuts.Add(new Shortcut());
            }

            CameraCommand = new Shared.Commands.TapCommand(cameraMethod, 1000);

            ShortcutCommand = new TapCommand(shortcutMethod, 1000);

            SearchCommand = new Shared.Commands.TapCommand(searchMethod, searchCanExecute, 1000);
            TextDoneCommand = new Shared.Commands.TapCommand(searchMethod, searchCanExecute, 100);
            ItemTappedCommand = new Shared.Commands.TapCommand(itemTappedMethod, 1000);

            DoneCommand = new TapCommand(doneMethod, doneCanExecute, 1000);

            // With queued lookup, every item still lacking Details, deleted or not, is queued for
            // a background lookup when the screen is built.
            if (parameterReader.QueuedLookup)
            {
                var listOfUnlookedItems = order.All().FindAll(x => x.Details == null);

                foreach (var item in listOfUnlookedItems)
                {
                    BackgroundTaskHandler.Enqueue(new ItemLookupTask(settings, order, item));
                }
            }

            // The list is filled before the scanner is enabled, so the first scan can find
            // existing cells.
            populateItemList();

            scanner.EnableReader();
        }

        /// <summary>
        /// Instantiates the ItemViewCellModel of the correct inheriting type
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        /// 
        protected virtual ItemViewCellModel createItemViewCellModel(Item item)
        {
            // Every cell gets onFlagClicked as its flag-button callback.
            return viewCellModelFactory.Create(item, onFlagClicked);
        }

        /// <summary>
        /// Gets the full list of items in the current order.  This is used by populateItemsList()
        /// Implementation can override this method to inject calculated items from the order
        /// </summary>
        /// <returns></returns>
        /// 
        protected virtual List<Item> getAllItemsInOrder()
        {
            // Subclasses can override this to return a different or extended list.
            // populateItemList sorts whatever list comes back.
            return order.All();
        }

        private async void onFlagClicked(Item item, TileFlagButtonModel model)
        {
            ItemActionHelper helper = new ItemActionHelper();
            // populateItemList is passed as the callback, so the list can be rebuilt after the
            // item actions finish.
            helper.ShowItems(navigation, settings, order, item, model, populateItemList);
        }

        /// <summary>
        /// Populates the item list from any source the implementation needs
        /// </summary>
        /// 
        protected void populateItemList()
        {
            // previousItem is cleared first so that a quantity-only entry cannot target a cell
            // that is about to be discarded.
            previousItem = null;
            Items.Clear();

            var items = getAllItemsInOrder();

            // Sorting happens before deleted items are filtered out. Only undeleted items get
            // cells, appended in sorted order.
            items.Sort(new ItemSorter(currentSortField, currentSortDirection));

            foreach (var item in items)
            {
                if (item.Deleted)
                {
                    continue;
                }

                var model = createItemViewCellModel(item);
                model.ItemTappedCommand = ItemTappedCommand;

                // Each cell's delete callback goes through OnItemDeleted, which removes it from
                // Items and notifies the order.
                model.OnItemDeleted = (_item) =>
                {
                    OnItemDeleted(_item);
                };

                Items.Add(model);
            }

            if (totalModel != null)
            {
                totalModel.Rebind();
            }
        }

        /// <summary>
        /// When the view appears, invoke the camera automatically if the parameter is set
        /// </summary>
        /// 
        public override void ViewAppearing(bool firstApperance)
        {
            base.ViewAppearing(firstApperance);

            // Called without awaiting. The permission check and any automatic camera launch finish
            // after ViewAppearing returns.
            handleCameraStartup();

            if (parameterReader.EntryKeypadPopup)
            {
                // The focus request runs on the main thread after a 250 ms delay.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Task.Delay(250);
                    FocusRequest?.Invoke();
                });
            }
        }

        /// <summary>
        /// Check to see if the user has the necessary permissions to scan products using the camera
        /// </summary>
        /// 
        private async void handleCameraStartup()
        {
            try
            {
                // On platforms other than iOS, camera scanning needs an available camera, photo
                // support and a granted camera permission; otherwise it is turned off. On iOS it
                // is turned on without these checks.
                if (Device.RuntimePlatform != Device.iOS)
                {
                    // Check that the camera is available
                    if (!Plugin.Media.CrossMedia.Current.IsCameraAvailable || !Plugin.Media.CrossMedia.Current.IsTakePhotoSupported)
                    {
                        AllowCameraScanning = false;
                        return;
                    }

                    // check to see if we have permissions, if not disable camera scanning
                    var status = PermissionStatus.Unknown;
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);

                    if (status != PermissionStatus.Granted)
                    {
                        AllowCameraScanning = false;
                        return;
                    }
                }

                AllowCameraScanning = true;

                // With PopUpCamera set, the camera opens by itself whenever scanning is allowed
                // and the command can run.
                if (parameterReader.PopUpCamera && CameraCommand.CanExecute(null))
                {
                    CameraCommand.Execute(null);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// When the slideout sends an action code (which is usually the menu label but lowercase), this method determines
        /// what to do
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        /// 
        public override async Task SlideoutAction(object obj)
        {
            // The action is compared in lower case. Actions not handled below, such as home, fall
            // through to the base class.
            string action = obj.ToString().ToLower();

            if (action.ToLower() == "send")
            {
                if (doneCanExecute())
                {
                    doneMethod();
                }

                return;
            }

            if (action.ToLower() == "delete")
            {
                if (await Application.Current.MainPage.DisplayAlert("Delete?", "Are you sure you want to delete this entire order?", "Yes", "No"))
                {
                    // On a dashboard home screen, only the items whose cells are in Items are
                    // marked deleted. Otherwise the whole order is marked deleted. BackMethod then
                    // also deletes the order if order.All() has no undeleted item left.
                    if (settingsReader.HomeScreen == "dashboard")
                    {
                        foreach (var model in Items)
                        {
                            model.Item.Deleted = true;
                            model.Item.Save();
                        }
                    }
                    else
                    {
                        order.Deleted = true;
                        order.Save();
                    }

                    BackMethod();
                }

                return;
            }

            if (action.ToLower() == "totals")
            {
                // The totals view is pushed with the order and a null second argument.
                var totalView = new OrderTotalView(order, null);
                await navigation.PushAsync(totalView, false);

                return;
            }

            if (action.ToLower() == "instructions")
            {
                var view = new Views.Instructions.InstructionView(order);
                // Closing the instructions view refreshes the requirement and warning flags and
                // the menu that shows them.
                view.OnDone = (_obj) =>
                {
                    NotifyPropertyChanged("HasRequirements");
                    NotifyPropertyChanged("HasWarning");
                    NotifyPropertyChanged("HamburgerMenuItems");
                };

                await navigation.PushAsync(view, false);

                return;
            }

            if (action.ToLower() == "search")
            {
                var view = new Shared.Views.Items.SearchItemListView(order);
                // Leaving the search view by back or by done rebuilds the list, so items added
                // there appear here.
                view.OnBack = () => populateItemList();
                view.OnDone = (o) => populateItemList();
                await navigation.PushAsync(view, false);

                return;
            }
            
            if (action.ToLower() == "lists")
            {
                await ShowWaitScreen("retrieving lists...");

                var api = new Shared.WebApi.WebApiCategory(settings);

                // An empty category list is passed, unlike the lists shortcut, which passes the
                // categories named in its parameters.
                var response = await api.Get(settings.User, order, new List<Category>());

                var view = new Shared.Views.Categories.OrderCategoryView(order, response.CategorySet, response.Categories);
                view.OnDone = (o) => populateItemList();
                view.OnBack = () => populateItemList();

                await navigation.PushAsync(view, false);
                await HideWaitScreen();

                return;
            }

            if (action.ToLower() == "favorites")
            {
                await ShowWaitScreen("retrieving favorites...");

                // The favorites are looked up for the first customer on the order.
                var customerNumber = order.Customers[0].Number;

                var filter = new Filter();

                // The filter combines a fixed category ID with the item numbers of the customer's
                // locally stored favorites.
                filter.Categories.Add(new Category { ID = "M4.FAVORITES" });

                var repo = new Repository<Favorite>();

                var favorites = repo.Get(x => x.Customer == customerNumber);

                foreach (var favorite in favorites)
                {
                    filter.Items.Add(favorite.Item);
                }

                var api = new WebApiItem(settings);

                var searchResult = await api.Search(settings.User, order, filter, "");

                // The loop runs backwards so RemoveAt does not shift results that are still
                // unchecked. A result is dropped only when a stored favorite matches it with
                // IsFavorite false; results with no stored record are kept.
                for (var i = searchResult.ItemDetails.Count - 1; i >= 0; i--)
                {
                    var itemDetail = searchResult.ItemDetails[i];

                    var favorite = favorites.FirstOrDefault(x => x.Item == itemDetail.Number);

                    if (favorite != null)
                    {
                        if (!favorite.IsFavorite)
                        {
                            searchResult.ItemDetails.RemoveAt(i);
                        }
                    }
                }

                var view = new Views.Items.FavoriteItemListView(order, searchResult.ItemSetDisplay, searchResult.ItemDetails);
                view.OnDone = (o) => populateItemList();
                await navigation.PushAsync(view, false);

                await HideWaitScreen();
                return;
            }

            if (action.ToLower() == "sort by")
            {
                // The sort popup is pushed without awaiting. The user's choice arrives through
                // onSortSelected.
                PopupNavigation.PushAsync(new OrderSortPopup(currentSortField, currentSortDirection, onSortSelected));
                return;
            }

            if (action.ToLower() == "done")
            {
                // The done action runs DoneCommand directly. The send action above checks
                // doneCanExecute first and then calls doneMethod.
                DoneCommand.Execute(null);

                return;
            }

            await base.SlideoutAction(obj);
        }

        /// <summary>
        /// A common sorting method used by all subclasses
        /// </summary>
        /// <param name="sortField"></param>
        /// <param name="sortDirection"></param>
        /// 
        private void onSortSelected(Enums.SortField sortField, Enums.SortDirection sortDirection)
        {
            // Stores the chosen sort and rebuilds Items right away, so the visible order changes
            // at once and previousItem is cleared.
            currentSortField = sortField;
            currentSortDirection = sortDirection;

            populateItemList();
        }

        /// <summary>
        /// For implementing subclasses to override, performs any parsing or manipulation of the scanned/typed input prior to item instantiation
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        /// 
        protected virtual string performTypeSpecificParsing(string input)
        {
            // The base version returns the input unchanged. findItem runs every value through this
            // before matching.
            return input;
        }

        /// <summary>
        /// Determines whether the numer scanned or typed belongs to an existing item
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        /// 
        protected virtual ItemViewCellModel findItem(string value)
        {
            // Cells are checked in display order, and the first match wins. For each cell the
            // checks are: exact item number, then a stored search key, then UPC1 to UPC3 exactly,
            // then UPC4 with Contains. Cells without an item, deleted items, and UPC checks on
            // items without Details are skipped. With no match, null is returned.
            value = performTypeSpecificParsing(value);

            ItemViewCellModel foundModel = null;

            foreach (var viewCell in Items)
            {
                if (viewCell.Item == null)
                {
                    continue;
                }

                if (viewCell.Item.Deleted)
                {
                    continue;
                }

                if (viewCell.Item.Number == value)
                {
                    return viewCell;
                }

                if (viewCell.Item.ContainsSearchKey(value))
                {
                    return viewCell;
                }

                if (viewCell.Item.Details != null)
                {
                    if (viewCell.Item.Details.UPC1 == value)
                    {
                        return viewCell;
                    }

                    if (viewCell.Item.Details.UPC2 == value)
                    {
                        return viewCell;
                    }

                    if (viewCell.Item.Details.UPC3 == value)
                    {
                        return viewCell;
                    }

                    if (viewCell.Item.Details.UPC4.Contains(value))
                    {
                        return viewCell;
                    }
                }
            }

            return foundModel;
        }

        /// <summary>
        /// For implementing subclasses to override, to perform any additional operation to the instantiated item
        /// </summary>
        /// <param name="item"></param>
        /// 
        protected virtual void performAdditionalInitialization(Item item)
        {

        }

        /// <summary>
        /// Creates a new item for the value, adds it to the order and places its view cell at the top
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        /// 
        protected virtual ItemViewCellModel instantiateItem(string value)
        {
            // Subclass initialization runs before the item is added to the order. The new cell
            // goes to index 0, so it shows at the top whatever sort is active.
            Item item = new Item(order, value);
            performAdditionalInitialization(item);
            order.Add(item);

            var model = createItemViewCellModel(item);
            model.ItemTappedCommand = ItemTappedCommand;
            model.OnItemDeleted = (_item) => OnItemDeleted(_item);
            Items.Insert(0, model);

            return model;
        }

        /// <summary>
        /// Determines whether the found item should be incremented or an error should be reported to the user
        /// Implmentation can override this method to implement type-specific logic
        /// </summary>
        /// <param name="found"></param>
        /// <returns></returns>
        /// 
        protected virtual bool proceedWithFoundItem(string value, Item item)
        {
            // Receives a null item when findItem found nothing. Returning false makes
            // performSearch stop after completeSearch without adding or counting.
            return true;
        }

        /// <summary>
        /// How the quantity should be incremented for an already found item
        /// </summary>
        /// <param name="item"></param>
        /// 
        protected virtual void incrementItemQuantity(Item item, string scannedvalue)
        {
            // The base version adds one for each rescan; subclasses may use the scanned value to
            // count differently.
            item.Qty++;
        }

        /// <summary>
        /// Performs a shortcut
        /// </summary>
        /// <param name="obj"></param>
        /// 
        protected virtual async void shortcutMethod(object obj)
        {
            // A null argument is ignored. Any other argument is cast to Shortcut and its Action is
            // compared in lower case.
            if (obj == null)
            {
                return;
            }

            Shortcut shortcut = obj as Shortcut;

            string action = shortcut.Action.ToLower();

            if (action == "lists")
            {
                await ShowWaitScreen("retrieving lists...");

                var list = new List<Category>();

                Shortcut.ShortcutParameter parameters = shortcut.ShortcutParameters;

                // Null shortcut parameters are allowed here and give an empty category list.
                if (parameters != null)
                {
                    foreach (var categoryID in parameters.Category)
                    {
                        list.Add(new Category { ID = categoryID });
                    }
                }

                var api = new Shared.WebApi.WebApiCategory(settings);

                var response = await api.Get(settings.User, order, list);

                var view = new Shared.Views.Categories.OrderCategoryView(order, response.CategorySet, response.Categories, list);
                view.OnDone = (o) => populateItemList();
                view.OnBack = () => populateItemList();

                await navigation.PushAsync(view, false);
                await HideWaitScreen();

                return;
            }

            if (action == "items")
            {
                await ShowWaitScreen("retrieving " + shortcut.Label.ToLower() + "...");

                var list = new List<Category>();

                foreach (var categoryID in shortcut.ShortcutParameters.Category)
                {
                    list.Add(new Category { ID = categoryID });
                }

                var api = new Shared.WebApi.WebApiItem(settings);

                // The item search filters on the shortcut's categories. The view opened afterwards
                // receives the last category in the list.
                var response = await api.Search(settings.User, order, new Filter(list), "");

                var view = new Shared.Views.Items.CategoryItemListView(order, list.Last(), response.ItemSetDisplay, response.ItemDetails, true, true);
                view.OnDone = (o) => populateItemList();
                await navigation.PushAsync(view, false);

                await HideWaitScreen();

                return;
            }

            if (action == "search")
            {
                // These calls to SlideoutAction are not awaited, so this method returns before the
                // action finishes.
                SlideoutAction("search");

                return;
            }

            if (action == "favorites")
            {
                SlideoutAction("favorites");

                return;
            }

            if (action == "home")
            {
                SlideoutAction("home");

                return;
            }
        }

        /// <summary>
        /// Determines whether the done button can perform a Done operation
        /// </summary>
        /// <returns></returns>
        /// 
        protected virtual bool doneCanExecute()
        {
            // Done is blocked while the view reports its keypad as visible and when the list has
            // no cells.
            if (QueryView != null)
            {
                if (QueryView.Invoke("keypad visible"))
                {
                    return false;
                }
            }

            if (this.Items.Count == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sends the order to the server
        /// </summary>
        /// 
        protected virtual async void doneMethod()
        {
            // The send screen gets every unsent header from HeaderContainer.All, not just this
            // order, plus the page currently on top of the navigation stack.
            var view = new Shared.Views.Sending.SelectView(HeaderContainer.All.FindAll(x => !x.Sent), order, navigation.NavigationStack.Last());
            await navigation.PushAsync(view, false);
        }

        /// <summary>
        /// Invokes the camera for scanning
        /// </summary>
        /// 
        protected virtual void cameraMethod()
        {
            // The flag is set before the popup opens and cleared by onCameraClosing. Each scan in
            // the popup goes through the same search path as typed input.
            isInCameraScanning = true;

            var itemTileFactory = new ItemTileFactory(order);
            PopupNavigation.PushAsync(new CameraScanner(itemTileFactory.Create(), settings, order) { OnItemScanned = onCameraItemScanned, OnClosing = onCameraClosing }, false);
        }

        private async Task<ItemViewCellModel> onCameraItemScanned(string value)
        {
            // Setting SearchText goes through the setter, so leading line breaks are dropped and
            // the input timer restarts if the field was empty.
            SearchText = value;

            return await performSearch();
        }

        private void onCameraClosing(object sender, EventArgs e)
        {
            isInCameraScanning = false;
        }


        /// <summary>
        /// Gets the scanned or typed value and returns it, also resetting the Entry
        /// </summary>
        /// <param name="millis"></param>
        /// <returns></returns>
        /// 
        private string getSearchValue(out double millis)
        {
            // Elapsed time since input began. For example, text first arriving at 10:00:00.000 and
            // read at 10:00:00.120 gives 120.
            millis = DateTime.Now.Subtract(InputStartTime).TotalMilliseconds;

            string value = SearchText;
            // The backing field is cleared directly, so InputStartTime is not touched here. The
            // next non-empty text then restarts the timer, because the field is now empty.
            searchText = "";
            NotifyPropertyChanged("SearchText");

            // Carriage returns, line feeds and tabs are removed everywhere. For example, "12\t3\r"
            // becomes "123".
            return value.Replace("\r", "").Replace("\n", "").Replace("\t", "");
        }

        /// <summary>
        /// Determines whether the search button can be activated
        /// </summary>
        /// <returns></returns>
        /// 
        private bool searchCanExecute()
        {
            // Searching needs an unsent order and some text in the field.
            if (order.Sent)
            {
                return false;
            }

            if (string.IsNullOrEmpty(SearchText))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Placing this as a separate method allows the Search method to be subject to a test harness
        /// </summary>
        /// 
        private void searchMethod()
        {
            // performSearch is started without awaiting, so its result and any exception are not
            // observed here.
            performSearch();
        }

        /// <summary>
        /// Performs a search of the scanned/typed value
        /// </summary>
        /// <returns></returns>
        /// 
        private async Task<ItemViewCellModel> performSearch()
        {
            // The hardware reader stays off for the whole search. Every return path goes through
            // enableReader, either directly or via completeSearch.
            scanner.DisableReader();

            double milliseconds = 0;
            string value = getSearchValue(out milliseconds);

            // An entry made only of carriage returns, line feeds or tabs ends up empty here; it
            // turns the reader back on and searches nothing.
            if (string.IsNullOrEmpty(value))
            {
                enableReader();
                return null;
            }

            // A short numeric entry right after a search sets that cell's quantity instead of
            // adding an item. For example, with EntryAsQtyLength 3, entering "12" sets the
            // previous item's Qty to 12, while "1234" is treated as an item number.
            if (previousItem != null && value.Length <= parameterReader.EntryAsQtyLength && Check.IsInt32(value))
            {
                previousItem.Item.Qty = Change.ToInt32(value);
                (previousItem.Item as Item)?.Save();

                previousItem.NotifyInputPropertiesChanged();

                completeSearch(previousItem.Item);

                return null;
            }

            // Dictates the logic whether we allow multiple instances of the same scanned item
            var viewCell = parameterReader.AllowMultipleItemInstances ? null : findItem(value);
            var item = viewCell?.Item;

            // By default always return true.  Implmenting subclasses can override this to
            // modify the counting logic
            if (!proceedWithFoundItem(value, item))
            {
                completeSearch(item);
                return viewCell;
            }

            bool rescanned = false;

            // Item didn't exist here, so add it
            if (item == null)
            {
                viewCell = instantiateItem(value);

                item = viewCell.Item;
            }
            // Item exists, so increment its quantity based on its type
            else
            {
                // A match counts as a rescan. It plays the rescan sound, skips the server lookup
                // below, and may print a tag.
                AudioPlayer.RescanSound();
                rescanned = true;

                // For regular orders, increment the quantity
                if (item.Details == null)
                {
                    incrementItemQuantity(item, value);
                    viewCell.NotifyInputPropertiesChanged();
                    moveItemCellToTop(viewCell);
                }
                // For multiple item containers, check for a setting to prompt even if one item matches
                else
                {
                    // An item whose only option is a popup "listqty" option opens the quantity
                    // list view instead of being incremented. The view's edits go back through
                    // order.NotifyItemModified.
                    var option = item.Details.OptionList.FirstOrDefault(x => x.Popup && x.Type.ToLower() == "listqty");

                    if (option != null && item.Details.OptionList.Count == 1)
                    {
                        moveItemCellToTop(viewCell);

                        var view = new Views.Options.OptionListQtyView(item, option);
                        view.OnModified = (_item) => order.NotifyItemModified(_item);

                        await navigation.PushAsync(view, false);
                    }
                    else
                    {
                        incrementItemQuantity(item, value);
                        viewCell.NotifyInputPropertiesChanged();
                        moveItemCellToTop(viewCell);
                    }
                }
            }

            // Storing the entered value as a search key lets findItem match the same value again
            // through ContainsSearchKey.
            item.AddSearchKey(value);

            (item as Item)?.Save();

            // Remembered for the short-numeric quantity entry at the top of this method.
            previousItem = viewCell;

            // Only newly added items are looked up, and only if they still lack Details. The
            // elapsed input time is passed along with the item.
            if (!rescanned && item.Details == null)
            {
                await LookupHandler.Lookup(item, milliseconds);

                // When the lookup returns more than one detail and MultipleItemPopup is set, a
                // chooser is shown. Cancelling deletes the item's cell; completing rebuilds the
                // list.
                if (item.Details != null && item.ItemDetails.Count > 1 && parameterReader.MultipleItemPopup)
                {
                    await ShowWaitScreen("loading item prompt...");

                    bool multiplePromptComplete = false;

                    var view = new Views.Items.MultipleItemListView(order, item, item.ItemDetails);
                    view.OnCancelled = (_obj) =>
                    {
                        multiplePromptComplete = true;
                        OnItemDeleted(_obj as Item);
                    };
                    view.OnCompleted = (_obj) =>
                    {
                        multiplePromptComplete = true;

                        populateItemList();
                    };

                    await navigation.PushAsync(view, false);
                    await HideWaitScreen();

                    // The search stays here, polling every 100 ms, until one of the chooser's
                    // callbacks sets the flag. Only then do completeSearch and the reader restart
                    // run.
                    while (!multiplePromptComplete)
                    {
                        await Task.Delay(100);
                    }
                }
            }

            // A tag is printed on a rescan only when print-on-demand is on, a label format is set,
            // and the print helper allows the item.
            if (rescanned && settings.Bluetooth.PrintOnDemand && settings.Bluetooth.LabelFormat != null && new PrintHelper(item).CanPrintTag())
            {
                await ShowWaitScreen("printing tag...");

                var data = settings.Bluetooth.LabelFormat.Construct(item);

                await DependencyService.Get<IBluetooth>().SendData(settings.Bluetooth.PrinterName, data, parameterReader.PrintingDelayMillis);

                // Printed is saved only on the first print of the item.
                if (!item.Printed)
                {
                    item.Printed = true;
                    item.Save();
                }

                await HideWaitScreen();
            }

            completeSearch(item);

            return viewCell;
        }

        protected virtual void completeSearch(Item item)
        {
            // Notifying the order runs OnItemModified, which refreshes the cell and moves it to
            // the top.
            order.NotifyItemModified(item);

            if (!isInCameraScanning && parameterReader.EntryKeypadAfterEntry)
            {
                FocusRequest?.Invoke();
            }

            // Called without awaiting, so the reader comes back on about 250 ms after the search
            // ends.
            enableReader();
        }

        private async void enableReader()
        {
            await Task.Delay(250);

            scanner.EnableReader();
        }

        /// <summary>
        /// Invokes the back navigation from this screen
        /// </summary>
        /// 
        public override void BackMethod()
        {
            // Leaving an order with no undeleted items marks the whole order deleted before the
            // screen exits.
            if (!order.All().Any(x => !x.Deleted))
            {
                order.Deleted = true;
                order.Save();
            }

            ExitScreen();
        }

        public virtual void ExitScreen()
        {
            // A dashboard home screen pops only this page. Any other home screen pops back to the
            // root page.
            if (settingsReader.HomeScreen == "dashboard")
            {
                navigation.PopAsync(false);
            }
            else
            {
                navigation.PopToRootAsync(false);
            }
        }

        private async void itemTappedMethod(object obj)
        {
            if (obj == null)
            {
                return;
            }

            var itemTappedModel = obj as ItemViewCellModel;
            // A tap right after a swipe on the same cell is ignored. Items without Details,
            // meaning not yet looked up, open nothing.
            if (itemTappedModel.SwipeRightCommand.HappenedRecently)
            {
                return;
            }

            var item = itemTappedModel.Item;

            if (item.Details == null)
            {
                return;
            }

            if (!item.Orderable)
            {
                // If the user agrees, an unorderable item is marked deleted, saved and removed
                // from the list. If not, nothing changes.
                if (await DisplayAlert("Unorderable", "This item is unorderable.  Would you like to remove it from this order", "Yes", "No"))
                {
                    item.Deleted = true;
                    item.Save();

                    OnItemDeleted(item);
                }

                return;
            }

            // The view opened depends on the item. More than one detail opens the chooser; a lone
            // popup "listqty" option opens the quantity list; anything else opens the detail view
            // with delete and modify callbacks.
            if (item.ItemDetails.Count > 1)
            {
                var view = new Views.Items.MultipleItemListView(order, item, item.ItemDetails);
                view.OnCancelled = (_obj) => OnItemDeleted(_obj as Item);
                view.OnCompleted = (_obj) => populateItemList();
                await navigation.PushAsync(view, false);
            }
            else
            {
                var option = item.Details.OptionList.FirstOrDefault(x => x.Popup && x.Type.ToLower() == "listqty");

                if (option != null && item.Details.OptionList.Count == 1)
                {
                    var view = new Shared.Views.Options.OptionListQtyView(item, option);
                    view.OnModified = (_item) => order.NotifyItemModified(_item);

                    await navigation.PushAsync(view, false);
                }
                else
                {
                    var view = new DetailView(order, item, false);
                    view.OnItemDeleted = OnItemDeleted;
                    view.OnItemModified = order.NotifyItemModified;

                    await navigation.PushAsync(view, false);
                }
            }
        }

        private void OnItemDeleted(Item item)
        {
            BatchBegin?.Invoke();

            // Items is rebuilt without the item's cells. BatchBegin and BatchEnd wrap this so
            // listeners can treat the clear-and-refill as one change.
            var list = Items.FindAll(x => x.Item != item).ToList();

            Items.Clear();
            Items.AddRange(list);

            // previousItem is cleared if it pointed at the removed item, so a later quantity entry
            // cannot reach it.
            if (previousItem != null && previousItem.Item == item)
            {
                previousItem = null;
            }

            BatchEnd?.Invoke();

            // The order is notified last, after the list no longer shows the item.
            order.NotifyItemModified(item);
        }

        private void OnItemModified(Item item)
        {
            // Items not shown in the list, such as deleted ones, are ignored. A shown item has its
            // cell refreshed and moved to the top.
            var modified = Items.FirstOrDefault(x => x.Item == item);

            if (modified != null)
            {
                modified.NotifyInputPropertiesChanged();

                moveItemCellToTop(modified);
            }
        }

        /// <summary>
        /// Moves the item view cell to the top of the order
        /// </summary>
        /// <param name="viewCell"></param>
        /// 
        private void moveItemCellToTop(ItemViewCellModel viewCell)
        {
            var index = Items.IndexOf(viewCell);

            // Moves the cell to index 0 only when it is not already there.
            if (index != 0)
            {
                Items.Move(index, 0);
            }
        }
    }
}
