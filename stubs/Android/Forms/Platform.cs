// Stand-in for Xamarin.Forms.Platform.Android's Platform: the navigation model (main page, its
// navigation stack, modals and popups), renderers for the elements of the page shown, page
// appearing/disappearing, and the alerts, action sheets, prompts and busy signals pages send.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
	sealed class Platform : IDisposable
	{
		internal sealed class Dialog
		{
			public object Arguments;
			public string Input;
		}

		readonly FormsAppCompatActivity activity;
		readonly Application application;
		readonly Dictionary<VisualElement, IVisualElementRenderer> renderers = new Dictionary<VisualElement, IVisualElementRenderer>();
		readonly Looper looper = Looper.MainLooper;
		Page shownRoot, shownLeaf;
		internal readonly List<Dialog> Dialogs = new List<Dialog>();
		internal readonly HashSet<Page> BusyPages = new HashSet<Page>();

		public Platform(FormsAppCompatActivity activity, Application application)
		{
			this.activity = activity;
			this.application = application;
			MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (p, a) => Dialogs.Add(new Dialog { Arguments = a }));
			MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (p, a) => Dialogs.Add(new Dialog { Arguments = a }));
			MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (p, a) => Dialogs.Add(new Dialog { Arguments = a, Input = a.InitialValue ?? "" }));
			MessagingCenter.Subscribe<Page, bool>(this, Page.BusySetSignalName, (p, busy) => { if (busy) BusyPages.Add(p); else BusyPages.Remove(p); });
			looper.Idle += Frame;
			new Handler(looper).Post(() => { });
		}

		public void Dispose()
		{
			looper.Idle -= Frame;
			MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
			MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
			MessagingCenter.Unsubscribe<Page, PromptArguments>(this, Page.PromptSignalName);
			MessagingCenter.Unsubscribe<Page, bool>(this, Page.BusySetSignalName);
			foreach (var r in renderers.Values.ToList()) r.Dispose();
			renderers.Clear();
		}

		internal Page ShownRoot => application.NavigationProxy.ModalStack.LastOrDefault() ?? application.MainPage;

		/// <summary>Rg.Plugins.Popup's stack (PopupNavigation.Instance.PopupStack) when the app uses it.</summary>
		internal static IReadOnlyList<Page> Popups()
		{
			var assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "Rg.Plugins.Popup");
			var type = assembly?.GetType("Rg.Plugins.Popup.Services.PopupNavigation");
			var instance = type?.GetProperty("Instance")?.GetValue(null);
			var stack = instance?.GetType().GetProperty("PopupStack")?.GetValue(instance) as IEnumerable;
			return stack?.OfType<Page>().ToList() ?? new List<Page>();
		}

		internal static Page Leaf(Page page)
		{
			while (true)
			{
				if (page is IPageContainer<Page> container && container.CurrentPage != null) page = container.CurrentPage;
				else if (page is FlyoutPage flyout && flyout.Detail != null && !flyout.IsPresented) page = flyout.Detail;
				else return page;
			}
		}

		/// <summary>What the platform draws of an element: a container page's current page, a list's rows.</summary>
		internal static IEnumerable<Element> Children(Element element)
		{
			switch (element)
			{
				case IPageContainer<Page> container:
					return container.CurrentPage == null ? Enumerable.Empty<Element>() : new Element[] { container.CurrentPage };
				case FlyoutPage flyout:
					return flyout.IsPresented ? new Element[] { flyout.Flyout, flyout.Detail } : new Element[] { flyout.Detail };
				case ListView list:
					return ListChildren(list);
				case ViewCell cell:
					return cell.View == null ? Enumerable.Empty<Element>() : new Element[] { cell.View };
				default:
					return ((IElementController)element).LogicalChildren;
			}
		}

		static IEnumerable<Element> ListChildren(ListView list)
		{
			if (list.HeaderElement != null) yield return list.HeaderElement;
			foreach (var row in Rows(list)) yield return row.cell;
			if (list.FooterElement != null) yield return list.FooterElement;
		}

		/// <summary>A list's rows with their group and index (group -1 when the list is not grouped, index -1 for a group header).</summary>
		internal static IEnumerable<(Cell cell, int group, int index)> Rows(ListView list)
		{
			var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
			if (!list.IsGroupingEnabled)
			{
				for (int i = 0; i < items.Count; i++) yield return (Shown(list, items, -1, i), -1, i);
				yield break;
			}
			for (int g = 0; g < items.Count; g++)
			{
				var group = items.GetGroup(g);
				if (group.HeaderContent != null) yield return (group.HeaderContent, g, -1);
				for (int i = 0; i < group.Count; i++) yield return (Shown(list, group, g, i), g, i);
			}
		}

		static readonly System.Runtime.CompilerServices.ConditionalWeakTable<ListView, Dictionary<(int, int), Cell>> shownRows = new System.Runtime.CompilerServices.ConditionalWeakTable<ListView, Dictionary<(int, int), Cell>>();

		/// <summary>A recycling list makes a new cell on each ask; the row shown keeps its cell (and renderers) while it shows the same item, as Android's adapter does.</summary>
		static Cell Shown(ListView list, ITemplatedItemsList<Cell> items, int group, int index)
		{
			if (list.CachingStrategy == ListViewCachingStrategy.RetainElement) return items[index];
			var kept = shownRows.GetOrCreateValue(list);
			var item = items.ListProxy[index];
			if (!kept.TryGetValue((group, index), out var cell) || !Equals(cell.BindingContext, item)) kept[(group, index)] = cell = items[index];
			return cell;
		}

		internal static IEnumerable<Element> Tree(Element root)
		{
			yield return root;
			foreach (var child in Children(root).ToList())
				foreach (var e in Tree(child)) yield return e;
		}

		internal IVisualElementRenderer GetRenderer(VisualElement element) => element != null && renderers.TryGetValue(element, out var r) ? r : null;

		/// <summary>A drawn frame: the page shown appears (the one before disappears) and each element on it has its renderer.</summary>
		internal void Frame()
		{
			var root = ShownRoot;
			if (root == null) return;
			var leaf = Leaf(root);
			if (root != shownRoot)
			{
				shownRoot?.SendDisappearing();
				shownRoot = root;
				shownLeaf = leaf;
				root.SendAppearing();
			}
			else if (leaf != shownLeaf)
			{
				shownLeaf?.SendDisappearing();
				shownLeaf = leaf;
				leaf.SendAppearing();
			}

			var kept = new HashSet<Page>();
			var roots = application.NavigationProxy.ModalStack.Concat(Popups()).ToList();
			if (application.MainPage != null) roots.Add(application.MainPage);
			foreach (var page in roots) AddPages(page, kept);

			foreach (var pair in renderers.ToList())
			{
				var page = OwnerPage(pair.Key);
				if (page == null || !kept.Contains(page))
				{
					renderers.Remove(pair.Key);
					pair.Value.Dispose();
				}
			}

			var shown = new List<Element> { root };
			shown.AddRange(Popups());
			foreach (var element in shown.SelectMany(Tree).OfType<VisualElement>().ToList())
				if (!renderers.ContainsKey(element)) renderers[element] = CreateRenderer(element);
		}

		/// <summary>A page and the pages it holds (a navigation page's whole stack, a multi-page's children).</summary>
		static void AddPages(Page page, HashSet<Page> pages)
		{
			if (!pages.Add(page)) return;
			foreach (var child in ((IElementController)page).LogicalChildren.OfType<Page>()) AddPages(child, pages);
		}

		static Page OwnerPage(Element element)
		{
			while (element != null && !(element is Page)) element = element.Parent;
			return element as Page;
		}

		IVisualElementRenderer CreateRenderer(VisualElement element)
		{
			var type = Registrar.Registered.GetHandlerTypeForObject(element) ?? typeof(DefaultRenderer);
			var withContext = type.GetConstructor(new[] { typeof(global::Android.Content.Context) });
			var renderer = (IVisualElementRenderer)(withContext != null ? withContext.Invoke(new object[] { activity }) : Activator.CreateInstance(type));
			renderer.SetElement(element);
			return renderer;
		}

		/// <summary>The back key: the top modal takes it or is popped, else the main page takes it.</summary>
		internal bool SendBackButtonPressed()
		{
			var modals = application.NavigationProxy.ModalStack;
			if (modals.Count > 0)
			{
				if (!modals[modals.Count - 1].SendBackButtonPressed()) application.NavigationProxy.PopModalAsync();
				return true;
			}
			return application.MainPage?.SendBackButtonPressed() ?? false;
		}
	}
}
