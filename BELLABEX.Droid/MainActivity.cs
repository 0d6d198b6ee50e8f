/*
 * Declares the launcher activity, with its label, icon and theme, which points the Forms tab and
 * toolbar layouts at this app's resources and leaves all other startup to SharedActivity.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Xamarin.Forms;

namespace BELLABEX.Droid
{
    [Activity (Label = "Brasalix", Icon = "@drawable/icon", Theme = "@style/MainTheme", MainLauncher = true, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden)]
	public class MainActivity : Shared.Droid.SharedActivity
    {
		protected override void OnCreate(Bundle bundle)
		{
			// These static layout settings are assigned before base.OnCreate, which builds the
			// Forms views that use them.
			global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity.TabLayoutResource = Resource.Layout.Tabbar;
		    global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity.ToolbarResource = Resource.Layout.Toolbar;
            base.OnCreate (bundle);
        }
    }
}
