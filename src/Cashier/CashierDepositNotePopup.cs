/*
 * Popup page that shows either the deposit-note grid or the withdraw-note grid depending on the
 * caller string, and closes itself by popping the popup stack.
 */
using System;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace CallaLio.Views.Cashier {
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute (global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class CashierDepositNotePopup : PopupPage {
		public CashierDepositNotePopup (string CallFrom)
		{
			InitializeComponent ();
			// Any other CallFrom value leaves both grids at the visibility set in the XAML.
			if (CallFrom == "CallFromDepositeNote") {
				NoteGrid.IsVisible = true;
				WithdrawNoteGrid.IsVisible = false;
			}
			if (CallFrom == "CallFromWithdrawNote") {
				WithdrawNoteGrid.IsVisible = true;
				NoteGrid.IsVisible = false;
			}

		}

		void OnBtnClosePopup (object sender, EventArgs args)
		{
			try
			{
				// Checking the count first means a tap with no open popup does nothing.
				if (PopupNavigation.Instance.PopupStack.Count > 0)
				{
					PopupNavigation.Instance.PopAsync(true);
				}
			}
			catch (Exception)
			{

			}
		}

		protected override bool OnBackButtonPressed()
		{
			return false;
		}
	}
}
