// Stand-in for the device: drives it, in this process or as its own, one command a line (what the job tests use).
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace AndroidDevice
{
	/// <summary>
	/// Drives the device for tests: in this process (Start, one device at a time) or as a child
	/// process (StartProcess), sending command lines and reading the answers.
	/// </summary>
	public sealed class Driver : IDisposable
	{
		static readonly SemaphoreSlim inProcess = new SemaphoreSlim(1, 1);
		DeviceHost host;
		Process process;
		readonly string sentinel = "--" + Guid.NewGuid().ToString("N") + "--";

		Driver() { }

		/// <summary>Starts the app's activity on a device in this process.</summary>
		public static Driver Start(Type activityType, DeviceOptions options = null)
		{
			inProcess.Wait();
			var driver = new Driver { heldLock = true };
			try
			{
				driver.host = new DeviceHost(options);
				driver.host.Launch(activityType);
			}
			catch
			{
				driver.Dispose();
				throw;
			}
			return driver;
		}

		/// <summary>Starts `dotnet AndroidDevice.dll --app APP` with the options, in its own process.</summary>
		public static Driver StartProcess(string appAssembly, DeviceOptions options = null, string device = null)
		{
			options = options ?? new DeviceOptions();
			var driver = new Driver();
			var info = new ProcessStartInfo("dotnet")
			{
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
				UseShellExecute = false,
			};
			info.ArgumentList.Add(device ?? typeof(Driver).Assembly.Location);
			void Add(string name, string value) { if (value != null) { info.ArgumentList.Add(name); info.ArgumentList.Add(value); } }
			Add("--app", Path.GetFullPath(appAssembly));
			Add("--data", options.DataDir);
			Add("--server", options.ServerUrl);
			Add("--sdk", options.Sdk.ToString());
			Add("--theme", options.Theme);
			Add("--settle", options.SettleMs.ToString());
			foreach (var printer in options.Printers) Add("--printer", printer);
			Add("--sentinel", driver.sentinel);
			driver.process = Process.Start(info);
			driver.process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (driver.errors) driver.errors.AppendLine(e.Data); };
			driver.process.BeginErrorReadLine();
			driver.ReadAnswer();
			return driver;
		}

		readonly StringBuilder errors = new StringBuilder();

		/// <summary>What the device process wrote to standard error (the log when --echo-log).</summary>
		public string Errors { get { lock (errors) return errors.ToString(); } }

		string ReadAnswer()
		{
			var answer = new StringBuilder();
			string line;
			while ((line = process.StandardOutput.ReadLine()) != null && line != sentinel) answer.AppendLine(line);
			if (line == null) throw new InvalidOperationException("the device stopped: " + answer + Errors);
			return answer.ToString().TrimEnd('\n', '\r');
		}

		/// <summary>Sends one command line and returns the device's answer.</summary>
		public string Send(string command)
		{
			if (host != null) return host.Execute(command);
			process.StandardInput.WriteLine(command);
			process.StandardInput.Flush();
			return ReadAnswer();
		}

		public string Show() => Send("show");

		/// <summary>Shows the screen until it contains the text; throws with the last screen when it does not in time.</summary>
		public string WaitFor(string text, int timeoutMs = 15000)
		{
			var until = DateTime.UtcNow.AddMilliseconds(timeoutMs);
			while (true)
			{
				var screen = Show();
				if (screen.Contains(text)) return screen;
				if (DateTime.UtcNow > until) throw new TimeoutException("'" + text + "' did not show; the screen:\n" + screen);
				Thread.Sleep(100);
			}
		}

		public void Dispose()
		{
			if (process != null)
			{
				try { if (!process.HasExited) { process.StandardInput.WriteLine("quit"); process.StandardInput.Close(); } } catch (IOException) { }
				if (!process.WaitForExit(10000)) process.Kill(true);
				process.Dispose();
				process = null;
			}
			host?.Dispose();
			host = null;
			if (heldLock) { heldLock = false; inProcess.Release(); }
		}

		bool heldLock;
	}
}
