/*
 * Persistence tests: settings, the older app's helper libraries and an order with its items must
 * read back the same after a save. TestDevice.Reset drops the in-memory copies, as a restart
 * would, so the values asserted come from storage.
 */
using System.Collections.Generic;
using System.Linq;
using Shared.Data.Repositories;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Elements;
using Shared.Ordering.Elements.Auxiliary;
using Shared.Ordering.Headers;
using Shared.Ordering.Headers.Architects;
using Shared.Serializers;
using Shared.Setup;
using Shared.Setup.Config;
using Shared.Setup.Config.Properties;
using Xunit;

namespace Tests.Model
{
    /// <summary>
    /// Runs in the "device" collection so the static file root and Settings.Instance are not shared
    /// by tests running at once.
    /// </summary>
    [Collection("device")]
    public class StorageTests
    {
        [Fact]
        public void SettingsSurviveSaveAndReopen()
        {
            using (var device = new TestDevice())
            {
                var settings = Settings.Instance;
                // A fresh folder has no stored settings, so the instance starts unactivated.
                Assert.False(settings.Activated);

                settings.User.SupplierCode = "sco3";
                // SetProperty returns the property, which is marked hidden before saving.
                settings.User.SetProperty("PIN", "UserPin", "1234").Hide = true;
                settings.Configuration.Parameters.Add(new Info() { Key = "client name", Value = "Acme" });
                settings.Bluetooth.PrinterName = "P1";
                settings.Save();
                // After Reset, Settings.Instance is read again from the stored file, so a
                // different object is expected.
                device.Reset();

                var reopened = Settings.Instance;
                Assert.NotSame(settings, reopened);
                Assert.True(reopened.Activated);
                Assert.Equal(settings.User.DeviceId, reopened.User.DeviceId);
                Assert.Equal(("sco3", "1234", true), (reopened.User.SupplierCode, reopened.User.Properties[0].Value, reopened.User.Properties[0].Hide));
                Assert.Equal("P1", reopened.Bluetooth.PrinterName);
                // The "client name" parameter reads back through SettingsReader.ClientName.
                Assert.Equal("Acme", new SettingsReader(reopened).ClientName);
            }
        }

        /// <summary>The earlier app's settings keep their helper library: each library reads to its own end.</summary>
        [Fact]
        public void LegacyHelperLibrariesSurviveARoundTrip()
        {
            // The middle library stays empty, so reading must not take its neighbours' entries.
            var libraries = new[] { new Shared.Legacy.Data.HelperLibrary(), new Shared.Legacy.Data.HelperLibrary(), new Shared.Legacy.Data.HelperLibrary() };
            libraries[0].Add("a", "1");
            libraries[2].Add("c", "3");
            // Serializes the whole array with XmlSerializer to a string and reads it back.
            var serializer = new System.Xml.Serialization.XmlSerializer(libraries.GetType());
            var writer = new System.IO.StringWriter();
            serializer.Serialize(writer, libraries);
            var read = (Shared.Legacy.Data.HelperLibrary[])serializer.Deserialize(new System.IO.StringReader(writer.ToString()));
            Assert.Equal(("1", 0, "3"), (read[0].Get("a"), read[1].Library.Count, read[2].Get("c")));
        }

        [Fact]
        public void OrderWithItemsSurvivesReopen()
        {
            using (var device = new TestDevice())
            {
                var architect = new HeaderArchitect();
                // The customer and the "allow favorites" parameter come from the architect and
                // must be stored with the order.
                architect.Customers.Add(new Customer() { Number = "C1", Name = "Cafe" });
                architect.Parameters.Add(new Parameter() { Key = "allow favorites", Value = "1" });
                var order = new Order(new User(), architect);
                // The po instruction is required and left without a value; the order must read
                // back as Incomplete.
                order.Instructions.Add(new Instruction() { Key = "po", Required = true });
                order.Save();

                var detail = JSON.Deserialize<ItemDetail>(@"{ ""Number"": ""A1"", ""DefaultUOM"": 2, ""DefaultQty"": 1,
                    ""QuantityBreaks"": [ { ""Qty"": 10, ""Price"": 1.25 } ] }");
                var item = new Item(order, "0123");
                // Applying the details sets the number to A1 and the unit to the default 2; the
                // quantity is then set to 5.
                item.ApplyDetails(detail);
                item.Qty = 5;
                order.Add(item);
                item.Save();
                device.Reset();

                var stored = new Repository<Order>().Get().Single();
                // A loaded order has no items until Initialize is given its lines from the Item
                // table.
                stored.Initialize(new Repository<Item>().Get(x => x.ParentID == stored.ID));

                Assert.Equal((order.Key, "Cafe"), (stored.Key, stored.Customers[0].Name));
                Assert.True(new ParameterReader(stored.Parameters).AllowFavorites);
                Assert.True(stored.Incomplete);
                var line = Assert.Single(stored.All());
                Assert.Equal(("A1", 5, 2), (line.Number, line.Qty, line.UOM));
                Assert.Equal(1.25f, line.Details.QuantityBreakList[0].Price);
                // The item was saved without a sync, so it still needs one after reopening.
                Assert.True(line.RequiresSync);
            }
        }
    }
}
