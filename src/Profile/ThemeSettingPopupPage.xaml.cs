/*
 * Lets the user pick a table, face-card and back-card theme from three flow lists and applies the
 * choice app-wide. One ProfilePageViewModel instance, vm, is the binding context and holds the
 * three lists and the three selected names. OnAppearing loads each list into its FlowListView.
 * Each tap handler marks one item in its list as chosen and records its name in vm. Saving copies
 * the names into SettingsImplementationChanges, calls ModCommon.SetFaceCard and sends
 * "ChangeTableTheme". The reset handlers write fixed default names, save, then reload the lists.
 */
using System;

using CallaLio.UtilityClasses;
using CallaLio.ViewModels.Profile;

using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

using TouchEffect.EventArgs;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.Profile
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ThemeSettingPopupPage : PopupPage
	{
		/// <summary>
		/// Only cleared here, in OnDisappearing; other code can read it to tell whether the popup
		/// is still showing.
		/// </summary>
		public bool IsPageOpen;

		private Label lblThemeSettHdr;
		private Image ImgClosePopup;
		private Label lbltable;
		private DLToolkit.Forms.Controls.FlowListView TableItemList;
		private Label lblFacecard;
		private DLToolkit.Forms.Controls.FlowListView FaceCardItemList;
		private Label lblBackcard;
		private DLToolkit.Forms.Controls.FlowListView BackCardItemList;
		private Image ImgFooterBG;
		private CallaLio.Views.ActionButton.SubmitImage LblBack;
		private CallaLio.Views.ActionButton.SubmitImage lblSaveButton;

		/// <summary>
		/// Shared by the XAML bindings and every handler, so a selection made by a tap is what
		/// SaveThemeSetting later reads.
		/// </summary>
		ProfilePageViewModel vm = new ProfilePageViewModel();

		public ThemeSettingPopupPage()
		{
			// Set before InitializeComponent so bindings created while the XAML loads resolve
			// against vm at once.
			BindingContext = vm;
			InitializeComponent();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// All three loaders are async void, so they start back to back without waiting for one
			// another, and each assigns its FlowItemsSource when its own view model call
			// completes.
			GetTableList();
			GetFaceCardList();
			GetBackCardList();
		}

		/// <summary>
		/// Exceptions are caught and traced here because an async void method cannot hand them back
		/// to its caller.
		/// </summary>
		public async void GetBackCardList()
		{
			try
			{
				await vm.ShowBackCardList();
				BackCardItemList.FlowItemsSource = vm.BackCardList;
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error SoundSettings-GetBackCardList " + ex.Message);
			}
		}

		public async void GetFaceCardList()
		{
			try
			{
				await vm.ShowFaceCardList();
				FaceCardItemList.FlowItemsSource = vm.CardList;
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error SoundSettings-GetFaceCardList " + ex.Message);
			}
		}

		public async void GetTableList()
		{
			try
			{
				await vm.ShowTableList();
				TableItemList.FlowItemsSource = vm.TableList;
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error SoundSettings-GetTableList " + ex.Message);
			}
		}

		void ItemTapped(object sender, ItemTappedEventArgs e)
		{
			try
			{
				// A tap that carries no item is ignored, so the selection and the saved names stay
				// as they were.
				if (e.Item == null)
					return;

				TableItemTapped(e.Item);
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error theme-ItemTapped " + ex.Message);
			}
		}

		void FaceCardTapped(object sender, ItemTappedEventArgs e)
		{
			try
			{
				if (e.Item == null)
					return;

				FaceItemTapped(e.Item);
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error theme-ItemTapped " + ex.Message);
			}
		}

		void BackCardTapped(object sender, ItemTappedEventArgs e)
		{
			try
			{
				if (e.Item == null)
					return;

				BackItemTapped(e.Item);
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error theme-ItemTapped " + ex.Message);
			}
		}

		void BackItemTapped(object ObjTemp)
		{
			try
			{
				// Every item is dimmed before the tapped one is lit, so exactly one item shows as
				// chosen. For example, tapping the third of five items leaves opacities 0, 0, 1,
				// 0, 0.
				foreach (ProfilePageViewModel.AllSoundType item in vm.BackCardList)
				{
					item.ImageOpacity2 = 0;
				}

				// The item is read through dynamic binding. If it has no BackCardName member, the
				// runtime binder throws, and the catch below traces the error.
				dynamic selected = ObjTemp;
				selected.ImageOpacity2 = 1;
				vm.SelectedBackCard = (string)selected.BackCardName;
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error Cashier-BankListItemTapped " + ex.Message);
			}
		}

		void FaceItemTapped(object ObjTemp)
		{
			try
			{
				foreach (ProfilePageViewModel.AllSoundType item in vm.CardList)
				{
					item.ImageOpacity2 = 0;
				}

				dynamic selected = ObjTemp;
				selected.ImageOpacity2 = 1;
				vm.SelectedFaceCard = (string)selected.CardName;
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error Theme-FaceItemTapped " + ex.Message);
			}
		}

		void TableItemTapped(object ObjTemp)
		{
			try
			{
				foreach (ProfilePageViewModel.AllSoundType item in vm.TableList)
				{
					item.ImageOpacity2 = 0;
				}

				dynamic selected = ObjTemp;
				selected.ImageOpacity2 = 1;
				vm.SelectedTable = (string)selected.TableName;
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error Theme setting-TableItemTapped " + ex.Message);
			}
		}

		void CancelHandle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
		{
			ClosePopup();
		}

		void Handle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
		{
			try
			{
				SaveThemeSetting();
				// SaveThemeSetting catches its own exceptions, so the toast and the close still
				// run even if saving failed partway.
				CustomToast.ShortMessage("Theme settings saved successfully!!!");
				ClosePopup();
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error Theme-Handle_TouchCompleted " + ex.Message);
			}
		}

		public void SaveThemeSetting()
		{
			try
			{
				// The settings are written before SetFaceCard runs and the message is sent, so
				// both of those see the new names.
				SettingsImplementationChanges.TABLENAME = vm.SelectedTable;
				SettingsImplementationChanges.CARDDECK = vm.SelectedFaceCard;
				SettingsImplementationChanges.BACKCARDNAME = vm.SelectedBackCard;
				ModCommon.SetFaceCard();
				// The sender is the current App, so only subscribers registered for App senders
				// under "ChangeTableTheme" receive it.
				MessagingCenter.Send<App>((App)Application.Current, "ChangeTableTheme");
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error Theme-SaveThemeSetting " + ex.Message);
			}
		}

		void OnBtnClosePopup(object sender, EventArgs args)
		{
			ClosePopup();
		}

		public void ClosePopup()
		{
			try
			{
				// Popping only when the stack is non-empty avoids popping with nothing open.
				// PopAsync is not awaited, so this returns before the animation ends.
				if (PopupNavigation.Instance.PopupStack.Count > 0)
					PopupNavigation.Instance.PopAsync(true);
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error Theme-ClosePopup " + ex.Message);
			}
		}

		public async void OnTableResetClick(object sender, EventArgs args)
		{
			try
			{
				// The chained assignment puts the default into both vm and the settings.
				// SaveThemeSetting then rewrites all three settings from vm, so the face and back
				// choices keep vm's current values.
				vm.SelectedTable = SettingsImplementationChanges.TABLENAME = "GameTable1";
				SaveThemeSetting();
				// The list is rebuilt and reassigned so the view shows what the view model
				// produces after the reset.
				await vm.ShowTableList();
				TableItemList.FlowItemsSource = vm.TableList;
				CustomToast.ShortMessage("Table settings Reset successfully!!!");
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error Theme-OnTableResetClick " + ex.Message);
			}
		}

		public async void OnFaceCardResetClick(object sender, EventArgs args)
		{
			try
			{
				vm.SelectedFaceCard = SettingsImplementationChanges.CARDDECK = "facecards1";
				SaveThemeSetting();
				await vm.ShowFaceCardList();
				FaceCardItemList.FlowItemsSource = vm.CardList;
				CustomToast.ShortMessage("Facecard settings Reset successfully!!!");
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error Theme-OnFaceCardResetClick " + ex.Message);
			}
		}

		public async void OnBackCardResetClick(object sender, EventArgs args)
		{
			try
			{
				vm.SelectedBackCard = SettingsImplementationChanges.BACKCARDNAME = "backcard3";
				SaveThemeSetting();
				await vm.ShowBackCardList();
				BackCardItemList.FlowItemsSource = vm.BackCardList;
				CustomToast.ShortMessage("Backcard settings Reset successfully!!!");
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error Theme-OnBackCardResetClick " + ex.Message);
			}
		}

		public void OnResetTapClick(object sender, EventArgs args)
		{
			OnResetClick();
		}

		public async void OnResetClick()
		{
			try
			{
				// All three defaults are applied before a single save, then the lists are reloaded
				// one after another, in the order back, face, table.
				vm.SelectedTable = SettingsImplementationChanges.TABLENAME = "GameTable1";
				vm.SelectedFaceCard = SettingsImplementationChanges.CARDDECK = "facecards1";
				vm.SelectedBackCard = SettingsImplementationChanges.BACKCARDNAME = "backcard3";
				SaveThemeSetting();
				await vm.ShowBackCardList();
				BackCardItemList.FlowItemsSource = vm.BackCardList;
				await vm.ShowFaceCardList();
				FaceCardItemList.FlowItemsSource = vm.CardList;
				await vm.ShowTableList();
				TableItemList.FlowItemsSource = vm.TableList;
				CustomToast.ShortMessage("Theme settings Reset successfully!!!");
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error theme-OnResetClick " + ex.Message);
			}
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			IsPageOpen = false;
		}

		protected override bool OnBackButtonPressed()
		{
			// Returning false leaves the back press unhandled by this page, so the default back
			// behaviour proceeds.
			return false;
		}
	}
}
