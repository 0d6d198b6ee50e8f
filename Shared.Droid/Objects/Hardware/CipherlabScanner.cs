/*
 * Connects the activity to the Cipherlab barcode reader service. Initialize creates the
 * ReaderManager and registers a receiver for the service-connected broadcast. When that broadcast
 * arrives, the receiver switches reader output to input-method keyboard emulation if it is not
 * already set, then hands reader callbacks to the activity. Initialize must run first, because the
 * receiver uses the manager it stores, and failures in either step are caught and ignored.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.OS;
using Com.Cipherlab.Barcode;
using Com.Cipherlab.Barcode.Decoderparams;
using Com.Cipherlab.Barcodebase;
using Double = System.Double;

namespace Shared.Droid.Objects.Hardware
{
    public class CipherlabScanner
    {
        private static ReaderManager readerManager;

        public IntPtr Handle
        {
            get { return IntPtr.Zero; }
            set { }
        }

        public void Dispose()
        {
            
        }
        
        public void Initialize(SharedActivity mainActivity)
        {
            try
            {
                readerManager = ReaderManager.InitInstance(mainActivity);
                DataReceiver receiver = new DataReceiver();
                // The activity itself is the IReaderCallback given to the reader once the service
                // connects.
                receiver.readerCallback = mainActivity;
                //Here to register a receiver for bind service to CipherLabBarcodeAPI service and reader info
                IntentFilter intentFilter = new IntentFilter();
                intentFilter.AddAction("com.cipherlab.barcodebaseapi.SERVICE_CONNECTED");
                mainActivity.RegisterReceiver(receiver, intentFilter);
            }
            catch (Exception)
            {
            }
        }
        
        private class DataReceiver : BroadcastReceiver
        {
            public IReaderCallback readerCallback;
            public override void OnReceive(Context context, Intent intent)
            {
	            try
	            {
		            if (intent.Action == "com.cipherlab.barcodebaseapi.SERVICE_CONNECTED")
		            {
			            ReaderOutputConfiguration readerOptions = new ReaderOutputConfiguration();
			            // Settings are read into readerOptions and written back only when the
			            // emulation type differs.
			            readerManager.Get_ReaderOutputConfiguration(readerOptions);
			            if (readerOptions.EnableKeyboardEmulation != Com.Cipherlab.Barcode.Decoder.KeyboardEmulationType.InputMethod)
			            {
				            readerOptions.EnableKeyboardEmulation = Com.Cipherlab.Barcode.Decoder.KeyboardEmulationType.InputMethod;
				            readerManager.Set_ReaderOutputConfiguration(readerOptions);
			            }

			            readerManager.SetReaderCallback(readerCallback);
		            }
	            }
	            catch (Exception)
	            {
	            }
            }
        }
    }
}
