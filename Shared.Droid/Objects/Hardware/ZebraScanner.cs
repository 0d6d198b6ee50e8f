using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.OS;
using Shared.Controls.Pages;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;

namespace Shared.Droid.Objects.Hardware
{
    /// <summary>
    /// Sets up a DataWedge profile for this app and receives the scans it broadcasts back.
    /// </summary>
    public class ZebraScanner
    {
        /// <summary>
        /// The package name binds the profile to the app and prefixes the scan action, giving
        /// "&lt;package&gt;.ACTION".
        /// </summary>
        protected string packageName => global::Xamarin.Essentials.AppInfo.PackageName;
        /// <summary>
        /// The profile is named after the app's display name, so a changed name creates a new
        /// profile instead of updating the old one.
        /// </summary>
        protected string profileName => global::Xamarin.Essentials.AppInfo.Name;

        public void Initialize(SharedActivity mainActivity)
        {
            Bundle profileConfig = new Bundle();
            profileConfig.PutString("PROFILE_NAME", profileName);
            profileConfig.PutString("PROFILE_ENABLED", "true");
            // CREATE_IF_NOT_EXIST creates the profile the first time and updates the existing
            // profile on later starts.
            profileConfig.PutString("CONFIG_MODE", "CREATE_IF_NOT_EXIST");

            Bundle barcodeConfig = new Bundle();
            barcodeConfig.PutString("PLUGIN_NAME", "BARCODE");
            // Barcode settings are reset to defaults before the listed ones apply, so manual
            // changes on the device are overwritten on every start.
            barcodeConfig.PutString("RESET_CONFIG", "true");

            Bundle barcodeProps = new Bundle();
            barcodeProps.PutString("scanner_selection", "auto");
            barcodeProps.PutString("scanner_input_enabled", "true");
            barcodeProps.PutString("decoder_upce0", "true"); // UPC E0 enable
            barcodeProps.PutString("decoder_upce0_convert_to_upca", "true"); // UPC E0 convert to UPC A
            barcodeProps.PutString("decoder_msi", "true"); // MSI enable

            barcodeConfig.PutBundle("PARAM_LIST", barcodeProps);
            profileConfig.PutBundle("PLUGIN_CONFIG", barcodeConfig);

            Bundle appConfig = new Bundle();
            appConfig.PutString("PACKAGE_NAME", packageName);
            // "*" ties the profile to every activity of the package.
            appConfig.PutStringArray("ACTIVITY_LIST", new[] { "*" });
            profileConfig.PutParcelableArray("APP_LIST", new Bundle[] { appConfig });

            // Disable the Keystroke plugin by default so we don't mess with Ipanel's value entering.
            Intent i = new Intent();
            i.SetAction("com.symbol.datawedge.api.ACTION");
            i.PutExtra("com.symbol.datawedge.api.SET_CONFIG", profileConfig);
            // Each broadcast carries a single plugin config. Barcode, keystroke and intent
            // settings therefore go out as three separate broadcasts, in this order.
            mainActivity.SendBroadcast(i);
            // Keystroke has to be after the profile has been created.
            disableKeystroke(mainActivity);
            // Enable the Intent plugin so the app will receive data broadcasted to it by Datawedge.
            enableIntent(mainActivity);

            // The action must match intent_action in enableIntent, or scans will not reach this
            // receiver.
            myBroadcastReceiver _myBroadcastReceiver = new myBroadcastReceiver(packageName + ".ACTION");
            IntentFilter filter = new IntentFilter(packageName + ".ACTION");
            // Each call registers another receiver on the activity, so calling Initialize twice
            // delivers every scan twice.
            mainActivity.RegisterReceiver(_myBroadcastReceiver, filter);
        }

        private void disableKeystroke(SharedActivity mainActivity)
        {
            Bundle profileConfig = new Bundle();
            profileConfig.PutString("PROFILE_NAME", profileName);
            profileConfig.PutString("PROFILE_ENABLED", "true");
            profileConfig.PutString("CONFIG_MODE", "CREATE_IF_NOT_EXIST");

            // disable KEYSTROKE plugin
            Bundle keystroke = new Bundle();
            keystroke.PutString("PLUGIN_NAME", "KEYSTROKE");
            Bundle keystroke_props = new Bundle();
            // With keystroke output off, scans are not typed into the focused field and arrive
            // only through the intent.
            keystroke_props.PutString("keystroke_output_enabled", "false");
            keystroke_props.PutString("keystroke_action_char", "13"); // this seems to be the only way to disable this element of the Keystroke functionality.
            keystroke.PutBundle("PARAM_LIST", keystroke_props);
            profileConfig.PutBundle("PLUGIN_CONFIG", keystroke);

            // Create the intent needed to change the new preferences onto the DataWedge API.
            Intent k = new Intent();
            k.SetAction("com.symbol.datawedge.api.ACTION");
            k.PutExtra("com.symbol.datawedge.api.SET_CONFIG", profileConfig);

            // Recommended option. Datawedge will answer the intent with the result of the action. This will be called: "XAMARIN_DATAWEDGE_RESULT_ACTION".
            k.PutExtra("SEND_RESULT", "true");

            // Optional: the string can be anything the developer wants to identify the incoming response. By doing so, the developer would be able to differentiate between different commands executed and avoid reading the wrong response. Datawedge will include this unique command name in the received intent.
            k.PutExtra("COMMAND_IDENTIFIER", "KEYSTROKE_API");

            mainActivity.SendBroadcast(k);
        }

        private void enableIntent(SharedActivity mainActivity)
        {
            Bundle profileConfig = new Bundle();
            Bundle intent = new Bundle();

            Bundle props = new Bundle();
            props.PutString("intent_output_enabled", "true"); // whether the Intent plugin should be enabled-1=true
            props.PutString("intent_action", packageName + ".ACTION"); // the action for the broadcast
            // Broadcast delivery lets the receiver registered at runtime in Initialize pick up
            // scans without an activity being started.
            props.PutInt("intent_delivery", 2); // broadcast wiith result (2)

            intent.PutString("PLUGIN_NAME", "INTENT");
            // Keeps the intent settings already stored in the profile and changes only those
            // listed.
            intent.PutString("RESET_CONFIG", "false");
            intent.PutBundle("PARAM_LIST", props);

            profileConfig.PutBundle("PLUGIN_CONFIG", intent);

            profileConfig.PutString("PROFILE_NAME", profileName);
            profileConfig.PutString("PROFILE_ENABLED", "true");
            profileConfig.PutString("CONFIG_MODE", "CREATE_IF_NOT_EXIST");

            // Create the intent needed to change the new preferences onto the DataWedge API.
            Intent i = new Intent();

            i.SetAction("com.symbol.datawedge.api.ACTION");
            i.PutExtra("com.symbol.datawedge.api.SET_CONFIG", profileConfig);

            // Recommended option. Datawedge will answer the intent with the result of the action. This will be called: "XAMARIN_DATAWEDGE_RESULT_ACTION".
            i.PutExtra("SEND_RESULT", "true");

            // Optional: the string can be anything the developer wants to identify the incoming response. By doing so, the developer would be able to differentiate between different commands executed and avoid reading the wrong response. Datawedge will include this unique command name in the received intent.
            i.PutExtra("COMMAND_IDENTIFIER", "INTENT_API");

            mainActivity.SendBroadcast(i);
        }

        /// <summary>
        /// Android needs a parameterless constructor for a receiver declared with this attribute.
        /// Initialize uses the one taking the action, which OnReceive matches against.
        /// </summary>
        [BroadcastReceiver(Enabled = true)]
        public class myBroadcastReceiver : BroadcastReceiver
        {
            string actionName;

            public myBroadcastReceiver()
            {

            }

            public myBroadcastReceiver(string actionName) : this()
            {
                this.actionName = actionName;
            }

            public override void OnReceive(Context context, Intent intent)
            {
                // The action is matched without regard to case.
                if (intent.Action.ToLower().Equals(actionName.ToLower()))
                {
                    // Older scanners (i.e WT6000)
                    var source = intent.GetStringExtra("com.symbol.datawedge.source");
                    // Newer, Barcode is the only way for HW2450.
                    var decodedData = intent.GetStringExtra("com.symbol.datawedge.data_string");
                    var labelType = intent.GetStringExtra("com.symbol.datawedge.label_type");

                    // When the source extra is absent, all three values are read from the older
                    // key names instead.
                    if (source == null)
                    {
                        source = intent.GetStringExtra("com.motorolasolutions.emdk.datawedge.source");
                        decodedData = intent.GetStringExtra("com.motorolasolutions.emdk.datawedge.data_string");
                        labelType = intent.GetStringExtra("com.motorolasolutions.emdk.datawedge.label_type");
                    }
                    
                    // Scans with missing or empty data are ignored.
                    if (!string.IsNullOrEmpty(decodedData))
                    {
                        // Page access is queued onto the Forms main thread.
                        Device.BeginInvokeOnMainThread(()  =>
                        {
                            // Line breaks are removed everywhere and outer spaces trimmed; for
                            // example, "12 34\r\n" becomes "12 34".
                            decodedData = decodedData.Replace("\n", "").Replace("\r", "").Trim();

                            // The page on screen (the navigation's top page, or the main page itself
                            // when it stands alone) receives the scan, and only when it is a
                            // ELRANEXContentPage; otherwise the scan is dropped.
                            Page page = (Xamarin.Forms.Application.Current.MainPage as NavigationPage)?.CurrentPage ?? Xamarin.Forms.Application.Current.MainPage;
                            if (page is ELRANEXContentPage)
                            {
                                ((ELRANEXContentPage) page).TryToFeedHookedInput(decodedData, -1, true);
                                ((ELRANEXContentPage) page).TryToExecuteTheHooker();
                            }
                        });
                    }
                }
            }
        }
    }
}
