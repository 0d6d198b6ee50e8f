// Stand-in for Xamarin.Forms.Platform.Android.FormsAppCompatActivity: loads the Application, keeps
// its lifecycle in step with the activity's and hands the back key to the page shown.
using Android.App;
using Android.OS;

namespace Xamarin.Forms.Platform.Android
{
	public class FormsAppCompatActivity : Activity
	{
		enum State { None, Create, Start, Resume, Pause, Stop, Restart, Destroy }

		State previous, current;
		Application application;

		public static int TabLayoutResource { get; set; }
		public static int ToolbarResource { get; set; }

		internal Platform Platform { get; private set; }

		protected void LoadApplication(Application application)
		{
			if (!Forms.IsInitialized) throw new System.InvalidOperationException("Call Forms.Init (Activity, Bundle) before LoadApplication.");
			Platform?.Dispose();
			Application.Current = application;
			this.application = application;
			Platform = new Platform(this, application);
		}

		protected override void OnCreate(Bundle savedInstanceState) => SetState(State.Create);
		protected override void OnStart() => SetState(State.Start);
		protected override void OnRestart() => SetState(State.Restart);
		protected override void OnResume() => SetState(State.Resume);
		protected override void OnPause() => SetState(State.Pause);
		protected override void OnStop() => SetState(State.Stop);

		protected override void OnDestroy()
		{
			SetState(State.Destroy);
			Platform?.Dispose();
		}

		public override void OnBackPressed()
		{
			if (Platform != null && Platform.SendBackButtonPressed()) return;
			base.OnBackPressed();
		}

		/// <summary>The app starts on the first start, sleeps on stop and resumes on a restart's start.</summary>
		void SetState(State state)
		{
			previous = current;
			current = state;
			if (application == null) return;
			if (previous == State.Create && current == State.Start) application.SendStart();
			else if (previous == State.Restart && current == State.Start) application.SendResume();
			else if (previous == State.Pause && current == State.Stop) application.SendSleep();
		}
	}
}
