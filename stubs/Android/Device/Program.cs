// The device: a console program that starts an app's MainActivity on the Android stand-in (create,
// start, resume) and then takes one command a line from standard input:
//   show                      the top popup or page as text (labels, buttons, entries, switches,
//                             list rows, images by source, open alert)
//   tap TEXT                  the element, list row, toolbar item or alert button showing TEXT
//                             ("TEXT"#N for the Nth of several showing it)
//   longpress TEXT            a touch held 800 ms on what shows TEXT
//   swipe left|right TEXT     a horizontal drag of 200 px over what shows TEXT
//   type FIELD TEXT           FIELD: an entry's placeholder or text ("quoted" if it has spaces;
//                             "FIELD"#N for the Nth of several showing it, e.g. ""#2 for the second empty one)
//   enter                     the keyboard's action key on the focused field
//   back                      the back key
//   scan CODE                 a barcode read by DataWedge (Zebra), sent as the app's profile says
//                             (\r and \n in CODE stand for the line breaks a scanner may append)
//   cipherlab CODE            a barcode read by the CipherLab reader
//   wait MS, sleep, resume    time passes; the app goes to the background; it comes back
//   printer                   what the paired Bluetooth printers received
//   camera CODE               the camera scanner on the screen decodes CODE
//   draw                      a stroke drawn across the signature pad on the screen
//   theme dark|light          the system's night mode; background: the page's colour; logcat: the log
//   web link URL | web call NAME.METHOD DATA
//   quit
// Options: --data DIR (the app's files folder), --server URL (SERVICE_URL), --app PATH.dll (the app;
// else this folder's assemblies), --activity TYPE, --sdk N, --printer NAME, --theme dark|light,
// --settle MS, --echo-log, --sentinel TEXT (printed after each answer, for a driving program).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;

namespace AndroidDevice
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			var options = DeviceOptions.Parse(args, out var app, out var activity, out var sentinel);
			var folder = app != null ? Path.GetDirectoryName(Path.GetFullPath(app)) : AppContext.BaseDirectory;
			AssemblyLoadContext.Default.Resolving += (context, name) =>
			{
				var file = Path.Combine(folder, name.Name + ".dll");
				return File.Exists(file) ? context.LoadFromAssemblyPath(file) : null;
			};
			Type type;
			if (activity != null) type = Type.GetType(activity, true);
			else
			{
				var files = app != null ? new[] { Path.GetFullPath(app) } : Directory.GetFiles(folder, "*.dll");
				var assemblies = files.Select(f => { try { return AssemblyLoadContext.Default.LoadFromAssemblyPath(f); } catch (BadImageFormatException) { return null; } }).Where(a => a != null);
				type = DeviceHost.FindLauncher(assemblies) ?? throw new ArgumentException("no MainLauncher activity found; give --app or --activity");
			}

			using (var device = new DeviceHost(options))
			{
				device.Launch(type);
				if (sentinel != null) Console.WriteLine(sentinel);
				string line;
				while ((line = Console.ReadLine()) != null)
				{
					var answer = device.Execute(line);
					if (answer.Length > 0) Console.WriteLine(answer);
					if (sentinel != null) Console.WriteLine(sentinel);
					if (line.Trim() == "quit") break;
				}
			}
			return 0;
		}
	}
}
