/*
 * Base class for page view models. It keeps the page's INavigation, raises property-change
 * notifications, and computes header text and colours from App.Customizer and the offline state.
 * It also maps slideout menu choices to navigation, offline data handling, update checks or
 * Bluetooth printing. Subclasses override the header strings, PrintableObject, back behaviour and
 * the lifecycle hooks. Wait screens go through LoadingPage, and alerts through
 * Application.Current.MainPage.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Shared.Commands;
using Shared.Controls.Panels;
using Shared.Extensions;
using Shared.Setup;
using Shared.Setup.Config;
using Shared.ServiceInterfaces;
using Shared.Helpers.Offline;
using Shared.Helpers.Devices;
using Shared.General;
using Shared.Views.Activation;
using Shared.Views.Categories;
using Shared.Views.Help;
using Shared.Views.Offline;
using Shared.WebApi;
using Shared.Ordering.Headers;
using Shared.Ordering.Elements;
using Shared.Ordering.Auxiliary;
using Shared.Helpers.Printing;
using Shared.Resources;
using Shared.Views.Printing;
using Shared.Views.Startup;
using AirServices.DTO.Responses;

namespace Shared.ViewModels.Base
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public OnKeypadRequestHandler KeypadRequest;
        public OnKeypadDismissHandler KeypadDismiss;

        protected INavigation navigation;
        protected Dictionary<string, object> baseObjectData = new Dictionary<string, object>();

        public BaseViewModel(INavigation navigation)
        {
            this.navigation = navigation;
            // The command parameter goes first to SlideoutActionCanExecute and then to
            // slideoutMethod, which awaits SlideoutAction.
            SlideoutCommand = new TapCommand(slideoutMethod, SlideoutActionCanExecute, 1000);
            BackCommand = new TapCommand(BackMethod, BackCanExecute, 1000);
        }

        protected void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public TapCommand BackCommand { get; set; }
        public TapCommand SlideoutCommand { get; set; }

        /// <summary>
        /// Null by default. The print cases read it with "as", so a subclass must return an Order
        /// for "print setup", "print receipt" and "print tags", and an Item for "print tag".
        /// </summary>
        public virtual object PrintableObject
        {
            get { return null; }
        }

        protected Settings settings
        {
            get { return Settings.Instance; }
            // The setter replaces the global Settings.Instance that every view model reads.
            set { Settings.Instance = value; }
        }

        protected IFileSystem fileSystem
        {
            get { return DependencyService.Get<IFileSystem>(DependencyFetchTarget.GlobalInstance); }
        }

        public virtual ObservableCollection<HamburgerMenuItem> HamburgerMenuItems
        {
            get
            {
                // A new collection is built on every read. Lowercased, these titles are the same
                // strings SlideoutAction switches on.
                return new ObservableCollection<HamburgerMenuItem>
                {
                    new HamburgerMenuItem( "HOME", "" ),
                    new HamburgerMenuItem( "", "" ),
                    new HamburgerMenuItem( "USER SETUP", "" ),
                    new HamburgerMenuItem( "HELP", "" ),
                    new HamburgerMenuItem( "REPORT A PROBLEM", "" )
                };
            }
        }

        public string HeaderOfflineText
        {
            get
            {
                var text = "";
                // Any non-empty customizer text wins, even when online. Otherwise "OFFLINE"
                // appears only while settings.IsOffline is true, and the text is empty when
                // online.
                if (App.Customizer != null && !String.IsNullOrEmpty(App.Customizer.OfflineText))
                {
                    text = App.Customizer.OfflineText;
                }
                else
                {
                    text = "";
                    if (settings.IsOffline)
                    {
                        text = "OFFLINE";
                    }
                }
                return text;
            }
        }

        public Color OfflineHeaderFontColor
        {
            get
            {
                var color =  ResourceContainer.Get<Color>("fontLight");
                // Keeps the light font colour at 35% of its alpha; for example, a fully opaque
                // colour becomes 0.35 opaque.
                color = color.MultiplyAlpha(0.35);
                return color;
            }
        }

        public Color HeaderFontColor
        {
            get
            {
                if (App.Customizer != null)
                {
                    // A customizer colour with alpha 0 counts as unset, so the offline-dependent
                    // resource colour is used instead.
                    if (App.Customizer.HeaderFontColor.A > 0)
                    {
                        return App.Customizer.HeaderFontColor;
                    }
                }
                // When offline, the header switches to dark text on a light background; when
                // online it uses light text on a dark background.
                if (settings.IsOffline)
                {
                    return ResourceContainer.Get<Color>("fontDark");
                }
                return ResourceContainer.Get<Color>("fontLight");
            }
        }

        public Color HeaderBackColor
        {
            get
            {
                if (App.Customizer != null)
                {
                    if (App.Customizer.HeaderBackColor.A > 0)
                    {
                        return App.Customizer.HeaderBackColor;
                    }
                }
                if (settings.IsOffline)
                {
                    return ResourceContainer.Get<Color>("colorBackgroundLight");
                }
                return ResourceContainer.Get<Color>("colorBackgroundDark");
            }
        }

        public Color HeaderForeColor
        {
            get
            {
                if (App.Customizer != null)
                {
                    if (App.Customizer.HeaderForeColor.A > 0)
                    {
                        return App.Customizer.HeaderForeColor;
                    }
                }
                if (settings.IsOffline)
                {
                    return ResourceContainer.Get<Color>("colorBackgroundDark");
                }
                return ResourceContainer.Get<Color>("colorBackgroundLight");
            }
        }

        public void NotifyHeaderChanges()
        {
            NotifyPropertyChanged("HeaderOfflineText");
            NotifyPropertyChanged("HeaderFontColor");
            NotifyPropertyChanged("HeaderBackColor");
            NotifyPropertyChanged("HeaderForeColor");
        }

        public virtual string PrimaryHeaderDisplayString
        {
            get
            {
                return ResourceContainer.Get<string>("clientName");
            }
        }

        public virtual string SecondaryHeaderDisplayString
        {
            get
            {
                return "";
            }
        }

        public virtual string SlideoutHeaderString
        {
            get
            {
                return "OPTIONS";
            }
        }

        public virtual bool SlideoutActionCanExecute(Object obj)
        {
            // A null parameter, or one whose ToString is empty, disables the command.
            if (obj == null)
            {
                return false;
            }
            if (String.IsNullOrEmpty(obj.ToString()))
            {
                return false;
            }
            return true;
        }

        private async void slideoutMethod(Object obj)
        {
            // Awaits the action, so a failure in it is not lost.
            await SlideoutAction(obj);
        }

        public virtual async Task SlideoutAction(Object obj)
        {
            Order printableOrder;
            Item item;
            ActivateSettingsView activationSettingsView;
            CategoryResponseRev catalogResponse;
            ReadOnlyCategoryView readOnlyCategoryView;
            PageSafeView pageSafeView;
            SlideoutHelpView slideoutHelpView;
            OfflineViewV2 offlineView;
            PrintSetupView printSetupView;

            // Matching ignores case. A string that matches no case does nothing.
            var option = obj.ToString().ToLower();
            switch (option)
            {
                case "home":
                    // The navigation calls in these simple cases are not awaited, so the switch
                    // finishes at once.
                    navigation.PopToRootAsync(false);
                    break;
                case "user setup":
                    activationSettingsView = new ActivateSettingsView();
                    navigation.PushAsync(activationSettingsView, false);
                    break;
                case "view history":
                    // The wait screen covers the catalogue request and is hidden once the history
                    // page is pushed, or once that fails.
                    await ShowWaitScreen("retrieving history...");
                    try
                    {
                        var baseHistoryList = new List<Shared.Ordering.Auxiliary.Category>();
                        // History is loaded as a single "VIEW HISTORY" category into a locked
                        // order whose customer number is the "UserId" property. That number is
                        // null when the property is missing.
                        baseHistoryList.Add(new Shared.Ordering.Auxiliary.Category("VIEW HISTORY"));
                        var readOnlyOrder = new Order();
                        readOnlyOrder.Locked = true;
                        var userId = settings.User.Properties.FirstOrDefault(x => x.Key == "UserId")?.Value;
                        readOnlyOrder.Customers.Add(new Shared.Ordering.Auxiliary.Customer { Number = userId });
                        readOnlyOrder.Types.Add(new Shared.Ordering.Auxiliary.Type { Value = "VIEW HISTORY" });
                        var webApiCategory = new WebApiCategory(settings);
                        catalogResponse = await webApiCategory.Get(settings.User, null, baseHistoryList);
                        readOnlyCategoryView = new ReadOnlyCategoryView(readOnlyOrder, catalogResponse.CategorySet, catalogResponse.Categories, baseHistoryList);
                        await navigation.PushAsync(readOnlyCategoryView, false);
                    }
                    finally
                    {
                        await HideWaitScreen();
                    }
                    break;
                case "report a problem":
                    pageSafeView = new PageSafeView(false, "");
                    navigation.PushAsync(pageSafeView, false);
                    break;
                case "help":
                    slideoutHelpView = new SlideoutHelpView();
                    navigation.PushAsync(slideoutHelpView, false);
                    break;
                case "check for update":
                    CheckForApplicationUpdate(false);
                    break;
                case "offline":
                    // The alert screen is the one that offers the offline assets.
                    if (new SettingsReader(settings).OfflineAssets)
                    {
                        navigation.PushAsync(new OfflineAlertView(), false);
                        break;
                    }
                    offlineView = new OfflineViewV2();
                    navigation.PushAsync(offlineView, false);
                    break;
                case "offline refresh":
                    var offline = new OfflineHelper(navigation, settings);
                    // Both checks run before any action is taken.
                    var isNewDataAvailable = await offline.IsDataNew();
                    var isDataAvailable = await offline.IsDataAvailable();
                    // Order of decisions: with no data available, data is requested for the
                    // current user. If newer data exists, it is refreshed. If there is no previous
                    // download date, a "No Offline Data" alert appears. Otherwise the data is
                    // reported as up to date.
                    if (!isDataAvailable)
                    {
                        var requestUserNumber = settings.User.Properties.FirstOrDefault(x => x.Key == "UserId")?.Value;
                        List<string> userNumbers = new List<string> { requestUserNumber };
                        await offline.Request(userNumbers);
                    }
                    else if (isNewDataAvailable)
                    {
                        await offline.Refresh();
                    }
                    else if (settings.Offline.PreviousDataDateTime == null)
                    {
                        await DisplayAlert("No Offline Data", "Sorry, but there is currently no offline data available for your user.", "Okay");
                    }
                    else
                    {
                        await DisplayAlert("Up to Date", "Your offline data is already up to date!", "Okay");
                    }
                    break;
                case "print setup":
                    // Gets null when PrintableObject is not an Order.
                    printSetupView = new PrintSetupView(PrintableObject as Order);
                    navigation.PushAsync(printSetupView, false);
                    break;
                case "print receipt":
                    // Without a receipt format nothing happens and no wait screen is shown.
                    if (settings.Bluetooth.ReceiptFormat == null)
                        break;
                    printableOrder = PrintableObject as Order;
                    await ShowWaitScreen("printing receipt...");
                    try
                    {
                        var receipt = settings.Bluetooth.ReceiptFormat.Construct(printableOrder, null);
                        // receipts should only be single pages, but use user/supplier defined delay anyway
                        int delaym = 800;
                        // The 800 default stays if building the ParameterReader or reading the
                        // delay throws.
                        try { var parameterReader = new ParameterReader(printableOrder.Parameters); delaym = parameterReader.PrintingDelayMillis; } catch { }
                        await DependencyService.Get<IBluetooth>().SendData(settings.Bluetooth.PrinterName, receipt, delaym);
                    }
                    finally
                    {
                        await HideWaitScreen();
                    }
                    break;
                case "print tags":
                    if (settings.Bluetooth.LabelFormat == null)
                        break;
                    printableOrder = PrintableObject as Order;
                    await ShowWaitScreen("printing labels...");
                    try
                    {
                        var printerName = settings.Bluetooth.PrinterName;
                        // On iOS, tags go to PrinterAddress. The receipt and single-tag cases
                        // always use PrinterName.
                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            printerName = settings.Bluetooth.PrinterAddress;
                        }
                        int delay = 800;
                        try { var parameterReader = new ParameterReader(printableOrder.Parameters); delay = parameterReader.PrintingDelayMillis; } catch { }
                        // Every item from All() that PrintHelper allows is printed. Items that
                        // were already printed are sent again but not saved again; for example,
                        // with three printable items where one is already printed, three tags are
                        // sent and two saves occur.
                        foreach (var orderItem in printableOrder.All())
                        {
                            item = orderItem;
                            var printHelper = new PrintHelper(item);
                            if (printHelper.CanPrintTag())
                            {
                                var tag = settings.Bluetooth.LabelFormat.Construct(item);
                                await DependencyService.Get<IBluetooth>().SendData(printerName, tag, delay);
                                if (!item.Printed)
                                {
                                    item.Printed = true;
                                    item.Save(true);
                                }
                            }
                        }
                    }
                    finally
                    {
                        await HideWaitScreen();
                    }
                    break;
                case "print tag":
                    if (settings.Bluetooth.LabelFormat == null)
                        break;
                    item = PrintableObject as Item;
                    var printHelperItem = new PrintHelper(item);
                    // Printability is checked before the wait screen, so nothing is shown for an
                    // item that cannot print.
                    if (!printHelperItem.CanPrintTag())
                        break;
                    await ShowWaitScreen("printing tag...");
                    try
                    {
                        var tagmsg = settings.Bluetooth.LabelFormat.Construct(item);
                        int delayms = 800;
                        // The delay comes from the parameters of the item's order, and stays at
                        // 800 if reading them throws.
                        try { var parameterReader = new ParameterReader(item.Order.Parameters); delayms = parameterReader.PrintingDelayMillis; } catch { }
                        await DependencyService.Get<IBluetooth>().SendData(settings.Bluetooth.PrinterName, tagmsg, delayms);
                        if (!item.Printed)
                        {
                            item.Printed = true;
                            item.Save(true);
                        }
                    }
                    finally
                    {
                        await HideWaitScreen();
                    }
                    break;
            }
        }

        public virtual bool BackCanExecute()
        {
            return true;
        }

        public virtual void BackMethod()
        {
            navigation.PopAsync(false);
        }

        public virtual void ViewAppearing(bool firstApperance)
        {
            // The first appearance skips this refresh. Later appearances refresh the header, since
            // the offline state or customizer may have changed while the page was hidden.
            if (!firstApperance)
                NotifyHeaderChanges();
            
        }

        /// <summary>
        /// These hooks are empty here; subclasses override them.
        /// </summary>
        public virtual void OnActivated()
        {

        }

        public virtual void ViewDisappearing()
        {

        }

        protected async Task ShowWaitScreen(string text)
        {
            await LoadingPage.Show(text);
        }

        protected async Task HideWaitScreen()
        {
            await LoadingPage.Hide();
        }

        public async Task DisplayAlert(string title, string message, string cancel)
        {
            await Application.Current.MainPage.DisplayAlert(title, message, cancel);
        }

        public async Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            // Returns true when the user taps the accept button.
            return await Application.Current.MainPage.DisplayAlert(title, message, accept, cancel);
        }

        protected void RestartApplication()
        {
            // Replaces the entire navigation stack with a new NavigationPage rooted at the splash
            // view.
            Application.Current.MainPage = new NavigationPage(new StartupSplashView());
        }

        protected async void CheckForApplicationUpdate(bool isInBackground = true)
        {
            // In background mode (the default) there is no wait screen and no "Up to Date" alert,
            // so only the new-version prompt can appear. The slideout calls this with false.
            if (!isInBackground)
                await LoadingPage.Show("checking for application updates...");
            try
            {
                var version = new DeviceVersion(settings);
                var publishedVersionInfo = await version.Check();
                if (publishedVersionInfo.IsNewVersionAvailable)
                {
                    await Task.Delay(3000);
                    if (!isInBackground)
                        await LoadingPage.Hide();
                    var displayAlert = await DisplayAlert("New Version Available", "An updated version " + publishedVersionInfo.FullVersion + " is available.\r\n\r\nWould you like to download this version now?", "Yes", "No");
                    if (displayAlert)
                    {
                        // The update page opens only if the user answers "Yes".
                        version.ShowUpdatePage();
                    }
                }
                else if (!isInBackground)
                {
                    await LoadingPage.Hide();
                    await DisplayAlert("Up to Date", "You are currently up to date!", "Okay");
                }
            }
            catch
            {
                // Any failure hides the wait screen; a check the user asked for says it failed.
                await LoadingPage.Hide();
                if (!isInBackground)
                    await DisplayAlert("Update Check Failed", "Sorry, but we were unable to check for application updates.", "Okay");
            }
        }
    }
}
