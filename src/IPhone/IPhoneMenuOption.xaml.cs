using System;

using Xamarin.Forms;
using Rg.Plugins.Popup.Services;
using CallaLio.Views.Profile;
using CallaLio.Views.Menu;
using CallaLio.UtilityClasses;


namespace CallaLio.Views.IPhone
{
	public partial class IPhoneMenuOption : ContentView
	{
		/// <summary>
		/// Handlers receive false after a reload or logout action has been carried out.
		/// </summary>
		public event GlobalMenunDelegate OnMenuClicked;
		public IPhoneMenuOption()
		{
			InitializeComponent();

		}

		void OnReloadChipsClick(System.Object sender, System.EventArgs args)
		{

			try
			{
				// The work runs in a lambda queued on the main thread, so the outer try only
				// covers the scheduling call. Exceptions thrown inside the lambda are caught and
				// logged by the inner handler.
				Device.BeginInvokeOnMainThread(() =>
{
	try
	{
	// The refill line is tab-separated, carries the user's email and skin ID, and ends with a
	// newline. The credit request is sent after it.
	App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("REFILLPLAYMONEY" + '\t' + App.objMainUserViewModel.UserEmail + '\t' + App.objMainUserViewModel.SkinID + '\n'));

	App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("CREDITINFO" + '\n'));
	CustomToast.ShortMessage("Chips reload successfully");
					OnMenuClicked?.Invoke(false);
	}
	catch (Exception ex)
	{
		ModCommon.TraceLog("Error IPhoneMenuOption OnReloadChipsClick " + ex.Message);
	}
});


			}
			catch (Exception error)
			{
				ModCommon.TraceLog("Error IPhoneMenuOption OnDashboardClick" + error.Message);
			}
		}

		void OnLogoutClick(System.Object sender, System.EventArgs args)
		{
			Device.BeginInvokeOnMainThread(async () =>
{
	try
	{
		// The menu is notified only once the popup push completes. If the push throws, the
		// notification is skipped and the error is logged.
		await PopupNavigation.Instance.PushAsync(new SwitchAccountPopup("LOGOUT"), true);
		OnMenuClicked(false);
	}
	catch (Exception ex)
	{
		ModCommon.TraceLog("Error IPhoneMenuOption OnLogoutClick " + ex.Message);
	}
});
		}
	}
}
