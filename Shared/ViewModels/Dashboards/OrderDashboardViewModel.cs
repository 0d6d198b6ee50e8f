/*
 * Runs the dashboard of a single order. At construction, the order's dashboard items become
 * carousel cells and grid buttons, all wired to ItemTappedCommand. Taps from those controls, and
 * slideout entries whose text matches a dashboard item, go through itemTappedMethod. It dispatches
 * on the item's action to open the cart, items, categories, search, totals, instructions, send or
 * help pages. Most of those paths turn off carousel autoplay, and ViewAppearing turns it back on.
 * The order field is shared state: delete nulls it after marking it deleted, and ViewAppearing
 * replaces a deleted order with a new instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using AirServices.DTO.Responses;
using Shared.Commands;
using Shared.Controls.Buttons;
using Shared.Controls.Pages;
using Shared.Controls.Panels;
using Shared.Dashboard;
using Shared.Extensions;
using Shared.Helpers.Offline;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Containers;
using Shared.Ordering.Elements;
using Shared.Ordering.Factories;
using Shared.Ordering.Headers;
using Shared.Ordering.Helpers;
using Shared.Resources;
using Shared.ServiceInterfaces;
using Shared.ViewCellModels.Dashboards;
using Shared.ViewModels.Base;
using Shared.Views.Categories;
using Shared.Views.Help;
using Shared.Views.Instructions;
using Shared.Views.Instructions.Interfaces;
using Shared.Views.Items;
using Shared.Views.Ordering.Factories;
using Shared.Views.Sending;
using Shared.Views.Totals;
using Shared.WebApi;
using Shared.WebApi.Objects;
using Xamarin.Forms;

namespace Shared.ViewModels.Dashboards
{
	public class OrderDashboardViewModel : BaseViewModel
	{
		#region Public Properties
		/// <summary>
		/// Display width minus 60. For example, a 400-wide display gives 340.
		/// </summary>
		public double CarouselItemWidth
		{
			get
			{
				var service = DependencyService.Get<IDevice>();

				return service.DisplayWidth - 60;
			}
		}

		private bool hasCarouselItems = false;

		/// <summary>
		/// This is the tallest carousel cell's height plus 20, but never less than 140. A tallest
		/// cell of 100 gives 140, and one of 150 gives 170. With no carousel items it returns 1,
		/// which also avoids calling Max on an empty collection.
		/// </summary>
		public double CarouselRowHeight
		{
			get
			{
				if (hasCarouselItems == true)
				{
					return Math.Max(CarouselItems.Max(x => x.Height) + 20, 140);
				}

				return 1;
			}
		}

		/// <summary>
		/// Raises a change notification only when the value actually changes.
		/// </summary>
		private bool enableAutoPlay;
		public bool EnableAutoPlay
		{
			get
			{
				return enableAutoPlay;
			}

			set
			{
				if (enableAutoPlay != value)
				{
					enableAutoPlay = value;
					NotifyPropertyChanged(nameof(EnableAutoPlay));
				}
			}
		}


		public bool HasItemsOnOrder
		{
			get
			{
				if (ItemsOnOrder > 0)
				{
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Counts only entries that aren't marked Deleted, and returns zero when there is no order.
		/// </summary>
		public int ItemsOnOrder
		{
			get
			{
				if (order == null)
				{
					return 0;
				}

				return order.All().Count(x => x.Deleted == false);
			}
		}

		public Color CartBackgroundColor
		{
			get
			{
				if (settings.IsOffline == true)
				{
					return ResourceContainer.Get<Color>("colorBackgroundDark");
				}

				return ResourceContainer.Get<Color>("colorBackgroundLight");
			}
		}

		/// <summary>
		/// CountBackgroundColor and CountFontColor swap fontLight and fontDark by offline mode, so
		/// one is always the other's opposite.
		/// </summary>
		public Color CountBackgroundColor
		{
			get
			{
				if (settings.IsOffline == true)
				{
					return ResourceContainer.Get<Color>("fontLight");
				}
				else
				{
					return ResourceContainer.Get<Color>("fontDark");
				}
			}
		}

		public Color CountFontColor
		{
			get
			{
				if (settings.IsOffline == true)
				{
					return ResourceContainer.Get<Color>("fontDark");
				}
				else
				{
					return ResourceContainer.Get<Color>("fontLight");
				}
			}
		}


		/// <summary>
		/// Rebuilt on every read. The order is HOME, then the order's slideout items between two
		/// blank entries (one blank if there are none), then the offline options, then the fixed
		/// entries. Slideout entries carry the item's Text, which SlideoutAction matches back to
		/// the dashboard item.
		/// </summary>
		public override ObservableCollection<HamburgerMenuItem> HamburgerMenuItems
		{
			get
			{
				var items = new ObservableCollection<HamburgerMenuItem>();

				items.Add(new HamburgerMenuItem("HOME", ""));

				if (order != null)
				{
					var slideoutItems = order.DashboardItems.FindAll(x => (x.Section == "slideout"));

					if (slideoutItems.Count > 0)
					{
						items.Add(new HamburgerMenuItem("", ""));

						foreach (var item in slideoutItems)
						{
							items.Add(new HamburgerMenuItem(item.Text, ""));
						}

						items.Add(new HamburgerMenuItem("", ""));
					}
					else
					{
						items.Add(new HamburgerMenuItem("", ""));
					}
				}

				items.AddRange(new OfflineOptionHelper(settings).GetHamburgerMenuItems());

				items.Add(new HamburgerMenuItem("USER SETUP", ""));
				items.Add(new HamburgerMenuItem("HELP", ""));
				items.Add(new HamburgerMenuItem("REPORT A PROBLEM", ""));
				return items;
			}
		}

		public TapCommand ItemTappedCommand { get; set; }

		public TapCommand CartCommand { get; set; }

		/// <summary>
		/// Shows DASHBOARD without an order, and otherwise the order's type header.
		/// </summary>
		public override string SecondaryHeaderDisplayString
		{
			get
			{
				if (order == null)
				{
					return "DASHBOARD";
				}
				else
				{
					var helper = new OrderHeaderHelper(order);
					return helper.TypeHeader;
				}
			}
		}

		public ObservableCollection<DashboardViewCellModel> CarouselItems { get; set; } = new ObservableCollection<DashboardViewCellModel>();

		public ObservableCollection<DashboardViewCellModel> Items { get; set; } = new ObservableCollection<DashboardViewCellModel>();
		#endregion

		#region Constructor
		/// <summary>
		/// Both commands must exist before populateDasboardButtons runs, because it hands
		/// ItemTappedCommand to every cell and button.
		/// </summary>
		public OrderDashboardViewModel(INavigation navigation, Grid gridButtons, Order order) : base(navigation)
		{
			this.gridButtons = gridButtons;
			this.order = order;


			ItemTappedCommand = new TapCommand(itemTappedMethod, 1000);
			CartCommand = new TapCommand(showCart, 1000);

			populateDasboardButtons(order.DashboardItems);
		}
		#endregion

		#region Public Virtual Methods
		public override void BackMethod()
		{
			navigation.PopToRootAsync(false);
		}

		/// <summary>
		/// A sent order sends the user back to the root. A deleted order is swapped for
		/// order.NewInstance(). Autoplay resumes here because the navigation methods turn it off
		/// before leaving.
		/// </summary>
		public override async void ViewAppearing(bool firstAppearance)
		{
			if ((order != null) && (order.Sent == true))
			{
				BackMethod();
			}

			if (order.Deleted == true)
			{
				order = order.NewInstance();
			}

			EnableAutoPlay = true;

			base.ViewAppearing(firstAppearance);

			NotifyPropertyChanged(nameof(HasItemsOnOrder));
			NotifyPropertyChanged(nameof(ItemsOnOrder));
		}

		/// <summary>
		/// Slideout text is matched against dashboard items first, and only unmatched entries reach
		/// the base handler. IsOffline is compared before and after that handler so the cart colors
		/// refresh when it toggled offline mode.
		/// </summary>
		public override async Task SlideoutAction(object obj)
		{
			var name = obj?.ToString() ?? "";

			var item = order.DashboardItems.FirstOrDefault(x => x.Text == name);

			if (item != null)
			{
				var model = new DashboardViewCellModel(item);
				itemTappedMethod(model);
			}
			else
			{
				var offline = settings.IsOffline;

				await base.SlideoutAction(obj);

				if (offline != settings.IsOffline)
				{
					updateCartColors();
				}
			}
		}

		private void updateCartColors()
		{
			NotifyPropertyChanged(nameof(CartBackgroundColor));
			NotifyPropertyChanged(nameof(CountBackgroundColor));
			NotifyPropertyChanged(nameof(CountFontColor));
		}

		/// <summary>
		/// Dispatches on the lower-cased Action, and ignores actions it doesn't know. A non-null
		/// obj must be a DashboardViewCellModel.
		/// </summary>
		private void itemTappedMethod(object obj)
		{
			if (obj == null)
			{
				return;
			}

			switch ((obj as DashboardViewCellModel).Item.Action.ToLower())
			{
				case "back":
					BackMethod();
					break;

				case "cart":
					showCart(false);
					break;

				case "scan":
					showCart(true);
					break;

				case "send":
					showSend();
					break;

				case "meta":
					showMeta((obj as DashboardViewCellModel).Item);
					break;

				case "totals":
					showTotals();
					break;

				case "items":
					showItems((obj as DashboardViewCellModel).Item);
					break;

				case "search":
					showSearch();
					break;

				case "list":
					showCategories((obj as DashboardViewCellModel).Item);
					break;

				case "delete":
					delete();
					break;

				case "help":
					help();
					break;
			}
		}

		/// <summary>
		/// Parameterless overload used by CartCommand, which opens the cart without the camera.
		/// </summary>
		private void showCart()
		{
			showCart(false);
		}

		private async void help()
		{
			EnableAutoPlay = false;

			var page = new PageHelpView("DASHBOARD");

			await navigation.PushAsync(page, false);
		}

		/// <summary>
		/// Records the camera choice in the order's "camera popup" parameter, creating it if
		/// absent: "1" for scan and "0" for cart. This happens before OrderViewFactory builds the
		/// cart from the order.
		/// </summary>
		private async void showCart(bool showCamera)
		{
			EnableAutoPlay = false;

			await ShowWaitScreen("loading cart...");

			var parameter = order.Parameters.FirstOrDefault(x => x.Key.ToLower() == "camera popup");

			if (parameter == null)
			{
				parameter = new Parameter();
				parameter.Key = "camera popup";

				order.Parameters.Add(parameter);
			}

			if (showCamera == true)
			{
				parameter.Value = "1";
			}
			else
			{
				parameter.Value = "0";
			}

			var cart = OrderViewFactory.Create(order);

			await navigation.PushAsync(cart, false);
			HideWaitScreen();
		}

		private async void showItems(DashboardItem item)
		{
			EnableAutoPlay = false;

			await ShowWaitScreen("retrieving items...");

			// Categories come from the item's dashboard parameters. Without parameters the list
			// stays empty.
			var categories = new List<Category>();

			if (item.DashboardParameters != null)
			{
				foreach (var category in item.DashboardParameters.Category)
				{
					categories.Add(new Category(category));
				}
			}

			var web = new WebApiItem(settings);
			// Searches within the dashboard item's categories, and the last category, if any, is
			// passed as the current one.
			var response = await web.Search(settings.User, order, new Filter(categories), "");

			var list = new CategoryItemListView(order, categories.LastOrDefault(), response.ItemSetDisplay, response.ItemDetails, true, true);
			await navigation.PushAsync(list, false);

			await HideWaitScreen();
		}

		private async void showSearch()
		{
			EnableAutoPlay = false;

			var search = new SearchItemListView(order);
			await navigation.PushAsync(search);
		}

		private async void showCategories(DashboardItem item)
		{
			EnableAutoPlay = false;

			await ShowWaitScreen("retrieving categories...");

			// Same category list as in showItems, passed to the category service and to the view
			// as the starting selection.
			var categories = new List<Category>();

			if (item.DashboardParameters != null)
			{
				foreach (var category in item.DashboardParameters.Category)
				{
					categories.Add(new Category(category));
				}
			}

			var web = new WebApiCategory(settings);
			var response = await web.Get(settings.User, order, categories);

			var list = new OrderCategoryView(order, response.CategorySet, response.Categories, categories);
			await navigation.PushAsync(list, false);

			await HideWaitScreen();
		}

		/// <summary>
		/// Nothing happens when the order has no live items. An incomplete order gets an alert
		/// instead, and choosing View Cart opens the cart without the camera. Otherwise the send
		/// view gets every header in HeaderContainer not yet sent, together with this order.
		/// </summary>
		private async void showSend()
		{

			if (ItemsOnOrder <= 0)
			{
				return;
			}

			if (order.Incomplete == true)
			{
				string line = "This order cannot be sent until all requirements are met.\r\n\r\n";
				line += "Please review your order instructions for alerts and check for any items flagged in red.";

				var result = await DisplayAlert("Missing Requirements", line, "View Cart", "Okay");

				if (result == true)
				{
					showCart(false);
				}

				return;
			}

			EnableAutoPlay = false;

			var view = new SelectView(HeaderContainer.All.FindAll(x => x.Sent == false), order);
			await navigation.PushAsync(view, false);
		}

		private async void showTotals()
		{
			EnableAutoPlay = false;

			var view = new OrderTotalView(order, null);
			await navigation.PushAsync(view, false);
		}

		/// <summary>
		/// Without a MetaKey the full instruction view opens. With one, the matching instruction,
		/// or null if no key matches, goes to the factory. Nothing is pushed when the factory
		/// returns no dialog, and autoplay is turned off only when a page is pushed.
		/// </summary>
		private async void showMeta(DashboardItem dashboarditem)
		{
			string metaKey = "";

			if (dashboarditem.DashboardParameters != null)
			{
				metaKey = dashboarditem.DashboardParameters.MetaKey;
			}


			if (String.IsNullOrEmpty(metaKey) == true)
			{
				EnableAutoPlay = false;

				var view = new InstructionView(order);
				await navigation.PushAsync(view, false);
			}
			else
			{
				Instruction instruction = order.Instructions.FirstOrDefault(x => x.Key == metaKey);

				var factory = new InstructionViewFactory();

				IInstructionView dialog = factory.Create(order, instruction, false);

				if (dialog != null)
				{
					EnableAutoPlay = false;

					await navigation.PushAsync(dialog.Page, false);
				}
			}

		}

		/// <summary>
		/// After confirmation the order is marked deleted, saved, removed from HeaderContainer and
		/// dropped, and then the stack pops to the root.
		/// </summary>
		private async void delete()
		{
			var confirm = await DisplayAlert("Start Over", "Are you sure you want to start over?  Doing so will remove all items from your cart.", "Yes, start over", "No");

			if (confirm == true)
			{
				EnableAutoPlay = false;

				order.Deleted = true;
				order.Save(true);

				HeaderContainer.Remove(order);

				order = null;

				BackMethod();
			}
		}

		/// <summary>
		/// Section names are compared lower-cased. Grid items become DashboardButtons placed in the
		/// cleared grid by each item's Row, Column and spans. The grid's parent is cast to a
		/// ScrollView and scrolled to the top. The carousel notifications come last, so
		/// CarouselRowHeight is recomputed from the new cells.
		/// </summary>
		private async void populateDasboardButtons(List<DashboardItem> dashboardItems)
		{
			var list = dashboardItems.FindAll(x => x.Section.ToLower() == "carousel");

			if (list.Count > 0)
			{
				hasCarouselItems = true;

				CarouselItems.Clear();

				foreach (var item in list)
				{
					var cell = new DashboardViewCellModel(item);
					cell.itemTappedCommand = ItemTappedCommand;

					CarouselItems.Add(cell);
				}
			}
			else
			{
				hasCarouselItems = false;
			}

			var itemList = dashboardItems.FindAll(x => x.Section.ToLower() == "grid");

			gridButtons.Children.Clear();

			foreach (var item in itemList)
			{
				var model = new DashboardViewCellModel(item);

				var dashboardbutton = new DashboardButton();
				dashboardbutton.BindingContext = model;

				dashboardbutton.Command = ItemTappedCommand;

				gridButtons.Children.Add(dashboardbutton);
				Grid.SetRow(dashboardbutton, item.Row);
				Grid.SetRowSpan(dashboardbutton, item.RowSpan);
				Grid.SetColumn(dashboardbutton, item.Column);
				Grid.SetColumnSpan(dashboardbutton, item.ColumnSpan);
			}

			await (gridButtons.Parent as ScrollView).ScrollToAsync(0, 0, false);

			NotifyPropertyChanged(nameof(CarouselItems));
			NotifyPropertyChanged(nameof(CarouselRowHeight));
		}
		#endregion

		#region Private Members
		/// <summary>
		/// gridButtons receives the dashboard buttons. order is replaced in ViewAppearing and set
		/// to null by delete.
		/// </summary>
		Grid gridButtons;
		Order order;
		#endregion
	}
}
