// Stand-in for Android.Bluetooth (Mono.Android): the adapter's paired devices and RFCOMM sockets.
// A paired device is a printer the device was started with (--printer NAME); it keeps every byte
// written to it, which the device's `printer` command shows.
using System.Collections.Generic;
using System.IO;

namespace Android.Bluetooth
{
	public sealed class BluetoothAdapter
	{
		internal static readonly List<BluetoothDevice> Paired = new List<BluetoothDevice>();

		BluetoothAdapter() { }

		public static BluetoothAdapter DefaultAdapter { get; } = new BluetoothAdapter();
		/// <summary>
		/// Always true here, whereas Android gives false while Bluetooth is off.
		/// </summary>
		public bool IsEnabled => true;
		public ICollection<BluetoothDevice> BondedDevices => Paired.ToArray();
	}

	public sealed class BluetoothDevice
	{
		internal readonly MemoryStream Received = new MemoryStream();

		internal BluetoothDevice(string name, string address) { Name = name; Address = address; }

		public string Name { get; }
		public string Address { get; }

		public BluetoothSocket CreateRfcommSocketToServiceRecord(Java.Util.UUID uuid) => new BluetoothSocket(this);
	}

	public sealed class BluetoothSocket : System.IDisposable
	{
		readonly BluetoothDevice device;

		internal BluetoothSocket(BluetoothDevice device) { this.device = device; }

		public bool IsConnected { get; private set; }
		public Stream OutputStream => IsConnected ? new DeviceStream(device) : throw new IOException("socket not connected");

		/// <summary>
		/// Here Connect only sets the flag and ignores the UUID, whereas on Android it connects to
		/// the device and throws IOException when that fails.
		/// </summary>
		public void Connect() => IsConnected = true;
		public void Close() => IsConnected = false;
		public void Dispose() => Close();

		sealed class DeviceStream : Stream
		{
			readonly BluetoothDevice device;
			public DeviceStream(BluetoothDevice device) { this.device = device; }
			public override bool CanRead => false;
			public override bool CanSeek => false;
			public override bool CanWrite => true;
			public override long Length => throw new System.NotSupportedException();
			public override long Position { get => throw new System.NotSupportedException(); set => throw new System.NotSupportedException(); }
			public override void Flush() { }
			public override int Read(byte[] buffer, int offset, int count) => throw new System.NotSupportedException();
			public override long Seek(long offset, SeekOrigin origin) => throw new System.NotSupportedException();
			public override void SetLength(long value) => throw new System.NotSupportedException();
			public override void Write(byte[] buffer, int offset, int count) { lock (device.Received) device.Received.Write(buffer, offset, count); }
		}
	}
}
