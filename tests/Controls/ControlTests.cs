/*
 * Builds the app's keypads and item tiles inside a TestDevice, finds their parts by walking the
 * logical tree, and taps them by firing their tap gesture recognizers. The tests then check the
 * events raised, the labels shown and the bound item's quantities; TapCommand is checked on its
 * own, with real sleeps. The static constructor prepares the DependencyService once for the class,
 * and tiles are built while a proxy platform reports Android.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Shared.Commands;
using Shared.Controls.Buttons;
using Shared.Controls.ItemTiles;
using Shared.Controls.Keyboards;
using Shared.Ordering.Elements;
using Shared.Ordering.Elements.Auxiliary;
using Shared.Ordering.Headers;
using Shared.Ordering.Headers.Architects;
using Shared.Serializers;
using Shared.ServiceInterfaces;
using Shared.Setup.Config;
using Shared.ViewCellModels.Items;
using Tests.Model;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace Tests.Controls
{
    /// <summary>The app's keypads, tap command and item tiles, tapped as a finger would through their gesture recognizers.</summary>
    [Collection("device")]
    public class ControlTests
    {
        /// <summary>
        /// Registered as the IAudio the DependencyService returns; both members do nothing.
        /// </summary>
        class Silent : IAudio
        {
            public void Play(string file) { }
            public void KeyboardClick() { }
        }

        static ControlTests()
        {
            DependencyService.Register<IAudio, Silent>();
            // What Forms' XAML assembly registers on a device, for OnPlatform values.
            var converter = typeof(Device).Assembly.GetType("Xamarin.Forms.Xaml.IValueConverterProvider");
            // The interface is found by name in the Forms core assembly, and the first class
            // implementing it in the XAML or core assembly is registered for it. The generic
            // Register is invoked by reflection because both types are only known at run time, and
            // First throws if no such class exists.
            var provider = new[] { typeof(Xamarin.Forms.Xaml.Extensions).Assembly, typeof(Device).Assembly }.SelectMany(a => a.GetTypes()).First(t => converter.IsAssignableFrom(t) && t.IsClass);
            typeof(DependencyService).GetMethods().First(m => m.Name == "Register" && m.GetGenericArguments().Length == 2)
                .MakeGenericMethod(converter, provider).Invoke(null, null);
        }

        /// <summary>The test platform, reporting Android, for the tiles' OnPlatform parts.</summary>
        public class OnAndroid : DispatchProxy
        {
            /// <summary>
            /// Set by OnAndroidTile right after the proxy is made; every call except the
            /// RuntimePlatform getter is forwarded to it.
            /// </summary>
            internal IPlatformServices Inner;
            protected override object Invoke(MethodInfo method, object[] args) => method.Name == "get_RuntimePlatform" ? Device.Android : method.Invoke(Inner, args);
        }

        /// <summary>
        /// This is a pre-order walk: a View comes before its logical descendants, while an Element
        /// that is not a View is left out but its children are still searched.
        /// </summary>
        static IEnumerable<View> All(Element root) => root is View v
            ? new[] { v }.Concat(((IElementController)root).LogicalChildren.SelectMany(All))
            : ((IElementController)root).LogicalChildren.SelectMany(All);

        static void Tap(View view)
        {
            // The recognizers are copied first so a handler that changes the list cannot break the
            // loop; every tap recognizer on the view fires, in order.
            foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                tap.SendTapped(view);
        }

        /// <summary>
        /// Matches Value exactly; First throws if the keypad has no such key.
        /// </summary>
        static KeypadButton Key(View keypad, string value) => All(keypad).OfType<KeypadButton>().First(k => k.Value == value);

        [Fact]
        public void IntegerKeypadSendsEachKeysValue()
        {
            using (new TestDevice())
            {
                var keypad = new IntegerKeypad(new[] { KeyboardTypes.Numeric });
                var entered = new List<string>();
                keypad.OnKeypadValueEntered += entered.Add;
                keypad.OnKeypadDelete += () => entered.Add("<del>");
                keypad.OnKeypadAccepted += () => entered.Add("<ok>");
                // DEL and OKAY raise the delete and accept events instead of sending text, so the
                // five taps record 7, 0, <del>, 3, <ok>.
                foreach (var value in new[] { "7", "0", "DEL", "3", "OKAY" })
                    Tap(Key(keypad, value));
                Assert.Equal(new[] { "7", "0", "<del>", "3", "<ok>" }, entered);
                Assert.False(keypad.KeypadToggleVisible);
                Assert.Equal(240, keypad.KeypadHeight);
            }
        }

        [Fact]
        public void AlphaKeyboardSendsTheCaseShown()
        {
            using (new TestDevice())
            {
                var keyboard = new AlphaKeyboard(new[] { KeyboardTypes.Alpha, KeyboardTypes.Numeric });
                var entered = new List<string>();
                keyboard.OnKeypadValueEntered += entered.Add;
                // The key is found without regard to case because the case it shows depends on the
                // shift state. Tapping ^ switches that state, so the second tap sends the other
                // case, which must equal the key's text.
                var q = All(keyboard).OfType<KeypadButton>().First(k => k.Value.ToLower() == "q");
                Tap(q);
                Tap(All(keyboard).OfType<KeypadButton>().First(k => k.Value == "^"));
                Tap(q);
                Assert.Equal(2, entered.Count);
                Assert.Equal(entered[0].ToUpper(), entered[1].ToUpper());
                Assert.NotEqual(entered[0], entered[1]);
                Assert.Equal(q.Text, entered[1]);
            }
        }

        [Fact]
        public void TapCommandRefusesASecondTapInsideItsDelay()
        {
            int runs = 0;
            // With a 300 ms delay, the second Execute, made at once, is dropped; after a 350 ms
            // sleep, 50 ms past the delay, the command runs again.
            var command = new TapCommand(() => runs++, 300);
            command.Execute(null);
            Assert.False(command.CanExecute(null));
            command.Execute(null);
            Assert.Equal(1, runs);
            Thread.Sleep(350);
            Assert.True(command.CanExecute(null));
            command.Execute(null);
            Assert.Equal(2, runs);
        }

        [Fact]
        public void ParTileShowsParOnHandAndTheQuantityToOrder()
        {
            using (new TestDevice())
            {
                var item = OrderableItem();
                var tile = OnAndroidTile(() => new ParTile(), new ParItemViewCellModel(item, (i, f) => { }));
                // Twelve taps on PAR's plus and five on ON HAND's give an ORDER of 12 - 5 = 7, and
                // the item's Qty follows it.
                for (int i = 0; i < 12; i++) Tap(Plus(tile, "PAR"));
                for (int i = 0; i < 5; i++) Tap(Plus(tile, "ON HAND"));
                Assert.Equal(("12", "5", "7"), (Value(tile, "PAR"), Value(tile, "ON HAND"), Value(tile, "ORDER")));
                Assert.Equal(7, item.Qty);
            }
        }

        /// <summary>A column's wider decrement area shows only while its own minus button does: with a quantity to order and nothing on hand, nothing under the hidden on-hand minus takes a tap.</summary>
        [Fact]
        public void ParTilesKeepTheOnHandMinusAreaWithItsButton()
        {
            using (new TestDevice())
            {
                var item = OrderableItem();
                // Par and order quantity are 3 with nothing on hand; Single also fails the test if
                // the column holds anything other than one BoxView.
                item.ParQty = item.Qty = 3;
                foreach (var tile in new[] { OnAndroidTile(() => new ParBuildTile(), new ParItemViewCellModel(item, (i, f) => { })),
                    OnAndroidTile(() => new ParPercentTile(), new ParPercentItemViewCellModel(item, (i, f) => { })) })
                {
                    Assert.False(Column(tile, "ON HAND").Children.OfType<BoxView>().Single().IsVisible);
                }
            }
        }

        /// <summary>An orderable item A1 on a new, saved order.</summary>
        static Item OrderableItem()
        {
            var order = new Order(new User(), new HeaderArchitect());
            order.Save();
            var item = new Item(order, "A1");
            item.ApplyDetails(JSON.Deserialize<ItemDetail>(@"{ ""Number"": ""A1"", ""IsOrderable"": true }"));
            return item;
        }

        static View OnAndroidTile(System.Func<View> make, object model)
        {
            // The real platform is swapped out only while the tile is made and bound. The finally
            // block puts it back even if either step throws, so later code sees the real platform.
            var platform = Device.PlatformServices;
            var android = DispatchProxy.Create<IPlatformServices, OnAndroid>();
            ((OnAndroid)(object)android).Inner = platform;
            Device.PlatformServices = android;
            try { var tile = make(); tile.BindingContext = model; return tile; }
            finally { Device.PlatformServices = platform; }
        }

        /// <summary>
        /// Column is the first AbsoluteLayout holding a Label with the header's exact text. Value
        /// reads that column's last Label and Plus its last ColorizedButton, so after twelve taps
        /// the PAR column gives "12".
        /// </summary>
        static AbsoluteLayout Column(View tile, string header) => All(tile).OfType<AbsoluteLayout>().First(c => c.Children.OfType<Label>().Any(l => l.Text == header));
        static string Value(View tile, string header) => Column(tile, header).Children.OfType<Label>().Last().Text;
        static ColorizedButton Plus(View tile, string header) => Column(tile, header).Children.OfType<ColorizedButton>().Last();
    }
}
