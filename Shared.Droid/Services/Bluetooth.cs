using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.Bluetooth;
using Android.Content;
using Java.Util;
using Shared.ServiceInterfaces;

namespace Shared.Droid.Services
{
	public class Bluetooth : IBluetooth
	{
		/// <summary>
		/// The serial port profile printers speak.
		/// </summary>
		static readonly UUID SerialPort = UUID.FromString("00001101-0000-1000-8000-00805f9b34fb");

		/// <summary>
		/// Sends data to the paired device named printer and keeps the connection open delay
		/// milliseconds while it prints. A printer that is not paired or not reachable gets nothing;
		/// the failure goes to the log.
		/// </summary>
		public async Task SendData(string printer, string data, int delay)
		{
			BluetoothSocket socket = null;
			try
			{
				var device = BluetoothAdapter.DefaultAdapter?.BondedDevices.FirstOrDefault(d => d.Name == printer);
				if (device == null)
				{
					Android.Util.Log.Info("Bluetooth", "printer not paired: " + printer);
					return;
				}

				socket = device.CreateRfcommSocketToServiceRecord(SerialPort);
				socket.Connect();
				var bytes = Encoding.UTF8.GetBytes(data ?? "");
				socket.OutputStream.Write(bytes, 0, bytes.Length);
				await Task.Delay(delay);
			}
			catch (Exception ex)
			{
				Android.Util.Log.Info("Bluetooth", "printing failed: " + ex.Message);
			}
			finally
			{
				socket?.Close();
			}
		}

		public IEnumerable<string> PairedDevices()
		{
			var adapter = BluetoothAdapter.DefaultAdapter;
			if (adapter == null || !adapter.IsEnabled)
				return new List<string>();
			return adapter.BondedDevices.Select(d => d.Name).ToList();
		}

		/// <summary>
		/// Opens the system's Bluetooth settings, where printers are paired.
		/// </summary>
		public void OpenSettings()
		{
			var intent = new Intent(Android.Provider.Settings.ActionBluetoothSettings);
			intent.AddFlags(ActivityFlags.NewTask);
			Android.App.Application.Context.StartActivity(intent);
		}
	}
}
