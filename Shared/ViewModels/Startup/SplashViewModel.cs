/*
 * Runs the startup sequence behind the splash screen and exposes the version, logo, client name
 * and splash text it shows. The constructor stores the running app version and starts init without
 * awaiting it. init applies pending settings and database updates, stops and clears the background
 * task handler, and loads theme resources. It then requeues or purges records waiting to sync,
 * restarts the handler, and finally replaces the main page according to activation. Any exception
 * in that sequence ends on the safe-mode page. InitResources is static and takes the settings as
 * an argument, so it needs no instance.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Shared.ViewModels.Base;
using Shared.Background.Tasks;
using Shared.Background.Factories;
using Rg.Plugins.Popup.Services;
using Shared.Mapping;
using Shared.Setup;
using Microsoft.AppCenter;
using Shared.Views.Activation;
using Shared.Resources;
using Xamarin.Forms.Xaml;
using Shared.ServiceInterfaces;
using Shared.Ordering.Favorites;
using Shared.Views.Dashboards;
using Shared.Views.Headers;
using Shared.Views.Help;
using Shared.Ordering.Headers;
using Shared.Ordering.Elements;
using Shared.Data.Repositories;
using Shared.Permissions;

namespace Shared.ViewModels.Startup
{
    public class SplashViewModel : BaseViewModel
    {
        public string Version
        {
            get
            {
                return settings.User.Version;
            }
        }

        /// <summary>
        /// Picks the first available logo. First comes the client logo file named in settings, used
        /// only when the brand enables it and the file exists. Next is the brand's own logo when it
        /// is not null, and last the embedded logo.png resource.
        /// </summary>
        public ImageSource Logo
        {
            get
            {
                var reader = new SettingsReader(Settings.Instance);

                if (App.Brand.UseProcedureLogo)
                {
                    var clientLogo = reader.ClientLogo;

                    var directory = DependencyService.Get<IFileSystem>();

                    if (directory.FileExists(clientLogo))
                    {
                        return new FileImageSource { File = clientLogo };
                    }
                }

                var _logo = App.Brand.GetLogo();

                if (_logo != null) { return _logo; }

                return ImageSource.FromResource("Shared.Resources.Images.logo.png", typeof(App).Assembly);
            }
        }

        /// <summary>
        /// Falls back in this order: the brand client name, then the settings value when
        /// Settings.Instance exists, then the "clientName" resource. At each step, null and empty
        /// strings both count as missing.
        /// </summary>
        public string ClientName
        {
            get
            {
                var _clientName = App.Brand.ClientName;

                if (!string.IsNullOrEmpty(_clientName)) { return _clientName; }

                if (Settings.Instance != null)
                {
                    var reader = new SettingsReader(Settings.Instance);

                    _clientName = reader.ClientName;
                }

                if (!string.IsNullOrEmpty(_clientName)) { return _clientName; }

                return ResourceContainer.Get<string>("clientName");
            }
        }

        public string CustomSplashText
        {
            get
            {
                return App.Brand.CustomSplashText;
            }
        }

        public SplashViewModel(INavigation navigation) : base(navigation)
        {
            this.navigation = navigation;

            // The running build's version, shown here and compared by the update check.
            settings.User.Version = Xamarin.Essentials.AppInfo.VersionString;

            init();
        }

        /// <summary>
        /// Being async void, it runs synchronously only up to this first await, so the rest happens
        /// after the constructor has returned. Errors cannot reach the caller and are handled by
        /// the catch below.
        /// </summary>
        private async void init()
        {
            await Task.Delay(10);

            try
            {
                var settingsUpdateMapper = new SettingsUpdateMapper();

                // Settings and database updates run only when NewSettingsExist is false. The
                // settings update finishes before the database check is made.
                if (!settingsUpdateMapper.NewSettingsExist)
                {
                    if (settingsUpdateMapper.Required)
                    {
                        settingsUpdateMapper.Update();
                    }

                    var dbUpdateMapper = new DatabaseUpdateMapper();

                    if (dbUpdateMapper.Required)
                    {
                        await dbUpdateMapper.Update();
                    }
                }

                // A running handler is stopped and any leftover queue is cleared, so
                // initBackgroundTasks rebuilds the queue only from the stored records before Start
                // is called.
                if (BackgroundTaskHandler.IsRunning)
                {
                    await BackgroundTaskHandler.Stop(10000);
                }

                if (BackgroundTaskHandler.TasksInQueue)
                {
                    BackgroundTaskHandler.Clear();
                }

                // Resources are loaded here so the values are in place before any page below is
                // created.
                ResourceContainer.Init(Xamarin.Forms.Application.Current.Resources);
                InitResources(settings);

                await Task.Delay(1000);

                // The factory is initialized with the settings before anything is enqueued, and
                // the handler starts only after the queue has been rebuilt.
                BackgroundTaskFactory.Initialize(settings);
                initBackgroundTasks();

                BackgroundTaskHandler.Start();

                await Task.Delay(2000);

                if (settings.Activated)
                {
                    var reader = new SettingsReader(settings);

                    var customData = new CustomProperties();

                    customData.Set("Client", reader.ClientName);
                    customData.Set("Supplier Code", settings.User.SupplierCode);

                    // Property keys are matched case-insensitively through ToLower. The first
                    // match wins, and a missing key gives null for that custom property.
                    var userId = settings.User.Properties.FirstOrDefault(x => x.Key.ToLower() == "userid")?.Value;
                    var userType = settings.User.Properties.FirstOrDefault(x => x.Key.ToLower() == "usertype")?.Value;

                    customData.Set("User Id", userId);
                    customData.Set("User Type", userType);
                    customData.Set("Device Id", settings.User.DeviceId);
                    customData.Set("Install Id", settings.User.InstallId);

                    AppCenter.SetCustomProperties(customData);

                    // Only OfflineMode.True switches the app offline; other values leave IsOffline
                    // as it was.
                    if (reader.OfflineMode == AirServices.DTO.Enums.OfflineMode.True)
                    {
                        settings.IsOffline = true;
                    }

                    // The "dashboard" value is compared exactly; any other value, including null,
                    // opens HeaderView.
                    if (reader.HomeScreen == "dashboard")
                    {
                        Application.Current.MainPage = new NavigationPage(new DashboardView());
                    }
                    else
                    {
                        Application.Current.MainPage = new NavigationPage(new HeaderView());
                    }
                }
                else
                {
                    // When not activated, the permission check and prompt complete before the
                    // activation page replaces the splash.
                    var permissionHandler = new PermissionHandler();

                    await permissionHandler.CheckAndPrompt();

                    Application.Current.MainPage = new NavigationPage(new ActivateSupplierView());
                }
            }
            catch(Exception ex)
            {
                // Only the exception message is passed on, and the safe-mode page appears after a
                // further two-second delay.
                showSafeModeScreen(ex.Message);
            }
        }

        private async void showSafeModeScreen(string message)
        {
            await Task.Delay(2000);

            Application.Current.MainPage = new NavigationPage(new PageSafeView(true, message));
        }

        /// <summary>
        /// Brand flags are read before ApplyResources so the settings values below can override the
        /// brand defaults. The disabled screen of a cold start is set up the same way.
        /// </summary>
        internal static void InitResources(Settings settings)
        {
            bool useLogo = App.Brand.UseProcedureLogo;
            bool useBGColors = App.Brand.UseProcedureBackgroundColors;

            App.Brand.ApplyResources();

            // With no settings, only the brand defaults applied above remain.
            if (settings == null) { return; }

            var reader = new SettingsReader(settings);

            ResourceContainer.Init(Xamarin.Forms.Application.Current.Resources);

            ResourceContainer.Set("clientName", reader.ClientName);

            // The client logo is set only when the brand allows it and the file exists, so this
            // step never points the resource at a missing file.
            if (useLogo)
            {
                if (DependencyService.Get<IFileSystem>(DependencyFetchTarget.GlobalInstance).FileExists(reader.ClientLogo))
                {
                    ResourceContainer.Set("clientLogo", reader.ClientLogo);
                }
            }

            // Background colours also need the brand flag. The colours after this block are
            // applied whenever settings provide them.
            if (useBGColors)
            {
                if (reader.BackcolorDark != null)
                {
                    ResourceContainer.Set("colorBackgroundDark", reader.BackcolorDark);
                }

                if (reader.BackcolorLight != null)
                {
                    ResourceContainer.Set("colorBackgroundLight", reader.BackcolorLight);
                }
            }

            // Each value overrides its resource only when it is not null; a null leaves the brand
            // or earlier value in place.
            if (reader.InputSelectedBackground != null)
            {
                ResourceContainer.Set("colorInputSelectedBackground", reader.InputSelectedBackground);
            }

            if (reader.FontcolorDark != null)
            {
                ResourceContainer.Set("fontDark", reader.FontcolorDark);
            }

            if (reader.FontcolorLight != null)
            {
                ResourceContainer.Set("fontLight", reader.FontcolorLight);
            }

            if (reader.UOM1Color != null)
            {
                ResourceContainer.Set("colorUom1", reader.UOM1Color);
            }

            if (reader.UOM2Color != null)
            {
                ResourceContainer.Set("colorUom2", reader.UOM2Color);
            }

            if (reader.UOM3Color != null)
            {
                ResourceContainer.Set("colorUom3", reader.UOM3Color);
            }

            if (reader.ComponentBackcolor != null)
            {
                ResourceContainer.Set("componentBackcolor", reader.ComponentBackcolor);
            }

            if (reader.ComponentForecolor != null)
            {
                ResourceContainer.Set("componentForecolor", reader.ComponentForecolor);
            }

            if (reader.ComponentText != null)
            {
                ResourceContainer.Set("componentText", reader.ComponentText);
            }

            if (reader.PrebookBackcolor != null)
            {
                ResourceContainer.Set("prebookBackcolor", reader.PrebookBackcolor);
            }

            if (reader.PrebookForecolor != null)
            {
                ResourceContainer.Set("prebookForecolor", reader.PrebookForecolor);
            }

            if (reader.PrebookText != null)
            {
                ResourceContainer.Set("prebookText", reader.PrebookText);
            }

            if (reader.HistoryBackcolor != null)
            {
                ResourceContainer.Set("historyBackcolor", reader.HistoryBackcolor);
            }

            if (reader.HistoryForecolor != null)
            {
                ResourceContainer.Set("historyForecolor", reader.HistoryForecolor);
            }

            if (reader.HistoryText != null)
            {
                ResourceContainer.Set("historyText", reader.HistoryText);
            }
        }

        /// <summary>
        /// Reconciles stored records with the background queue in three passes: orders with their
        /// items, AR records with their payments, then favorites. A parent marked deleted and not
        /// needing sync is removed, together with every child whose ParentID matches it. Otherwise
        /// the parent is enqueued if it needs sync. Each of its children is then linked back to it
        /// and either removed, when deleted with no sync needed, or enqueued, when it needs sync.
        /// As a result, a parent is always queued ahead of its own children.
        /// </summary>
        private void initBackgroundTasks()
        {
            var orderRepo = new Repository<Order>();
            var orderItemRepo = new Repository<Item>();

            var orders = orderRepo.Get();

            foreach (var order in orders)
            {
                // A deleted parent that still needs sync falls to the else branch, so it and its
                // children are still queued.
                if (order.Deleted && !order.RequiresSync)
                {
                    orderRepo.Delete(order);

                    orderItemRepo.Delete(x => x.ParentID == order.ID);
                }
                else
                {
                    if (order.RequiresSync)
                    {
                        BackgroundTaskHandler.Enqueue(order);
                    }

                    var items = orderItemRepo.Get(x => x.ParentID == order.ID);

                    // Children are visited from last to first, so whatever is enqueued goes in
                    // that reverse order.
                    for (int i = items.Count - 1; i >= 0; i--)
                    {
                        var item = items[i];

                        // The parent reference is set on each child before the child is deleted or
                        // enqueued.
                        item.Order = order;

                        if (item.Deleted && !item.RequiresSync)
                        {
                            orderItemRepo.Delete(item);
                        }
                        else
                        {
                            if (item.RequiresSync)
                            {
                                BackgroundTaskHandler.Enqueue(item);
                            }
                        }
                    }
                }
            }

            var arRepo = new Repository<AR>();
            var paymentRepo = new Repository<Payment>();

            var ars = arRepo.Get();

            foreach (var ar in ars)
            {
                if (ar.Deleted && !ar.RequiresSync)
                {
                    arRepo.Delete(ar);

                    paymentRepo.Delete(x => x.ParentID == ar.ID);
                }
                else
                {
                    if (ar.RequiresSync)
                    {
                        BackgroundTaskHandler.Enqueue(ar);
                    }

                    var payments = paymentRepo.Get(x => x.ParentID == ar.ID);

                    for (int i = payments.Count - 1; i >= 0; i--)
                    {
                        var payment = payments[i];

                        payment.AR = ar;

                        if (payment.Deleted && !payment.RequiresSync)
                        {
                            paymentRepo.Delete(payment);
                        }
                        else
                        {
                            if (payment.RequiresSync)
                            {
                                BackgroundTaskHandler.Enqueue(payment);
                            }
                        }
                    }
                }
            }

            var favRepo = new Repository<Favorite>();
            var favs = favRepo.Get();

            // Favorites have no children and are never purged here; only those needing sync are
            // enqueued.
            foreach (var fav in favs)
            {
                if (fav.RequiresSync)
                {
                    BackgroundTaskHandler.Enqueue(fav);
                }
            }
        }
    }
}
