// Stand-in for Android.OS (Mono.Android): the main looper and its handlers, bundles, the build version.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
	public interface IParcelable { }

	public class Bundle : IParcelable
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public void PutString(string key, string value) => values[key] = value;
		public void PutInt(string key, int value) => values[key] = value;
		public void PutBundle(string key, Bundle value) => values[key] = value;
		public void PutStringArray(string key, string[] value) => values[key] = value;
		public void PutParcelableArray(string key, IParcelable[] value) => values[key] = value;
		public string GetString(string key) => values.TryGetValue(key, out var v) ? v as string : null;
		public Bundle GetBundle(string key) => values.TryGetValue(key, out var v) ? v as Bundle : null;
	}

	public enum BuildVersionCodes { Froyo = 8, JellyBean = 16, Kitkat = 19, KitkatWatch = 20, Lollipop = 21, M = 23, N = 24, O = 26, P = 28, Q = 29, R = 30 }

	public static class Build
	{
		public static class VERSION
		{
			/// <summary>The device's API level (the device's --sdk option).</summary>
			public static BuildVersionCodes SdkInt { get; internal set; } = BuildVersionCodes.R;
		}
	}

	/// <summary>
	/// A thread's message queue. The main looper runs the app's UI thread: every message, delayed
	/// message and SynchronizationContext post of that thread runs here, one at a time.
	/// </summary>
	public sealed class Looper
	{
		[ThreadStatic] static Looper current;
		readonly object gate = new object();
		readonly SortedDictionary<(long due, long seq), (Action action, bool delayed)> queue = new SortedDictionary<(long, long), (Action, bool)>();
		long seq;
		bool quit;
		/// <summary>Ticks of the last message that was posted to run at once (not a delayed one).</summary>
		internal long LastWork;
		internal int Pending;
		internal event Action<Exception> Crashed;
		/// <summary>Runs when the queue has no message due (Android draws the frame then).</summary>
		internal event Action Idle;

		public static Looper MainLooper { get; private set; }
		public Thread Thread { get; private set; }

		public static Looper MyLooper() => current;

		/// <summary>
		/// Calling this again replaces the main looper in this stub, unlike Android, which throws
		/// when the main looper has already been prepared.
		/// </summary>
		public static void PrepareMainLooper()
		{
			current = MainLooper = new Looper { Thread = Thread.CurrentThread };
			SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(MainLooper));
		}

		public static void Loop() => current.Run();

		public void Quit()
		{
			lock (gate) { quit = true; Monitor.PulseAll(gate); }
		}

		internal static long Now => System.Diagnostics.Stopwatch.GetTimestamp() * 1000 / System.Diagnostics.Stopwatch.Frequency;

		internal void Enqueue(Action action, long delayMillis)
		{
			lock (gate)
			{
				queue.Add((Now + Math.Max(0, delayMillis), seq++), (action, delayMillis > 0));
				if (delayMillis <= 0) { Pending++; LastWork = DateTime.UtcNow.Ticks; }
				Monitor.PulseAll(gate);
			}
		}

		void Run()
		{
			bool worked = false;
			while (true)
			{
				(Action action, bool delayed) message = default;
				lock (gate)
				{
					while (true)
					{
						if (quit) return;
						if (queue.Count > 0)
						{
							var first = queue.Keys.GetEnumerator();
							first.MoveNext();
							long wait = first.Current.due - Now;
							if (wait <= 0)
							{
								message = queue[first.Current];
								queue.Remove(first.Current);
								break;
							}
							if (worked) break;
							Monitor.Wait(gate, (int)Math.Min(wait, int.MaxValue));
						}
						else if (worked) break;
						else Monitor.Wait(gate);
					}
				}
				if (message.action == null)
				{
					worked = false;
					try { Idle?.Invoke(); } catch (Exception e) { Crash(e); }
					continue;
				}
				worked = true;
				try { message.action(); }
				catch (Exception e) { Crash(e); }
				finally
				{
					if (!message.delayed) lock (gate) { Pending--; LastWork = DateTime.UtcNow.Ticks; }
				}
			}
		}

		/// <summary>
		/// An exception from a message is logged and the loop keeps running here, unlike Android,
		/// where an uncaught exception on the main thread ends the process.
		/// </summary>
		void Crash(Exception e)
		{
			Android.Util.Log.Write('E', "AndroidRuntime", "FATAL EXCEPTION: main\n" + e);
			Crashed?.Invoke(e);
		}
	}

	public class Handler
	{
		readonly Looper looper;

		public Handler(Looper looper) { this.looper = looper; }

		/// <summary>
		/// Always returns true in this stub, unlike Android, where Post returns false once the
		/// looper is quitting.
		/// </summary>
		public bool Post(Action action) { looper.Enqueue(action, 0); return true; }

		public bool PostDelayed(Action action, long delayMillis) { looper.Enqueue(action, Math.Max(1, delayMillis)); return true; }
	}

	sealed class LooperSynchronizationContext : SynchronizationContext
	{
		readonly Looper looper;

		public LooperSynchronizationContext(Looper looper) { this.looper = looper; }

		public override void Post(SendOrPostCallback d, object state) => looper.Enqueue(() => d(state), 0);

		public override void Send(SendOrPostCallback d, object state)
		{
			if (Looper.MyLooper() == looper) { d(state); return; }
			using (var done = new ManualResetEventSlim())
			{
				Exception error = null;
				looper.Enqueue(() => { try { d(state); } catch (Exception e) { error = e; } finally { done.Set(); } }, 0);
				done.Wait();
				if (error != null) throw error;
			}
		}

		public override SynchronizationContext CreateCopy() => this;
	}
}
