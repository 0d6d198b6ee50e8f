/*
 * Implements IScanner with a constructor and Initialize, DisableReader and EnableReader methods
 * whose bodies are empty, so calling them does nothing.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.OS;
using Android.Util;
using Com.Honeywell.Aidc;
using Shared.ServiceInterfaces;
using Xamarin.Forms;
using Shared.Droid.Renderers._Revision;

namespace Shared.Droid.Services
{
	public class Scanner : IScanner
	{
        public Scanner() { }

        public void Initialize()
        {
            
        }

        public void DisableReader()
        {
            
        }

        public void EnableReader()
        {
            
        }
    }
}
