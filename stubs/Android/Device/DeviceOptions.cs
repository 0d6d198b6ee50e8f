// Stand-in for the device: how it is set up before the app starts (data folder, server, API level, printers, theme).
using System.Collections.Generic;

namespace AndroidDevice
{
	/// <summary>How the device is set up before the app starts (the command line's options).</summary>
	public sealed class DeviceOptions
	{
		/// <summary>--data: the app's files folder (Context.FilesDir).</summary>
		public string DataDir { get; set; }
		/// <summary>--server: the supplier's server, given to the app as SERVICE_URL.</summary>
		public string ServerUrl { get; set; }
		/// <summary>--sdk: the API level the device reports (Build.VERSION.SdkInt).</summary>
		public int Sdk { get; set; } = 30;
		/// <summary>--printer: names of paired Bluetooth printers.</summary>
		public List<string> Printers { get; } = new List<string>();
		/// <summary>--theme: dark or light.</summary>
		public string Theme { get; set; } = "light";
		/// <summary>--settle: how long the main thread must stay quiet before a command's answer is read.</summary>
		public int SettleMs { get; set; } = 200;
		/// <summary>--echo-log: copy logcat to standard error.</summary>
		public bool EchoLog { get; set; }

		internal static DeviceOptions Parse(string[] args, out string app, out string activity, out string sentinel)
		{
			var o = new DeviceOptions();
			app = activity = sentinel = null;
			for (int i = 0; i < args.Length; i++)
			{
				string Next() => ++i < args.Length ? args[i] : throw new System.ArgumentException("missing value for " + args[i - 1]);
				switch (args[i])
				{
					case "--data": o.DataDir = Next(); break;
					case "--server": o.ServerUrl = Next(); break;
					case "--sdk": o.Sdk = int.Parse(Next()); break;
					case "--printer": o.Printers.Add(Next()); break;
					case "--theme": o.Theme = Next(); break;
					case "--settle": o.SettleMs = int.Parse(Next()); break;
					case "--echo-log": o.EchoLog = true; break;
					case "--app": app = Next(); break;
					case "--activity": activity = Next(); break;
					case "--sentinel": sentinel = Next(); break;
					default: throw new System.ArgumentException("unknown option " + args[i]);
				}
			}
			return o;
		}
	}
}
