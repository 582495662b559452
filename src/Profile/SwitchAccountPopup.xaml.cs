/*
 * Shows a confirmation popup whose prompt depends on the string passed in: "SETTINGS" asks about
 * switching user and "LOGOUT" asks about logging out. Confirming sends a logout, unsubscribes
 * messages, closes the socket connection, and then asks a platform service to close the app.
 * Declining or closing pops the top popup.
 */
using System;
using CallaLio.Models;
using CallaLio.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.Profile {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SwitchAccountPopup : PopupPage {

private string message;

public bool IsPageOpen;

/// <summary>
/// The dynamic argument is assigned to a string field, so a non-string value throws at runtime.
/// </summary>
public SwitchAccountPopup(dynamic TempObj) {
message = TempObj;
InitializeComponent();
}

protected override void OnAppearing() {
base.OnAppearing();
// Any other message leaves the label's text as set in XAML.
if (message == "SETTINGS") {
AlertMessage.Text = "Do you really want to switch user?";
return;
}
if (message == "LOGOUT") {
AlertMessage.Text = "Do you really want to Logout?";
}
}

private async void OnBtnYes(VisualElement sender, TouchCompletedEventArgs args) {
try {
// Disabling Yes while logout runs keeps a second tap from starting another logout.
DisableButton(true);
try {
await App.objMainUserViewModel.SendLogout();
ModCommon.UnsubscribeMessage();
App.objMainUserViewModel.CloseSocketConnection();
} catch (Exception ex) {
ModCommon.TraceLog(string.Format("ERROR SwitchAccountPopup OnBtnYes MESSAGE : {0} ,STACK TRACE : {1}", ex.Message, ex.StackTrace));
}
Device.BeginInvokeOnMainThread(() => {
// If no platform implementation is registered, nothing closes.
var closeApplication = DependencyService.Get<ICloseApplication>();
if (closeApplication != null) {
closeApplication.closeApplication();
}
});
DisableButton(false);
} catch (Exception) {
}
}

private void OnBtnNo(VisualElement sender, TouchCompletedEventArgs args) {
try {
if (PopupNavigation.Instance.PopupStack.Count > 0) {
PopupNavigation.Instance.PopAsync(true);
}
} catch (Exception) {
}
}

private void OnBtnClosePopup(object sender, EventArgs args) {
try {
if (PopupNavigation.Instance.PopupStack.Count > 0) {
PopupNavigation.Instance.PopAsync(true);
}
} catch (Exception) {
}
}

public void DisableButton(bool IsDisable) {
if (IsDisable) {
ImgYes.IsEnabled = false;
return;
}
ImgYes.IsEnabled = true;
}

protected override void OnDisappearing() {
base.OnDisappearing();
Content = null;
IsPageOpen = false;
}

protected override bool OnBackButtonPressed() {
return false;
}
}
}
