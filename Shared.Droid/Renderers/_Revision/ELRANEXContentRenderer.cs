/*
 * Renders ELRANEXContentPage as a standard page and asks the shared activity, if one exists, to
 * refresh its orientation each time such a renderer is created.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Shared.Controls.Pages;
using Shared.Droid;
using Shared.Droid.Renderers;
using Shared.Droid.Renderers._Revision;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(ELRANEXContentPage), typeof(ELRANEXContentRenderer))]

namespace Shared.Droid.Renderers._Revision
{
    public class ELRANEXContentRenderer : PageRenderer
    {
        private bool _isDisposed;

        public ELRANEXContentRenderer(Context context) : base(context)
        {
            if (SharedActivity.Instance != null) SharedActivity.Instance.RefreshOrientation();
        }

        /// <summary>
        /// Passes key releases straight to the base PageRenderer without handling them.
        /// </summary>
        public override bool OnKeyUp(Keycode keyCode, KeyEvent e)
        {
            return base.OnKeyUp(keyCode, e);
        }
    }
}
