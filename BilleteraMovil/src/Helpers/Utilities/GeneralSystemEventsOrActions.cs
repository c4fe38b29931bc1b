/*
 * Wraps popping the current root page's regular navigation stack behind a static call.
 */
using Xamarin.Forms;

namespace BilleteraMovil.Helpers.Utilities
{
	public class GeneralSystemEventsOrActions
	{
		protected GeneralSystemEventsOrActions()
		{
		}

		public static void ReturnToPreviousView()
		{
			// The PopAsync task is not awaited, so the method returns before the page is removed.
			Application.Current.MainPage.Navigation.PopAsync();
		}
	}
}
