// Stand-in for Android.Media, Android.Provider.Settings and Android.Manifest (Mono.Android): the
// device has no speaker, so what would sound is written to the log; the settings actions and
// permission names are Android's strings.
using System;
using System.IO;
using Android.OS;

namespace Android.Media
{
	public enum SoundEffect { KeyClick = 0 }

	public class AudioManager : Java.Lang.Object
	{
		public void PlaySoundEffect(SoundEffect effectType) => Android.Util.Log.Write('I', "AudioManager", "playSoundEffect " + effectType);
	}

	/// <summary>Plays a file: it must exist when prepared; it completes at once after starting.</summary>
	public class MediaPlayer : Java.Lang.Object
	{
		string path;
		bool prepared;

		public event EventHandler Completion;

		public void SetDataSource(string path) => this.path = path;

		public void Prepare()
		{
			if (!File.Exists(path)) throw new IOException("Prepare failed.: status=0x1 " + path);
			prepared = true;
		}

		public void Start()
		{
			if (!prepared) throw new InvalidOperationException("start called in state idle");
			Android.Util.Log.Write('I', "MediaPlayer", "play " + path);
			new Handler(Looper.MainLooper).Post(() => Completion?.Invoke(this, EventArgs.Empty));
		}

		public void Release() => prepared = false;
	}
}

namespace Android.Provider
{
	public static class Settings
	{
		public const string ActionBluetoothSettings = "android.settings.BLUETOOTH_SETTINGS";
	}
}

namespace Android
{
	public static class Manifest
	{
		public static class Permission
		{
			public const string Camera = "android.permission.CAMERA";
			public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
			public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
		}
	}
}
