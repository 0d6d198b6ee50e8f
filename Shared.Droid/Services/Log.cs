/*
 * Forwards ILog debug and info messages, with their tags, to the Android system log.
 */
using Shared.ServiceInterfaces;

namespace Shared.Droid.Services
{
	public class Log : ILog
	{
		public void Debug(string tag, string text)
		{
			Android.Util.Log.Debug(tag, text);
		}

		public void Info(string tag, string text)
		{
			Android.Util.Log.Info(tag, text);
		}
	}
}
