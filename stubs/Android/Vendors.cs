// Stand-in for the vendor scanner bindings: CipherLab's barcode reader API (Com.Cipherlab.*) and
// Honeywell's AIDC binding (Com.Honeywell.Aidc). The CipherLab reader service connects a moment
// after InitInstance (announced by broadcast, as the service does) and hands each decode to the
// reader callback; the device's `cipherlab CODE` is such a decode.
using Android.Content;
using Android.OS;

namespace Com.Cipherlab.Barcodebase
{
	public interface IReaderCallback
	{
		void OnDecodeComplete(string strDecodeResult);
	}
}

namespace Com.Cipherlab.Barcode.Decoder
{
	public enum KeyboardEmulationType { None, InputMethod, KeyboardEmulation }
}

namespace Com.Cipherlab.Barcode.Decoderparams
{
	public class ReaderOutputConfiguration
	{
		public Com.Cipherlab.Barcode.Decoder.KeyboardEmulationType EnableKeyboardEmulation { get; set; }
	}
}

namespace Com.Cipherlab.Barcode
{
	using Com.Cipherlab.Barcode.Decoder;
	using Com.Cipherlab.Barcode.Decoderparams;
	using Com.Cipherlab.Barcodebase;

	public sealed class ReaderManager
	{
		internal static ReaderManager Instance;
		KeyboardEmulationType emulation = KeyboardEmulationType.KeyboardEmulation;
		IReaderCallback callback;

		ReaderManager() { }

		public static ReaderManager InitInstance(Context context)
		{
			if (Instance == null)
			{
				Instance = new ReaderManager();
				new Handler(Looper.MainLooper).PostDelayed(() => context.SendBroadcast(new Intent("com.cipherlab.barcodebaseapi.SERVICE_CONNECTED")), 50);
			}
			return Instance;
		}

		public void Get_ReaderOutputConfiguration(ReaderOutputConfiguration options) => options.EnableKeyboardEmulation = emulation;

		public void Set_ReaderOutputConfiguration(ReaderOutputConfiguration options) => emulation = options.EnableKeyboardEmulation;

		public void SetReaderCallback(IReaderCallback callback) => this.callback = callback;

		/// <summary>A decode: reaches the callback on the main thread; false when no callback is set.</summary>
		internal bool Decode(string data)
		{
			var target = callback;
			if (target == null) return false;
			new Handler(Looper.MainLooper).Post(() => target.OnDecodeComplete(data));
			return true;
		}
	}
}

namespace Com.Honeywell.Aidc
{
	/// <summary>The binding's entry type; the app imports the namespace and calls nothing in it.</summary>
	public sealed class AidcManager
	{
		AidcManager() { }
	}
}
