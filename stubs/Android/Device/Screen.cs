// Stand-in for the device: the screen as text (the top popup or page, its labels, fields, rows, images and alerts).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using AImageView = Android.Widget.ImageView;

namespace AndroidDevice
{
	/// <summary>The screen as text, and the things on it a command can name. Runs on the main thread.</summary>
	static class Screen
	{
		/// <summary>What covers the screen: the top popup, else the page shown.</summary>
		internal static Element Content(Platform platform) => (Element)Platform.Popups().LastOrDefault() ?? platform.ShownRoot;

		internal static bool Visible(Element e) => !(e is VisualElement v) || v.IsVisible;

		/// <summary>The elements drawn, in screen order, with the list row each is in (null outside lists).</summary>
		internal static IEnumerable<(Element element, Cell row)> Drawn(Element root, Cell row = null)
		{
			if (root == null || !Visible(root)) yield break;
			yield return (root, row);
			if (root is ListView list)
			{
				if (list.HeaderElement != null) foreach (var x in Drawn(list.HeaderElement, row)) yield return x;
				foreach (var r in Platform.Rows(list))
				{
					yield return (r.cell, r.cell);
					foreach (var child in Platform.Children(r.cell).ToList())
						foreach (var x in Drawn(child, r.cell)) yield return x;
				}
				if (list.FooterElement != null) foreach (var x in Drawn(list.FooterElement, row)) yield return x;
				yield break;
			}
			foreach (var child in Platform.Children(root).ToList())
				foreach (var x in Drawn(child, row)) yield return x;
		}

		internal static Android.Views.View NativeView(Platform platform, Element e)
			=> e is VisualElement v ? (platform.GetRenderer(v) as INativeViewRenderer)?.ControlView : null;

		internal static string LabelText(Label label) => label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;

		internal static string ImageSource(Platform platform, Image image)
		{
			var view = NativeView(platform, image) as AImageView;
			var text = view != null ? view.Drawable?.Source : image.Source == null ? null : ImageRenderer.Describe(image.Source);
			if (text == null) return null;
			if (view?.ColorFilter is PorterDuffColorFilter filter) text += " tint " + filter.Color;
			return text;
		}

		/// <summary>The texts an element shows, by which a command names it.</summary>
		internal static IEnumerable<string> Names(Platform platform, Element e)
		{
			switch (e)
			{
				case Label l: yield return LabelText(l); break;
				case Button b: yield return b.Text; break;
				case ImageButton ib: if (ib.Source != null) yield return ImageRenderer.Describe(ib.Source); break;
				case Entry en: yield return en.Placeholder; yield return en.Text; break;
				case Editor ed: yield return ed.Placeholder; yield return ed.Text; break;
				case SearchBar sb: yield return sb.Placeholder; yield return sb.Text; break;
				case Image im:
					var source = im.Source == null ? null : ImageRenderer.Describe(im.Source);
					yield return source;
					if (source != null) yield return System.IO.Path.GetFileName(source);
					break;
				case TextCell tc: yield return tc.Text; yield return tc.Detail; break;
			}
		}

		/// <summary>One line of the screen for an element outside list rows, or null when it shows nothing.</summary>
		static string Line(Platform platform, Element e)
		{
			switch (e)
			{
				case Label l: var text = LabelText(l); return string.IsNullOrEmpty(text) ? null : "label: " + text;
				case Button b: return "button: " + b.Text + (b.IsEnabled ? "" : " (disabled)");
				case ImageButton ib: return "button: image " + (ib.Source == null ? "" : ImageRenderer.Describe(ib.Source));
				case Entry en: return Field("entry", en.Placeholder, en.IsPassword ? new string('*', (en.Text ?? "").Length) : en.Text, en.IsFocused) + Padding(NativeView(platform, en));
				case Editor ed: return Field("editor", ed.Placeholder, ed.Text, ed.IsFocused);
				case SearchBar sb: return Field("search", sb.Placeholder, sb.Text, sb.IsFocused);
				case Switch sw: return "switch: " + (sw.IsToggled ? "on" : "off");
				case CheckBox cb: return "checkbox: " + (cb.IsChecked ? "on" : "off");
				case DatePicker dp: return "date: " + dp.Date.ToString(string.IsNullOrEmpty(dp.Format) ? "d" : dp.Format);
				case ActivityIndicator ai: return ai.IsRunning ? "spinner" : null;
				case Image im: var source = ImageSource(platform, im); return source == null ? null : "image: " + source;
			}
			var web = NativeView(platform, e) as Android.Webkit.WebView;
			return web != null ? "web: " + web.Url : null;
		}

		static string Padding(Android.Views.View v)
			=> v == null || (v.PaddingLeft | v.PaddingTop | v.PaddingRight | v.PaddingBottom) == 0 ? "" : $" (padding {v.PaddingLeft},{v.PaddingTop},{v.PaddingRight},{v.PaddingBottom})";

		static string Field(string kind, string placeholder, string text, bool focused)
			=> kind + ": \"" + placeholder + "\" = " + text + (focused ? " (focused)" : "");

		static string Row(Platform platform, Cell cell, IEnumerable<Element> inside)
		{
			var parts = new List<string>();
			switch (cell)
			{
				case TextCell tc: parts.Add(tc.Text); if (!string.IsNullOrEmpty(tc.Detail)) parts.Add(tc.Detail); break;
				case SwitchCell sc: parts.Add(sc.Text + " " + (sc.On ? "on" : "off")); break;
				case EntryCell ec: parts.Add(ec.Label + " = " + ec.Text); break;
			}
			foreach (var e in inside)
			{
				var line = Line(platform, e);
				if (line == null || e is Image) continue;
				parts.Add(e is Label ? line.Substring("label: ".Length) : e is Button b ? "[" + b.Text + "]" : line);
			}
			return string.Join(" | ", parts);
		}

		internal static IEnumerable<ToolbarItem> Toolbar(Element content)
		{
			var items = new List<ToolbarItem>();
			for (var page = content as Page; page != null; page = page is IPageContainer<Page> c ? c.CurrentPage : null)
				items.AddRange(page.ToolbarItems);
			return items;
		}

		internal static string Render(Platform platform)
		{
			var lines = new List<string>();
			var content = Content(platform);
			if (content == null) return "(no page)";
			var leaf = content is Page p ? Platform.Leaf(p) : null;
			bool popup = Platform.Popups().Contains(content);
			lines.Add((popup ? "popup: " : "page: ") + (string.IsNullOrEmpty(leaf?.Title) ? content is Page pg ? Platform.Leaf(pg).GetType().Name : "" : leaf.Title));
			if (leaf != null && platform.BusyPages.Contains(leaf)) lines.Add("busy");
			var toolbar = Toolbar(content).Select(t => t.Text).ToList();
			if (toolbar.Count > 0) lines.Add("toolbar: " + string.Join(" | ", toolbar));

			var drawn = Drawn(content).ToList();
			Cell currentRow = null;
			foreach (var (element, row) in drawn)
			{
				if (row != null)
				{
					if (row == currentRow) continue;
					currentRow = row;
					var inside = drawn.Where(d => d.row == row && d.element != row).Select(d => d.element);
					var list = row.Parent as ListView;
					bool header = list != null && list.IsGroupingEnabled && Platform.Rows(list).Any(r => r.cell == row && r.index == -1);
					lines.Add((header ? "group: " : "row: ") + Row(platform, row, inside));
					continue;
				}
				var line = Line(platform, element);
				if (line != null) lines.Add(line);
			}

			foreach (var dialog in platform.Dialogs)
				lines.Add(DialogLine(dialog));
			return string.Join("\n", lines);
		}

		static string DialogLine(Platform.Dialog dialog)
		{
			string Buttons(params string[] names) => string.Join(" ", names.Where(n => n != null).Select(n => "[" + n + "]"));
			switch (dialog.Arguments)
			{
				case AlertArguments a: return "alert: " + a.Title + " | " + a.Message + " | " + Buttons(a.Accept, a.Cancel);
				case ActionSheetArguments s: return "actions: " + s.Title + " | " + Buttons(new[] { s.Destruction }.Concat(s.Buttons ?? new string[0]).Concat(new[] { s.Cancel }).ToArray());
				case PromptArguments pr: return "prompt: " + pr.Title + " | " + pr.Message + " | \"" + pr.Placeholder + "\" = " + dialog.Input + " | " + Buttons(pr.Accept, pr.Cancel);
			}
			return "dialog";
		}

		/// <summary>The drawn elements showing TEXT: exact first, then ignoring case, then containing it.</summary>
		internal static List<(Element element, Cell row)> Find(Platform platform, string text, Func<Element, bool> filter = null)
		{
			var drawn = Drawn(Content(platform)).Where(d => filter == null || filter(d.element)).ToList();
			var comparisons = new Func<string, bool>[]
			{
				n => n.Trim() == text,
				n => string.Equals(n.Trim(), text, StringComparison.OrdinalIgnoreCase),
				n => n.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0,
			};
			foreach (var match in comparisons)
			{
				var found = drawn.Where(d => Names(platform, d.element).Any(n => n != null && match(n))).ToList();
				if (found.Count > 0) return found;
			}
			return new List<(Element, Cell)>();
		}
	}
}
