using Android.Content;
using Android.Media;
using Shared.ServiceInterfaces;

namespace Shared.Droid.Services
{
	public class Audio : IAudio
	{
		/// <summary>
		/// Plays a sound file; the player is released when it completes.
		/// </summary>
		public void Play(string file)
		{
			var player = new MediaPlayer();
			player.Completion += (s, e) => player.Release();
			player.SetDataSource(file);
			player.Prepare();
			player.Start();
		}

		public void KeyboardClick()
		{
			var audioManager = (AudioManager)Android.App.Application.Context.GetSystemService(Context.AudioService);
			audioManager.PlaySoundEffect(SoundEffect.KeyClick);
		}
	}
}
