/*
 * Starts the creation of order headers once the view has appeared. Appearing populates the
 * HeaderContainer from the settings, waits, and then hands control to proceed, which builds a
 * HeaderCreator. The creator reports failures through headerProblem. That method checks the
 * connection, may change and save the offline settings, and always calls proceed again, so header
 * creation is retried after each problem.
 */
using System.Linq;
using System.Threading.Tasks;
using Shared.Connectivity;
using Shared.Ordering.Containers;
using Shared.Ordering.Creators;
using Shared.Ordering.Elements;
using Shared.Ordering.Headers;
using Shared.Ordering.Headers.Architects;
using Shared.Ordering.Headers.Base;
using Shared.Resources;
using Shared.ServiceInterfaces;
using Shared.ViewModels.Base;
using Xamarin.Forms;

namespace Shared.ViewModels.Dashboards
{
	public class DashboardViewModel : BaseViewModel
	{
		public DashboardViewModel(INavigation navigation) : base(navigation)
		{


		}

		#region Public Virtual Methods
		/// <summary>
		/// This is async void, so the caller doesn't wait for it. It waits a fixed 1000 ms and then
		/// polls every 100 ms until the navigation stack holds at least one page, and only then
		/// starts the header pass.
		/// </summary>
		public override async void ViewAppearing(bool firstAppearance)
		{
			base.ViewAppearing(firstAppearance);

			HeaderContainer.Populate(settings);

			await Task.Delay(1000);

			while (navigation.NavigationStack.Count == 0)
			{
				await Task.Delay(100);
			}

			proceed();
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Each call builds a new architect and creator and wires headerProblem as the failure
		/// callback before calling Next.
		/// </summary>
		private void proceed()
		{
			var architect = new HeaderArchitect();

			var creator = new HeaderCreator(navigation, settings, architect, headerCreated);

			creator.OnHeaderProblem = headerProblem;

			creator.Next();
		}

		/// <summary>
		/// When offline mode is on, the stored offline data are discarded in both branches:
		/// IsOffline is cleared and PreviousDataDateTime is nulled and saved. Only the message
		/// differs.
		/// </summary>
		private async void headerProblem()
		{
			var connection = new Connection(settings);
			var status = await connection.Check();

			var isOffline = settings.IsOffline;
			var hasPreviousData = false;

			// Previous offline data count as present whenever a download time is stored.
			if (settings.Offline.PreviousDataDateTime != null)
			{
				hasPreviousData = true;
			}

			if (isOffline == true)
			{
				if (status.HasELRANEXConnection == true)
				{
					await Application.Current.MainPage.DisplayAlert("A Problem Has Occurred", "There seems to be a problem with your offline data.  You will need to either proceed in online mode, or go back online and re-download your offline data.", "Go back online");

					settings.IsOffline = false;
					settings.Offline.PreviousDataDateTime = null;
					settings.Save();

					proceed();
				}
				else
				{
					await Application.Current.MainPage.DisplayAlert("A Problem Has Occurred", "There seems to be a problem with your offline data.  Currently, however, you are without a sufficient connection.  Please find a place with a better signal.  Then, either proceed online, or download new offline data.", "Okay, my connection should be better");

					settings.IsOffline = false;
					settings.Offline.PreviousDataDateTime = null;
					settings.Save();

					proceed();
				}
			}
			else
			{
				if (status.HasELRANEXConnection == true)
				{
					await Application.Current.MainPage.DisplayAlert("A Problem Has Occurred", "There seems to be a problem retrieving your dashboard configuration.", "Retry");
					proceed();
				}
				else
				{


					// Offline mode is offered only when earlier offline data exist. Choosing Go
					// offline saves IsOffline as true before the retry, and Retry stays online.
					if (hasPreviousData == true)
					{
						var result = await Application.Current.MainPage.DisplayAlert("A Problem Has Occurred", "You are in online mode, but don't have a sufficient connection.  Would you like to proceed in offline mode?", "Go offline", "Retry");

						if (result == true)
						{
							settings.IsOffline = true;
							settings.Save();
						}

						proceed();
					}
					else
					{
						await Application.Current.MainPage.DisplayAlert("A Problem Has Occurred", "There seems to be a problem retrieving your dashboard configuration.  Please find an area with a better connection before proceeding or downloading your offline data.", "Okay, my connection should be better");
						proceed();
					}
				}
			}
		}

		private void headerCreated(Header header)
		{

		}
		#endregion
	}
}
