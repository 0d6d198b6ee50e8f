/*
 * Covers the item lists an order can draw from: order guides, category browsing, search,
 * favourites, purchase history, the guided startup categories and the order screen's shortcut bar.
 * Order starts an activated phone, walks through group, customer and order type, and waits for
 * whatever page that type opens. Menu opens one entry of the ☰ menu and waits for the page it
 * leads to. Most tests then pick items and check the Items and Quantity counts back on the order
 * page.
 */
using AndroidDevice;
using Tests.WebApi;
using Xunit;

namespace Tests.Jobs
{
    [Collection("server")]
    public class ListTests
    {
        readonly ServerFixture server;

        public ListTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>START, route North, customer Corner Market, then the order type; waits for what the type opens.</summary>
        static Driver Order(ServerFixture server, string type = "Order", string page = "page: OrderView")
        {
            var phone = Phone.StartActivated(server);
            phone.Send("tap START");
            phone.WaitFor("North Route", 30000);
            phone.Send("tap North Route");
            phone.WaitFor("Corner Market", 30000);
            phone.Send("tap Corner Market");
            // Waiting for the row form of the type's name makes sure the type list itself has
            // loaded before the tap.
            phone.WaitFor("row: " + type, 30000);
            phone.Send("tap " + type);
            phone.WaitFor(page, 30000);
            return phone;
        }

        static void Menu(Driver phone, string entry, string page)
        {
            phone.Send("tap ☰");
            phone.WaitFor(entry);
            phone.Send("tap " + entry);
            phone.WaitFor(page, 30000);
        }

        [Fact]
        public void Lists()
        {
            using (var phone = Order(server))
            {
                Menu(phone, "ORDER GUIDES", "row: My List");
                phone.Send("type \"type to search\" snack");
                // Typing snack leaves the Snacks guide listed and filters out Beverages.
                Assert.DoesNotContain("Beverages", phone.WaitFor("row: Snacks"));
                // With only Snacks left, the one empty selection circle belongs to it.
                phone.Send("tap circle_empty");
                phone.Send("tap ADD SELECTED");
                phone.WaitFor("Add Selected?");
                phone.Send("tap Yes");
                phone.WaitFor("Add Complete", 30000);
                phone.Send("tap Return to order");
                // Adding the Snacks guide brings the order to two items, Cheese Bread among them.
                Assert.Contains("Items: 2", phone.WaitFor("Cheese Bread", 30000));

                phone.Send("tap Lists");
                phone.WaitFor("row: Party List", 30000);
                // Swiping a guide right asks to delete it; after Yes the list still holds Snacks
                // and Party List is gone.
                phone.Send("swipe right Party List");
                phone.WaitFor("Delete?");
                phone.Send("tap Yes");
                Assert.Contains("row: Snacks", phone.WaitFor("ADD SELECTED"));
                Assert.DoesNotContain("Party List", phone.Show());
            }
        }

        [Fact]
        public void ItemsOfACategory()
        {
            using (var phone = Order(server))
            {
                phone.Send("tap Lists");
                phone.WaitFor("row: Beverages", 30000);
                phone.Send("tap Beverages");
                phone.WaitFor("row: Juices", 30000);
                phone.Send("tap Juices");
                phone.WaitFor("page: CategoryItemListView", 30000);
                phone.Send("tap Orange Juice");
                phone.Send("tap DONE");
                // Tapping one item on the category page and then DONE adds it once: one item,
                // quantity 1.
                Assert.Contains("Items: 1  Quantity: 1", phone.WaitFor("page: OrderView", 30000));
            }
        }

        [Fact]
        public void Search()
        {
            using (var phone = Order(server))
            {
                Menu(phone, "SEARCH", "page: SearchItemListView");
                phone.Send("tap circle_search");
                // Searching with an empty field only prompts for text.
                phone.WaitFor("Enter something to search for.");
                phone.Send("type \"tap to search\" grape");
                phone.Send("wait 1100");
                phone.Send("enter");
                Assert.DoesNotContain("Orange Juice", phone.WaitFor("Grape Juice", 30000));
                phone.Send("type grape zzz");
                phone.Send("wait 1100");
                phone.Send("enter");
                // A term with no matches gives a no-items message naming it.
                phone.WaitFor("No items found for \"zzz\".", 30000);
            }
        }

        [Fact]
        public void Favourites()
        {
            using (var phone = Order(server))
            {
                Menu(phone, "FAVORITES", "page: FavoriteItemListView");
                Assert.DoesNotContain("Orange Juice", phone.WaitFor("Cheese Bread"));
            }
        }

        [Fact]
        public void ViewHistory()
        {
            using (var phone = Phone.StartActivated(server))
            {
                // History opens from the home screen with no order started.
                Menu(phone, "VIEW HISTORY", "page: ReadOnlyCategoryView");
                phone.Send("tap Last 30 days");
                var screen = phone.WaitFor("page: ReadOnlyCategoryItemListView", 30000);
                Assert.Contains("Orange Juice", screen);
                // The read-only item list has no DONE button, so nothing can be added from
                // history.
                Assert.DoesNotContain("DONE", screen);
            }
        }

        [Fact]
        public void StartupCategories()
        {
            // A Guided Order opens the startup categories page instead of the order page.
            using (var phone = Order(server, "Guided Order", "page: StartupCategoryView"))
            {
                phone.Send("tap Snacks");
                phone.WaitFor("page: StartupItemListView", 30000);
                phone.Send("tap Cassava Chips");
                phone.Send("tap DONE");
                Assert.Contains("Items: 1  Quantity: 1", phone.WaitFor("page: OrderView", 30000));
            }
        }

        [Fact]
        public void ShortcutBar()
        {
            using (var phone = Order(server, "Guided Order", "page: StartupCategoryView"))
            {
                // DONE with nothing picked still moves on to the order page, where the Snacks
                // category can be tapped.
                phone.Send("tap DONE");
                phone.WaitFor("page: OrderView", 30000);
                phone.Send("tap Snacks");
                Assert.Contains("Cheese Bread", phone.WaitFor("page: CategoryItemListView", 30000));
                // one shortcut shows per type: search, favourites and home through three count kinds
                foreach (var (kind, shortcut, page) in new[] { ("Par Order", "Find Items", "page: SearchItemListView"), ("Par Build Order", "My Favorites", "page: FavoriteItemListView"), ("Par Percent Order", "Main Menu", "page: HeaderView") })
                {
                    phone.Send("back");
                    phone.WaitFor("page: OrderView");
                    phone.Send("tap BACK");
                    phone.WaitFor("page: HeaderView");
                    OrderScreenTests.Open(phone, kind);
                    phone.Send("tap " + shortcut);
                    phone.WaitFor(page, 30000);
                }
            }
        }
    }
}
