/*
 * Checks the app's Android layer: gestures on an order line, the PDF viewer on an older SDK, two
 * scanner inputs on the User ID screen, and tinted images. It also checks, on PlatformPageActivity
 * started from this test assembly, a padded entry, the log and FTP services and the HybridWebView
 * bridge. OrderWithJuice and Page are the two starting points. The services test passes FTP
 * settings through environment variables that the page's UPLOAD button reads.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.OS;
using AndroidDevice;
using Shared.Controls.Inputs;
using Shared.Controls.Views;
using Shared.ServiceInterfaces;
using Tests.WebApi;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Tests.Jobs
{
    /// <summary>
    /// Shares the "server" collection's ServerFixture and runs serially with the other tests that
    /// use it.
    /// </summary>
    [Collection("server")]
    public class PlatformTests
    {
        readonly ServerFixture server;

        public PlatformTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>An order for C100 Corner Market (group North Route, type Order) with item 1001 keyed.</summary>
        static Driver OrderWithJuice(ServerFixture server)
        {
            var phone = Phone.StartActivated(server);
            Phone.StartOrder(phone);
            // Keys item 1001 the way OrderScreenTests.Key does, then waits for its name before
            // handing back the driver.
            phone.Send("type \"tap to key item\" 1001");
            phone.Send("enter");
            phone.WaitFor("Orange Juice");
            return phone;
        }

        [Fact]
        public void Gestures()
        {
            using (var phone = OrderWithJuice(server))
            {
                // A left swipe asks nothing, while a long press or a right swipe each raise the
                // delete prompt.
                phone.Send("swipe left Orange Juice");
                Assert.DoesNotContain("alert:", phone.Show());
                phone.Send("longpress Orange Juice");
                Assert.Contains("alert: Delete Item?", phone.Show());
                phone.Send("tap No");
                phone.Send("wait 1000");
                phone.Send("swipe right Orange Juice");
                Assert.Contains("alert: Delete Item?", phone.Show());
                phone.Send("tap No");
                // Right after dismissing the prompt, a tap leaves the screen on OrderView. After a
                // one-second wait, the same tap opens DetailView.
                phone.Send("tap Orange Juice");
                Assert.Contains("page: OrderView", phone.Show());
                phone.Send("wait 1000");
                phone.Send("tap Orange Juice");
                phone.WaitFor("page: DetailView");
            }
        }

        [Fact]
        public void Pdf()
        {
            var data = Phone.ActivatedData(server);
            // Starts from a copy of the activated data with the device's Sdk set to 19.
            using (var phone = Phone.Start(server, data, o => o.Sdk = 19))
            {
                phone.WaitFor("page: HeaderView", 30000);
                Phone.StartOrder(phone, "Delivery Order");
                phone.Send("tap ☰");
                phone.Send("tap ORDER INSTRUCTIONS");
                phone.WaitFor("Terms of sale");
                phone.Send("tap Terms of sale");
                phone.WaitFor("web: file:///android_asset/pdfjs/web/viewer.html?file=file://" + System.Net.WebUtility.UrlEncode(data + "/local.pdf"));
            }
            // Once the device has stopped, the shown file must match terms.pdf in the same folder
            // byte for byte.
            Assert.Equal(File.ReadAllBytes(Path.Combine(data, "terms.pdf")), File.ReadAllBytes(Path.Combine(data, "local.pdf")));
        }

        [Fact]
        public void Zebra()
        {
            using (var phone = Phone.Start(server))
            {
                phone.WaitFor("User ID");
                phone.Send("scan ");
                // the field stays empty, whether or not it has focus yet
                Assert.Matches("entry: \"\" = ( \\(focused\\))?\n", phone.Show() + "\n");
                // The doubled backslashes send the characters \r\n as text to the driver, not real
                // line breaks. The PIN screen must follow this scan.
                phone.Send("scan 10\\r\\n01\\r\\n");
                phone.WaitFor("PIN");
            }
        }

        [Fact]
        public void Cipherlab()
        {
            using (var phone = Phone.Start(server))
            {
                phone.WaitFor("User ID");
                // The cipherlab command's reply must be "decoded 1001", and the app must then move
                // on to PIN.
                Assert.Equal("decoded 1001", phone.Send("cipherlab 1001"));
                phone.WaitFor("PIN");
            }
        }

        [Fact]
        public void TintedImages()
        {
            using (var phone = Phone.StartActivated(server))
                Assert.Matches("image: .* tint #FF[0-9A-F]{6}", phone.Show());
        }

        /// <summary>Shared.Droid's renderers on a page of their own (no page of the app shows a HybridWebView or a PaddedEffect).</summary>
        static Driver Page()
        {
            // Reads the same Device metadata that Phone uses, because Phone's reader is private.
            var device = typeof(Phone).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "Device").Value;
            // Starts this test assembly in place of the app, so its MainLauncher activity,
            // PlatformPageActivity, is what opens. The DeviceOptions carry no server or data
            // folder.
            return Driver.StartProcess(typeof(PlatformTests).Assembly.Location, new DeviceOptions(), device);
        }

        [Fact]
        public void Entries()
        {
            using (var phone = Page())
            {
                // The padding reads 16,8,16,8, twice each value that the activity's PaddedEffect
                // sets (8,4,8,4).
                Assert.Contains("entry: \"\" = 12 (padding 16,8,16,8)", phone.Show());
                phone.Send("type 12 7");
                // Typing 7 into the field holding 12 replaces the text, and the entry gains focus.
                Assert.Contains("entry: \"\" = 7 (focused) (padding 16,8,16,8)", phone.Show());
            }
        }

        /// <summary>
        /// Nothing in the app logs through ILog or uploads through IFtpWebRequest; the page calls
        /// both services: the log reaches logcat, the file a local vsftpd (Debian's package).
        /// </summary>
        [Fact]
        public void Services()
        {
            // Builds the FTP root: public is the anonymous root, orders the upload target, and the
            // source file sits outside both.
            var root = Directory.CreateTempSubdirectory("ftp-").FullName;
            new DirectoryInfo(root).UnixFileMode = (UnixFileMode)0x1ED;
            Directory.CreateDirectory(Path.Combine(root, "public", "orders"));
            new DirectoryInfo(Path.Combine(root, "public", "orders")).UnixFileMode = (UnixFileMode)0x1FF;
            var file = Path.Combine(root, "order-17.txt");
            File.WriteAllText(file, "order 17");
            // Port 0 lets the system choose a free port. The listener is stopped right away so
            // vsftpd can bind that port.
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var config = Path.Combine(Path.GetTempPath(), "vsftpd-" + port + ".conf");
            // The config allows anonymous uploads and directory creation under root/public in
            // passive mode on loopback. background=NO keeps vsftpd as the started process, so Kill
            // ends it.
            File.WriteAllText(config, $"listen=YES\nlisten_address=127.0.0.1\nlisten_port={port}\nbackground=NO\nanonymous_enable=YES\nno_anon_password=YES\n"
                + $"local_enable=NO\nwrite_enable=YES\nanon_upload_enable=YES\nanon_mkdir_write_enable=YES\nanon_root={root}/public\nanon_umask=022\n"
                + "pasv_enable=YES\npasv_address=127.0.0.1\nseccomp_sandbox=NO\nsecure_chroot_dir=/var/run/vsftpd/empty\n");
            using (var ftp = Process.Start("/usr/sbin/vsftpd", config))
            {
                try
                {
                    // UPLOAD reads these three variables when it runs.
                    Environment.SetEnvironmentVariable("FTP_URL", $"ftp://127.0.0.1:{port}/orders");
                    Environment.SetEnvironmentVariable("FTP_FILE", file);
                    // A directory the server does not have yet is made before the upload.
                    Environment.SetEnvironmentVariable("FTP_DIR", "/day1");
                    using (var phone = Page())
                    {
                        phone.Send("tap LOG");
                        Assert.Contains("I/Platform: logged", phone.Send("logcat"));
                        phone.Send("tap UPLOAD");
                        // 226 is the FTP reply code for a completed transfer, which Upload's
                        // result puts in the label.
                        Assert.Contains("label: 226", phone.Show());
                    }
                    // The file must arrive under orders/day1 with its own name.
                    Assert.Equal("order 17", File.ReadAllText(Path.Combine(root, "public", "orders", "day1", "order-17.txt")));
                }
                finally
                {
                    // Kills vsftpd even when an assertion fails, so the server does not outlive
                    // the test.
                    ftp.Kill();
                }
            }
        }

        [Fact]
        public void HybridWebView()
        {
            using (var phone = Page())
            {
                Assert.Contains("web: https://example.com/order.html", phone.Show());
                // The page's scripts must define invokeCSharpAction, which forwards its argument
                // to jsBridge.invokeAction.
                Assert.Contains("function invokeCSharpAction(data){jsBridge.invokeAction(data);}", phone.Send("web scripts"));
                // A call through jsBridge reaches the view's Command, which writes "command " plus
                // the argument into the label.
                phone.Send("web call jsBridge.invokeAction approve");
                Assert.Contains("label: command approve", phone.Show());
                phone.Send("web link cmd://reject");
                Assert.Contains("label: command reject", phone.Show());
                phone.Send("web link https://example.com/terms");
                // An https link leaves the view: logcat must show an intent carrying that address.
                Assert.Contains("dat=https://example.com/terms", phone.Send("logcat"));
            }
        }
    }

    /// <summary>
    /// A page with a HybridWebView, whose command writes what it gets into a label, and a padded
    /// entry, on Shared.Droid's renderers.
    /// </summary>
    [Activity(MainLauncher = true)]
    public class PlatformPageActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Shared.Droid.dll is loaded from the folder of the built app, whose path comes from
            // the App metadata.
            var app = typeof(Phone).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "App").Value;
            var droid = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(app), "Shared.Droid.dll"));
            // Forms.Init must run before any Forms view is created.
            Forms.Init(this, bundle);
            var label = new Label();
            var log = new Button() { Text = "LOG" };
            // The Log service is created by reflection from the loaded assembly and logs under the
            // "Platform" tag, which the Services test finds in logcat.
            log.Clicked += (s, e) => ((ILog)Activator.CreateInstance(droid.GetType("Shared.Droid.Services.Log"))).Info("Platform", "logged");
            var upload = new Button() { Text = "UPLOAD" };
            // The FTP service is built with a true argument. Upload gets the URL, file and
            // directory from the environment and the anonymous login, and its result becomes the
            // label text.
            upload.Clicked += (s, e) => label.Text = ((IFtpWebRequest)Activator.CreateInstance(droid.GetType("Shared.Droid.Services.FTP"), true))
                .Upload(System.Environment.GetEnvironmentVariable("FTP_URL"), System.Environment.GetEnvironmentVariable("FTP_FILE"), "anonymous", "device", System.Environment.GetEnvironmentVariable("FTP_DIR"));
            var web = new HybridWebView() { Source = "https://example.com/order.html", Command = new Command<string>(s => label.Text = "command " + s) };
            var entry = new Entry() { Text = "12" };
            entry.Effects.Add(new PaddedEffect() { PaddingLeft = 8, PaddingTop = 4, PaddingRight = 8, PaddingBottom = 4 });
            // Stacks the web view, label, entry and both buttons on one page, in the order the
            // Show dumps list them.
            LoadApplication(new Xamarin.Forms.Application() { MainPage = new ContentPage() { Content = new StackLayout() { Children = { web, label, entry, log, upload } } } });
        }
    }
}
