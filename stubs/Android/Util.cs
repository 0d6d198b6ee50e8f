// Stand-in for Android.Util (Mono.Android): the log (logcat) and display metrics.
using System;
using System.Collections.Generic;

namespace Android.Util
{
	public static class Log
	{
		/// <summary>The logcat buffer: "D/tag: text" lines, as `adb logcat -v tag` shows them.</summary>
		internal static readonly List<string> Lines = new List<string>();
		internal static bool Echo = true;

		public static int Debug(string tag, string msg) => Write('D', tag, msg);
		public static int Info(string tag, string msg) => Write('I', tag, msg);

		internal static int Write(char priority, string tag, string msg)
		{
			var line = priority + "/" + tag + ": " + msg;
			lock (Lines) Lines.Add(line);
			if (Echo) Console.Error.WriteLine(line);
			return line.Length;
		}
	}

	public class DisplayMetrics
	{
		public float Density { get; set; } = 2f;
		public int WidthPixels { get; set; } = 720;
		public int HeightPixels { get; set; } = 1280;
	}
}
