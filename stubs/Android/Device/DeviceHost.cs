// Stand-in for the device: the app's main thread and lifecycle, DataWedge, the CipherLab reader, printers, touches.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;
using Com.Cipherlab.Barcode;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using AView = Android.Views.View;
using View = Xamarin.Forms.View;
using Application = Android.App.Application;

namespace AndroidDevice
{
	/// <summary>A command the device cannot carry out (nothing shows that text, no field has focus...).</summary>
	public sealed class DeviceException : Exception
	{
		public DeviceException(string message) : base(message) { }
	}

	/// <summary>
	/// The device: the app's main thread (Android's main looper), the launcher that starts the app's
	/// activity, DataWedge and the CipherLab reader service, paired printers, and the touches and keys
	/// the commands make. One device runs in a process at a time (Android's and Forms' state is static).
	/// </summary>
	public sealed class DeviceHost : IDisposable
	{
		readonly DeviceOptions options;
		readonly Looper looper;
		readonly Handler handler;
		readonly Thread mainThread;
		Type activityType;
		Activity activity;
		UiMode createdUiMode;
		bool background, finished;
		Exception crash;
		string dataWedgeAction;
		bool keystrokeOutput = true;

		public DeviceHost(DeviceOptions options)
		{
			this.options = options ?? new DeviceOptions();
			Android.Util.Log.Echo = this.options.EchoLog;
			lock (Android.Util.Log.Lines) Android.Util.Log.Lines.Clear();
			lock (Context.Receivers) Context.Receivers.Clear();
			AView.FocusedView = null;
			ReaderManager.Instance = null;
			Context.FilesPath = this.options.DataDir ?? Path.Combine(Path.GetTempPath(), "android-device-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Context.FilesPath);
			if (this.options.ServerUrl != null) Environment.SetEnvironmentVariable("SERVICE_URL", this.options.ServerUrl);
			Build.VERSION.SdkInt = (BuildVersionCodes)this.options.Sdk;
			Context.SystemResources.Configuration.UiMode = this.options.Theme == "dark" ? UiMode.NightYes : UiMode.NightNo;
			BluetoothAdapter.Paired.Clear();
			for (int i = 0; i < this.options.Printers.Count; i++)
				BluetoothAdapter.Paired.Add(new BluetoothDevice(this.options.Printers[i], $"00:11:22:33:44:{i:X2}"));

			Looper created = null;
			using (var ready = new ManualResetEventSlim())
			{
				mainThread = new Thread(() =>
				{
					Looper.PrepareMainLooper();
					created = Looper.MainLooper;
					ready.Set();
					Looper.Loop();
				}) { IsBackground = true, Name = "main" };
				mainThread.Start();
				ready.Wait();
			}
			looper = created;
			handler = new Handler(looper);
			looper.Crashed += e => crash = crash ?? e;
			Application.Context.RegisterReceiver(new DataWedge(this), new IntentFilter("com.symbol.datawedge.api.ACTION"));
		}

		/// <summary>The activity class marked MainLauncher in the given assemblies.</summary>
		public static Type FindLauncher(IEnumerable<Assembly> assemblies)
			=> assemblies.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
				.FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);

		/// <summary>Installs the app (its manifest names package and label) and starts its activity.</summary>
		public void Launch(Type activityType)
		{
			this.activityType = activityType;
			LoadReferences(activityType.Assembly, new HashSet<string>());
			var manifest = activityType.Assembly.GetManifestResourceStream("AndroidManifest.xml");
			XNamespace android = "http://schemas.android.com/apk/res/android";
			var doc = manifest != null ? XDocument.Load(manifest) : null;
			Context.Package = (string)doc?.Root?.Attribute("package") ?? activityType.Namespace.ToLowerInvariant();
			Context.VersionName = (string)doc?.Root?.Attribute(android + "versionName") ?? activityType.Assembly.GetName().Version.ToString();
			Context.Label = (string)doc?.Root?.Element("application")?.Attribute(android + "label") ?? activityType.GetCustomAttribute<ActivityAttribute>()?.Label ?? Context.Package;
			// Install grants what the manifest asks for, except, from API 23, the dangerous permissions the app must request.
			var dangerous = new[] { Android.Manifest.Permission.Camera, Android.Manifest.Permission.ReadExternalStorage, Android.Manifest.Permission.WriteExternalStorage };
			lock (Context.GrantedPermissions)
			{
				Context.DeclaredPermissions.Clear();
				Context.GrantedPermissions.Clear();
				foreach (var name in doc?.Root?.Elements("uses-permission").Select(e => (string)e.Attribute(android + "name")) ?? Enumerable.Empty<string>())
				{
					Context.DeclaredPermissions.Add(name);
					if (options.Sdk < 23 || !dangerous.Contains(name)) Context.GrantedPermissions.Add(name);
				}
				// What the user granted before stays granted.
				if (File.Exists(Context.GrantsFile)) Context.GrantedPermissions.UnionWith(File.ReadAllLines(Context.GrantsFile).Where(Context.DeclaredPermissions.Contains));
			}
			StartActivity();
		}

		/// <summary>Android loads every assembly of the app's package; here those the activity's assembly references.</summary>
		static void LoadReferences(Assembly assembly, HashSet<string> seen)
		{
			foreach (var name in assembly.GetReferencedAssemblies())
			{
				if (!seen.Add(name.Name)) continue;
				try { LoadReferences(Assembly.Load(name), seen); } catch (FileNotFoundException) { }
			}
		}

		void StartActivity()
		{
			OnMain(() =>
			{
				activity = (Activity)Activator.CreateInstance(activityType);
				activity.Finished += () => handler.Post(() =>
				{
					activity.PerformPause();
					activity.PerformStop();
					activity.PerformDestroy();
					finished = true;
				});
				finished = background = false;
				createdUiMode = Context.SystemResources.Configuration.UiMode;
				activity.PerformCreate(null);
				activity.PerformStart();
				activity.PerformResume();
				return "";
			});
			Settle();
		}

		Platform Platform => (activity as FormsAppCompatActivity)?.Platform ?? throw new DeviceException("the activity shows no Xamarin.Forms application");

		/// <summary>Runs on the main thread and waits for it; an exception the app throws there crashes it.</summary>
		T OnMain<T>(Func<T> work)
		{
			// Once the app has crashed, every later command is refused. Android instead ends the
			// process, and the app can be started again from the launcher.
			if (crash != null) throw new DeviceException("the app has crashed: " + crash.Message);
			T result = default;
			Exception failed = null;
			using (var done = new ManualResetEventSlim())
			{
				handler.Post(() =>
				{
					// Android draws a page as it is added (its Appearing runs then), so no command finds one undrawn.
					try { (activity as FormsAppCompatActivity)?.Platform?.Frame(); result = work(); }
					catch (DeviceException e) { failed = e; }
					catch (Exception e) { failed = new DeviceException("the app crashed: " + e.Message); crash = e; Android.Util.Log.Write('E', "AndroidRuntime", "FATAL EXCEPTION: main\n" + e); }
					finally { done.Set(); }
				});
				// The app is judged not responding only after 60 s on the main thread, unlike
				// Android, whose input dispatch gives up after about 5 s.
				if (!done.Wait(TimeSpan.FromSeconds(60))) throw new DeviceException("the app is not responding (main thread busy)");
			}
			if (failed != null) throw failed;
			return result;
		}

		/// <summary>Waits until the main thread has been quiet for the settle time (at most 30 s).</summary>
		public void Settle()
		{
			var limit = DateTime.UtcNow.AddSeconds(30);
			while (DateTime.UtcNow < limit && crash == null)
			{
				Thread.Sleep(20);
				if (looper.Pending == 0 && DateTime.UtcNow.Ticks - looper.LastWork >= TimeSpan.TicksPerMillisecond * options.SettleMs) break;
			}
		}

		/// <summary>Carries out one command line and returns what the device answers.</summary>
		public string Execute(string line)
		{
			line = line.Trim();
			int space = line.IndexOf(' ');
			string verb = space < 0 ? line : line.Substring(0, space), rest = space < 0 ? "" : line.Substring(space + 1).Trim();
			try
			{
				string answer = Command(verb.ToLowerInvariant(), rest);
				if (verb != "show" && verb != "background" && verb != "printer" && verb != "logcat" && verb != "quit") Settle();
				return answer;
			}
			catch (DeviceException e)
			{
				return "error: " + e.Message;
			}
		}

		string Command(string verb, string rest)
		{
			switch (verb)
			{
				case "": return "";
				case "show":
					if (crash != null) return "app crashed: " + crash.GetType().Name + ": " + crash.Message;
					if (finished) return "(home screen: the app is closed)";
					if (background) return "(home screen: the app is in the background)";
					return OnMain(() => Screen.Render(Platform));
				case "tap": return OnMain(() => Tap(rest));
				case "longpress": return Gesture(rest, "long press");
				case "swipe":
					var parts = rest.Split(new[] { ' ' }, 2);
					if (parts.Length < 2 || (parts[0] != "left" && parts[0] != "right")) throw new DeviceException("usage: swipe left|right TEXT");
					return Gesture(parts[1], "swipe " + parts[0]);
				case "type": return OnMain(() => Type(rest));
				case "enter": return OnMain(Enter);
				case "back": return OnMain(Back);
				case "scan": return Scan(rest.Replace("\\r", "\r").Replace("\\n", "\n"));
				case "cipherlab":
					return ReaderManager.Instance != null && ReaderManager.Instance.Decode(rest) ? "decoded " + rest : "error: the CipherLab reader has no callback from the app";
				case "wait":
					Thread.Sleep(int.Parse(rest));
					return "";
				case "sleep":
					if (finished || background) return "";
					OnMain(() => { activity.PerformPause(); activity.PerformStop(); return ""; });
					background = true;
					return "";
				case "resume":
					if (finished) { StartActivity(); return ""; }
					if (!background) return "";
					// A night mode changed while it was away recreates an activity that does not handle UiMode itself.
					if (createdUiMode != Context.SystemResources.Configuration.UiMode && (activityType.GetCustomAttribute<ActivityAttribute>().ConfigurationChanges & Android.Content.PM.ConfigChanges.UiMode) == 0)
					{
						OnMain(() => { activity.PerformDestroy(); return ""; });
						StartActivity();
						return "";
					}
					background = false;
					OnMain(() => { activity.PerformRestart(); activity.PerformStart(); activity.PerformResume(); return ""; });
					return "";
				case "theme":
					Context.SystemResources.Configuration.UiMode = rest == "dark" ? UiMode.NightYes : UiMode.NightNo;
					return "";
				case "background":
					return OnMain(() => Screen.Content(Platform) is Page page ? "background: " + Platform.Leaf(page).BackgroundColor.ToHex() : "background: none");
				case "printer": return Printers();
				case "camera": return OnMain(() => Camera(rest));
				case "draw": return OnMain(Draw);
				case "logcat":
					lock (Android.Util.Log.Lines) return string.Join("\n", Android.Util.Log.Lines);
				case "web": return OnMain(() => Web(rest));
				case "quit": return "";
			}
			throw new DeviceException("unknown command " + verb);
		}

		void Running()
		{
			if (finished || background) throw new DeviceException("the app is not in front");
		}

		string Tap(string text)
		{
			Running();
			// "TEXT"#N: the Nth of the elements showing TEXT, top to bottom
			int nth = 1;
			var m = System.Text.RegularExpressions.Regex.Match(text, "^\"(.*)\"#(\\d+)$");
			if (m.Success) { text = m.Groups[1].Value; nth = Math.Max(1, int.Parse(m.Groups[2].Value)); }
			var platform = Platform;
			var dialog = platform.Dialogs.LastOrDefault();
			if (dialog != null) return TapDialog(platform, dialog, text);

			var content = Screen.Content(platform);
			var item = Screen.Toolbar(content).FirstOrDefault(t => string.Equals(t.Text, text, StringComparison.OrdinalIgnoreCase));
			if (item != null)
			{
				((IMenuItemController)item).Activate();
				return "tapped toolbar " + item.Text;
			}

			var target = First(platform, text, nth);
			for (Element e = Beneath(target.element); e != null && e != content.Parent; e = e.Parent)
			{
				// A later sibling laid over it with a tap gesture takes the touch first.
				// (In a grid only one filling its cell: an end-aligned checkbox does not lie over the row's text.)
				var cover = Overlapping(e).FirstOrDefault(o => o.GestureRecognizers.OfType<TapGestureRecognizer>().Any()
					&& (e.Parent is AbsoluteLayout ? Covers(o, (View)e) : (o.HorizontalOptions.Alignment == LayoutAlignment.Fill && o.VerticalOptions.Alignment == LayoutAlignment.Fill))
					&& ((Layout<View>)e.Parent).Children.IndexOf(o) > ((Layout<View>)e.Parent).Children.IndexOf((View)e));
				if (cover != null)
				{
					foreach (var tap in cover.GestureRecognizers.OfType<TapGestureRecognizer>().ToList()) tap.SendTapped(cover);
					return "tapped " + Describe(cover);
				}
				if (e is VisualElement v)
				{
					var view = platform.GetRenderer(v)?.View;
					if (view != null && Touch(view, MotionEventActions.Down, 100))
					{
						Touch(view, MotionEventActions.Up, 100);
						return "tapped " + Describe(e);
					}
					if (!v.IsEnabled) return "tapped " + Describe(e) + ": it is disabled";
				}
				switch (e)
				{
					case IButtonController button when e is Button || e is ImageButton:
						button.SendPressed();
						button.SendReleased();
						button.SendClicked();
						return "tapped " + Describe(e);
					case Entry _:
					case Editor _:
					case SearchBar _:
						Focus(platform, (VisualElement)e);
						return "focused " + Describe(e);
					case Switch sw:
						sw.IsToggled = !sw.IsToggled;
						return "switched " + (sw.IsToggled ? "on" : "off");
					case CheckBox cb:
						cb.IsChecked = !cb.IsChecked;
						return "checked " + (cb.IsChecked ? "on" : "off");
					case View view when view.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
						foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList()) tap.SendTapped(view);
						return "tapped " + Describe(e);
					case Cell cell when cell.Parent is ListView list:
						var row = Platform.Rows(list).FirstOrDefault(r => r.cell == cell || (r.cell.BindingContext != null && r.cell.BindingContext == cell.BindingContext));
						// a recycling list's fresh cells may not have their item yet: find the row by the item
						if (row.cell == null && !list.IsGroupingEnabled) row = (cell, -1, list.ItemsSource.Cast<object>().ToList().IndexOf(cell.BindingContext));
						if (row.group < 0) list.NotifyRowTapped(row.index, cell);
						else if (row.index >= 0) list.NotifyRowTapped(row.group, row.index, cell);
						return "tapped row " + text;
				}
			}
			return "tapped " + Describe(target.element) + ": nothing took the tap";
		}

		string TapDialog(Platform platform, Platform.Dialog dialog, string text)
		{
			bool Is(string name) => name != null && string.Equals(name, text, StringComparison.OrdinalIgnoreCase);
			switch (dialog.Arguments)
			{
				case AlertArguments a when Is(a.Accept) || Is(a.Cancel):
					platform.Dialogs.Remove(dialog);
					a.SetResult(Is(a.Accept));
					return "tapped " + text;
				case ActionSheetArguments s:
					var chosen = new[] { s.Destruction, s.Cancel }.Concat(s.Buttons ?? Array.Empty<string>()).FirstOrDefault(Is);
					if (chosen == null) break;
					platform.Dialogs.Remove(dialog);
					s.SetResult(chosen);
					return "tapped " + chosen;
				case PromptArguments p when Is(p.Accept) || Is(p.Cancel):
					platform.Dialogs.Remove(dialog);
					p.SetResult(Is(p.Accept) ? dialog.Input : null);
					return "tapped " + text;
			}
			throw new DeviceException("the dialog has no button " + text);
		}

		static (Element element, Cell row) First(Platform platform, string text, int nth = 1)
		{
			var found = Screen.Find(platform, text);
			if (found.Count == 0) throw new DeviceException("nothing on the screen shows " + text);
			return found[Math.Min(nth, found.Count) - 1];
		}

		/// <summary>A touch on an input-transparent view falls to a view under it that fills their absolute layout (a tile's gesture frame).</summary>
		static Element Beneath(Element target)
		{
			if (!(target is VisualElement t && t.InputTransparent)) return target;
			for (Element e = target; e.Parent is Layout layout; e = layout)
			{
				var children = ((IElementController)layout).LogicalChildren.ToList();
				// in a grid, a later child covering the view's cells lies over it (a row's tap overlay)
				for (int i = children.Count - 1; layout is Grid && i > children.IndexOf(e); i--)
					if (children[i] is View v && v.IsVisible && !v.InputTransparent
						&& Grid.GetRow(v) <= Grid.GetRow(e) && Grid.GetRow(e) < Grid.GetRow(v) + Grid.GetRowSpan(v)
						&& Grid.GetColumn(v) <= Grid.GetColumn(e) && Grid.GetColumn(e) < Grid.GetColumn(v) + Grid.GetColumnSpan(v))
						return v;
				for (int i = children.IndexOf(e) - 1; i >= 0; i--)
					if (children[i] is View v && v.IsVisible && !v.InputTransparent && layout is AbsoluteLayout && !((v is Label || v is BoxView) && v.GestureRecognizers.Count == 0)
						&& AbsoluteLayout.GetLayoutFlags(v) == AbsoluteLayoutFlags.All && AbsoluteLayout.GetLayoutBounds(v).Size == new Size(1, 1))
						return v;
				// a layout with its own gestures takes the touch its transparent children let through
				if (layout.GestureRecognizers.Count > 0) return target;
			}
			return target;
		}

		/// <summary>Whether o lies over all of e in their absolute layout (taken as screen-sized): where o leaves part of e bare, the touch on e's visible part is e's.</summary>
		static bool Covers(View o, View e)
		{
			var screen = Device.Info.ScaledScreenSize;
			Rectangle Area(View v)
			{
				var b = AbsoluteLayout.GetLayoutBounds(v);
				var f = AbsoluteLayout.GetLayoutFlags(v);
				double w = b.Width < 0 ? 0 : f.HasFlag(AbsoluteLayoutFlags.WidthProportional) ? b.Width * screen.Width : b.Width;
				double h = b.Height < 0 ? 0 : f.HasFlag(AbsoluteLayoutFlags.HeightProportional) ? b.Height * screen.Height : b.Height;
				return new Rectangle(f.HasFlag(AbsoluteLayoutFlags.XProportional) ? b.X * (screen.Width - w) : b.X, f.HasFlag(AbsoluteLayoutFlags.YProportional) ? b.Y * (screen.Height - h) : b.Y, w, h);
			}
			var a = Area(o);
			var r = Area(e);
			return a.Left <= r.Left && a.Top <= r.Top && a.Right >= r.Right && a.Bottom >= r.Bottom;
		}

		/// <summary>
		/// The views laid over or under e in its parent (a Grid's sharing a cell, an AbsoluteLayout's),
		/// topmost first: a touch that e's branch does not take goes on to them, as Android dispatches it.
		/// </summary>
		static IEnumerable<View> Overlapping(Element e)
		{
			if (!(e is View v) || !(e.Parent is Grid || e.Parent is AbsoluteLayout)) return Enumerable.Empty<View>();
			bool Overlap(int a, int an, int b, int bn) => a < b + bn && b < a + an;
			return Enumerable.Reverse(((Layout<View>)e.Parent).Children).Where(o => o != v && o.IsVisible && !o.InputTransparent
				&& (e.Parent is AbsoluteLayout || (Overlap(Grid.GetRow(v), Grid.GetRowSpan(v), Grid.GetRow(o), Grid.GetRowSpan(o))
					&& Overlap(Grid.GetColumn(v), Grid.GetColumnSpan(v), Grid.GetColumn(o), Grid.GetColumnSpan(o))))).ToList();
		}

		/// <summary>The camera sees a barcode: the scanner view on the screen gets it as its decoded result, as ZXing's camera renderer hands it on.</summary>
		string Camera(string code)
		{
			Running();
			// The scan result carries only the text: raw bytes and result points are null, unlike
			// a real ZXing decode, which fills them in.
			var view = Platform.Tree(Screen.Content(Platform)).FirstOrDefault(e => e.GetType().GetMethod("RaiseScanResult") != null);
			if (view == null) throw new DeviceException("no camera scanner is on the screen");
			var raise = view.GetType().GetMethod("RaiseScanResult");
			var ctor = raise.GetParameters()[0].ParameterType.GetConstructors().First(c => c.GetParameters().Length == 4);
			raise.Invoke(view, new[] { ctor.Invoke(new[] { code, null, null, Enum.ToObject(ctor.GetParameters()[3].ParameterType, 0) }) });
			return "camera saw " + code;
		}

		/// <summary>A finger drawn across the signature pad showing: its renderer hands the pad the stroke's points.</summary>
		string Draw()
		{
			Running();
			var pad = Screen.Drawn(Screen.Content(Platform)).Select(d => d.element).FirstOrDefault(e => e.GetType().Name == "SignaturePadView")
				?? throw new DeviceException("no signature pad on the screen");
			var strokes = pad.GetType().GetProperty("Strokes");
			var drawn = ((IEnumerable<IEnumerable<Xamarin.Forms.Point>>)strokes.GetValue(pad)).ToList();
			// The stroke is always the same three points, whatever the pad's size. A real finger
			// gives many points along its path.
			drawn.Add(new[] { new Xamarin.Forms.Point(20, 60), new Xamarin.Forms.Point(60, 20), new Xamarin.Forms.Point(100, 60) });
			strokes.SetValue(pad, drawn);
			return "drew on the signature pad";
		}

		static string Describe(Element e) => e.GetType().Name + (e is Button b ? " " + b.Text : e is Label l ? " " + Screen.LabelText(l) : "");

		static long downTime;

		static bool Touch(AView view, MotionEventActions action, float x)
		{
			long now = Looper.Now;
			if (action == MotionEventActions.Down) downTime = now;
			// Every touch lands at y 100, and only x varies between calls. Android gives each
			// event the finger's real position.
			return view.DispatchTouchEvent(MotionEvent.Obtain(downTime, now, action, x, 100, 0));
		}

		/// <summary>Long press and swipes go to the view that takes the touch (its renderer's touch handling), or a swipe gesture recognizer.</summary>
		string Gesture(string text, string gesture)
		{
			var view = OnMain(() =>
			{
				Running();
				var platform = Platform;
				var target = First(platform, text);
				var content = Screen.Content(platform);
				for (Element e = Beneath(target.element); e != null && e != content.Parent; e = e.Parent)
				{
					var v = e is VisualElement ve ? platform.GetRenderer(ve)?.View : null;
					float start = gesture == "swipe right" ? 100 : 300;
					if (v != null && Touch(v, MotionEventActions.Down, start)) return v;
					if (gesture.StartsWith("swipe") && e is View fv)
					{
						var direction = gesture == "swipe left" ? SwipeDirection.Left : SwipeDirection.Right;
						foreach (var swipe in fv.GestureRecognizers.OfType<SwipeGestureRecognizer>().Where(s => s.Direction.HasFlag(direction)).ToList())
						{
							((ISwipeGestureController)swipe).SendSwipe(fv, direction == SwipeDirection.Left ? -200 : 200, 0);
							((ISwipeGestureController)swipe).DetectSwipe(fv, direction);
							return (AView)null;
						}
					}
					foreach (var under in Overlapping(e))
					{
						var ov = platform.GetRenderer(under)?.View;
						if (ov != null && Touch(ov, MotionEventActions.Down, start)) return ov;
					}
				}
				throw new DeviceException("nothing under " + text + " takes a " + gesture);
			});
			if (view == null) return gesture + " " + text;
			if (gesture == "long press")
			{
				Thread.Sleep(800);
				OnMain(() => Touch(view, MotionEventActions.Up, 100));
			}
			else
			{
				float end = gesture == "swipe right" ? 300 : 100;
				OnMain(() => { Touch(view, MotionEventActions.Move, (200 + end) / 2); Touch(view, MotionEventActions.Move, end); return Touch(view, MotionEventActions.Up, end); });
			}
			return gesture + " " + text;
		}

		static void Focus(Platform platform, VisualElement element)
		{
			if (!(Screen.NativeView(platform, element) is TextView control && control.RequestFocus())) element.Focus();
		}

		/// <summary>type FIELD TEXT: FIELD is a field's placeholder or text ("quoted" when it has spaces, else the longest words that name one).</summary>
		string Type(string rest)
		{
			Running();
			var platform = Platform;
			var dialog = platform.Dialogs.LastOrDefault();
			string field, text;
			int nth = 1;
			if (rest.StartsWith("\""))
			{
				int end = rest.IndexOf('"', 1);
				if (end < 0) throw new DeviceException("unclosed quote");
				field = rest.Substring(1, end - 1);
				text = rest.Substring(end + 1);
				// "FIELD"#N: the Nth of the fields showing FIELD, top to bottom
				var m = System.Text.RegularExpressions.Regex.Match(text, @"^#(\d+)");
				if (m.Success) { nth = Math.Max(1, int.Parse(m.Groups[1].Value)); text = text.Substring(m.Length); }
				text = text.TrimStart();
			}
			else
			{
				var words = rest.Split(' ');
				int n = words.Length;
				bool Names(string f) => dialog?.Arguments is PromptArguments p ? f == (p.Placeholder ?? "") || f == dialog.Input : Screen.Find(platform, f, IsField).Count > 0;
				while (n > 0 && !Names(string.Join(" ", words.Take(n)))) n--;
				if (n == 0) n = 1;
				field = string.Join(" ", words.Take(n));
				text = string.Join(" ", words.Skip(n));
			}
			if (dialog?.Arguments is PromptArguments)
			{
				dialog.Input = text;
				return "typed " + text;
			}
			var found = Screen.Find(platform, field, IsField);
			if (found.Count == 0) throw new DeviceException("no field shows " + field);
			var element = (InputView)found[Math.Min(nth, found.Count) - 1].element;
			if (!element.IsEnabled || element.IsReadOnly) throw new DeviceException("the field " + field + " takes no input");
			Focus(platform, element);
			if (AView.FocusedView is TextView edit && Screen.NativeView(platform, element) == edit)
				edit.Type(text);
			else
				((IElementController)element).SetValueFromRenderer(InputView.TextProperty, text);
			return "typed " + text;
		}

		static bool IsField(Element e) => e is Entry || e is Editor || e is SearchBar;

		string Enter()
		{
			Running();
			var platform = Platform;
			if (platform.Dialogs.LastOrDefault() is Platform.Dialog d && d.Arguments is PromptArguments p)
				return TapDialog(platform, d, p.Accept);
			if (AView.FocusedView is TextView edit)
			{
				edit.PressEditorAction();
				return "enter";
			}
			var focused = Screen.Drawn(Screen.Content(platform)).Select(x => x.element).OfType<Entry>().FirstOrDefault(x => x.IsFocused);
			if (focused == null) throw new DeviceException("no field has focus");
			((IEntryController)focused).SendCompleted();
			return "enter";
		}

		string Back()
		{
			if (finished || background) return "";
			var platform = Platform;
			var dialog = platform.Dialogs.LastOrDefault();
			if (dialog != null)
			{
				platform.Dialogs.Remove(dialog);
				switch (dialog.Arguments)
				{
					case AlertArguments a: a.SetResult(false); break;
					case ActionSheetArguments s: s.SetResult(s.Cancel); break;
					case PromptArguments p: p.SetResult(null); break;
				}
				return "dialog closed";
			}
			activity.OnBackPressed();
			return "back";
		}

		/// <summary>DataWedge on a Zebra device: it keeps the profile the app configures and sends each scan as that profile says.</summary>
		sealed class DataWedge : BroadcastReceiver
		{
			readonly DeviceHost device;
			public DataWedge(DeviceHost device) { this.device = device; }

			public override void OnReceive(Context context, Intent intent)
			{
				// Only a SET_CONFIG bundle is read. Other DataWedge API extras sent with this
				// action, such as a soft scan trigger, change nothing here, whereas DataWedge acts
				// on them.
				var plugin = intent.GetBundleExtra("com.symbol.datawedge.api.SET_CONFIG")?.GetBundle("PLUGIN_CONFIG");
				var parameters = plugin?.GetBundle("PARAM_LIST");
				switch (plugin?.GetString("PLUGIN_NAME"))
				{
					case "INTENT":
						// Only the enable flag and the action are kept. intent_category and
						// intent_delivery are ignored, so a scan always goes out as a broadcast,
						// whereas DataWedge can also deliver it by starting an activity or a
						// service.
						device.dataWedgeAction = parameters?.GetString("intent_output_enabled") == "true" ? parameters.GetString("intent_action") : null;
						break;
					case "KEYSTROKE":
						device.keystrokeOutput = parameters?.GetString("keystroke_output_enabled") != "false";
						break;
				}
			}
		}

		string Scan(string code)
		{
			if (dataWedgeAction != null)
			{
				// The label type is always CODE128 whatever the code, unlike DataWedge, which
				// reports the symbology it decoded.
				var intent = new Intent(dataWedgeAction)
					.PutExtra("com.symbol.datawedge.source", "scanner")
					.PutExtra("com.symbol.datawedge.data_string", code)
					.PutExtra("com.symbol.datawedge.label_type", "LABEL-TYPE-CODE128");
				Application.Context.SendBroadcast(intent);
				return "scanned " + code;
			}
			if (!keystrokeOutput) return "scanned " + code + ": DataWedge sends it nowhere";
			return OnMain(() =>
			{
				if (!(AView.FocusedView is TextView edit)) return "scanned " + code + ": no field has focus";
				edit.Type(code);
				// Enter always follows the keystrokes here. DataWedge sends it only when the
				// profile's data formatting asks for it.
				edit.PressEditorAction();
				return "scanned " + code + " as keystrokes";
			});
		}

		static string Printers()
		{
			var text = new StringBuilder();
			foreach (var printer in BluetoothAdapter.Paired)
			{
				byte[] bytes;
				lock (printer.Received) bytes = printer.Received.ToArray();
				text.Append("printer ").Append(printer.Name).Append(": ").Append(bytes.Length).Append(" bytes\n");
				foreach (char c in Encoding.UTF8.GetString(bytes))
					text.Append(c == '\n' || c == '\t' || c >= ' ' ? c.ToString() : c == '\r' ? "" : $"\\x{(int)c:X2}");
				if (bytes.Length > 0) text.Append('\n');
			}
			return text.Length == 0 ? "no printer is paired" : text.ToString().TrimEnd('\n');
		}

		/// <summary>web link URL (the page follows a link) or web call NAME.METHOD DATA (the page's script calls an interface).</summary>
		string Web(string rest)
		{
			Running();
			var platform = Platform;
			var web = Screen.Drawn(Screen.Content(platform)).Select(d => Screen.NativeView(platform, d.element)).OfType<Android.Webkit.WebView>().FirstOrDefault();
			if (web == null) throw new DeviceException("no web view is shown");
			var parts = rest.Split(new[] { ' ' }, 3);
			if (parts[0] == "link" && parts.Length > 1) { web.FollowLink(parts[1]); return "followed " + parts[1]; }
			if (parts[0] == "call" && parts.Length > 1)
			{
				var dot = parts[1].IndexOf('.');
				if (dot < 0 || !web.CallInterface(parts[1].Substring(0, dot), parts[1].Substring(dot + 1), parts.Length > 2 ? parts[2] : ""))
					throw new DeviceException("the page has no interface " + parts[1]);
				return "called " + parts[1];
			}
			if (parts[0] == "scripts") return string.Join("\n", web.Scripts);
			throw new DeviceException("usage: web link URL | web call NAME.METHOD DATA | web scripts");
		}

		public void Dispose()
		{
			try
			{
				if (activity != null && !finished && crash == null)
					OnMain(() => { if (!background) { activity.PerformPause(); activity.PerformStop(); } activity.PerformDestroy(); return ""; });
			}
			catch (DeviceException) { }
			looper.Quit();
			mainThread.Join(5000);
		}
	}
}
