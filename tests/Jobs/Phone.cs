using System;
using System.IO;
using System.Linq;
using System.Reflection;
using AndroidDevice;
using Tests.WebApi;

namespace Tests.Jobs
{
    /// <summary>
    /// The app as a user runs it: BELLABEX.Droid's MainActivity on the device stand-in, in its own
    /// process, against the server stand-in.
    /// </summary>
    public static class Phone
    {
        static readonly string app = Built("App");
        static readonly string device = Built("Device");
        static readonly object gate = new object();
        static string activated;

        static string Built(string key)
        {
            return typeof(Phone).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == key).Value;
        }

        public static string NewData()
        {
            return Directory.CreateTempSubdirectory("bellabex-").FullName;
        }

        public static Driver Start(ServerFixture server, string data = null, Action<DeviceOptions> setup = null)
        {
            var options = new DeviceOptions() { DataDir = data ?? NewData(), ServerUrl = server.Url };
            setup?.Invoke(options);
            return Driver.StartProcess(app, options, device);
        }

        /// <summary>
        /// Activates through the app's own screens (supplier sco3, user 1001, PIN 1234, route
        /// North, email, phone, helper 1002, receipts left unchecked) and waits for the home screen
        /// (or for what the caller expects to show instead).
        /// </summary>
        public static void Activate(Driver phone, string home = "page: HeaderView")
        {
            phone.WaitFor("User ID");
            // The page may still be settling in as the splash hands over; typed text would be lost.
            phone.Send("wait 1000");
            phone.Send("type \"\" 1001");
            phone.Send("enter");
            phone.WaitFor("PIN");
            phone.Send("type \"\" 1234");
            phone.Send("enter");
            phone.WaitFor("North");
            phone.Send("tap North");
            phone.WaitFor("Email");
            phone.Send("type \"\" ana@example.com");
            phone.Send("enter");
            phone.WaitFor("Phone");
            phone.Send("type \"\" 5551234567");
            phone.Send("enter");
            // A reactivation finds the helper kept from before.
            if (!phone.WaitFor("Helper IDs").Contains("Bruno Lima"))
            {
                phone.Send("type id 1002");
                phone.Send("enter");
                phone.WaitFor("Bruno Lima");
            }
            phone.Send("tap NEXT");
            phone.WaitFor("Print receipts");
            phone.Send("tap NEXT");
            phone.WaitFor(home, 30000);
        }

        /// <summary>
        /// A new data folder holding an activated device: activation runs once a test run, and
        /// each caller gets its own copy of what it left.
        /// </summary>
        public static string ActivatedData(ServerFixture server)
        {
            lock (gate)
            {
                if (activated == null)
                {
                    var data = NewData();
                    using (var phone = Start(server, data))
                        Activate(phone);
                    activated = data;
                }
                var copy = NewData();
                foreach (var file in Directory.GetFiles(activated, "*", SearchOption.AllDirectories))
                {
                    var target = Path.Combine(copy, Path.GetRelativePath(activated, file));
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    File.Copy(file, target);
                }
                return copy;
            }
        }

        /// <summary>
        /// From the home screen to an open order screen: START, group North Route, customer
        /// (Corner Market unless given), then the order type (Order, whose one kind, Standard
        /// Order, is taken by itself, unless given).
        /// </summary>
        public static string StartOrder(Driver phone, string type = null, string customer = "Corner Market")
        {
            phone.Send("tap START");
            phone.WaitFor("North Route");
            phone.Send("tap North Route");
            phone.WaitFor(customer);
            phone.Send("tap " + customer);
            phone.WaitFor("page: TypeSelectView");
            phone.Send("tap " + (type ?? "Order"));
            return phone.WaitFor("page: OrderView", 30000);
        }

        /// <summary>
        /// From the home screen through START, North Route and the customer to the given type,
        /// waiting for the page its creator opens (an AR menu, a survey, ...).
        /// </summary>
        public static string StartHeader(Driver phone, string type, string page, string customer = "Corner Market")
        {
            phone.Send("tap START");
            phone.WaitFor("North Route");
            phone.Send("tap North Route");
            phone.WaitFor(customer);
            phone.Send("tap " + customer);
            phone.WaitFor("page: TypeSelectView");
            phone.Send("tap " + type);
            return phone.WaitFor("page: " + page, 30000);
        }

        /// <summary>Adds a parameter to the configuration an activated device keeps.</summary>
        public static void Configure(string data, string key, string value = "true")
        {
            var file = Path.Combine(data, "settings.xml");
            File.WriteAllText(file, File.ReadAllText(file).Replace("<Parameters>", "<Parameters><Info><Key>" + key + "</Key><Value>" + value + "</Value></Info>"));
        }

        /// <summary>An activated device whose home screen is the dashboard, at North Route's Quick Order dashboard.</summary>
        public static Driver StartDashboard(ServerFixture server)
        {
            var data = ActivatedData(server);
            Configure(data, "home screen", "dashboard");
            var phone = Start(server, data);
            phone.WaitFor("page: GroupSelectView", 30000);
            phone.Send("tap North Route");
            phone.WaitFor("page: TypeDashboardView", 30000);
            phone.Send("tap Quick Order");
            phone.WaitFor("page: OrderDashboardView", 30000);
            return phone;
        }

        /// <summary>An activated device started at its home screen.</summary>
        public static Driver StartActivated(ServerFixture server, Action<DeviceOptions> setup = null)
        {
            var phone = Start(server, ActivatedData(server), setup);
            phone.WaitFor("page: HeaderView", 30000);
            return phone;
        }
    }
}
