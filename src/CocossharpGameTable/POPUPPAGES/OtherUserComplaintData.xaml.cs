/*
 * Lets the user file a complaint about another player. The constructor binds a
 * GameTablePopupViewModel, gives it the target's name and id, pre-selects the abuse-language
 * reason, and closes the popup when the view model raises ClosePopup. Checkbox changes map string
 * keys onto the view model's reason flags, the complaint text is capped at 190 characters, and
 * confirming awaits vm.SaveComplaint and logs any failure.
 */
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.GameTables;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using TouchEffect;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.CocossharpGameTable.POPUPPAGES
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class OtherUserComplaintData : Rg.Plugins.Popup.Pages.PopupPage
  {
    GameTablePopupViewModel vm = new GameTablePopupViewModel();
    public OtherUserComplaintData(string UserName , Int64 UserId)
    {
      this.BindingContext = vm;
      InitializeComponent();
      vm.lblUserName = UserName;
      vm.lblUserId = UserId;
      // The checkbox and the view model flag are both set, so the screen and the data start out
      // agreeing.
      chkAbuseLng.IsChecked = true;
      vm.IsAbuseLang = true;
      vm.ClosePopup += (() =>
      {
        OnClosePopup();
      });
    }
    private void OnClosePopup()
    {
      // Popping only when the popup stack is non-empty avoids calling PopAsync with nothing to
      // remove.
      if (PopupNavigation.Instance.PopupStack.Count > 0)
      {
        PopupNavigation.Instance.PopAsync(true);
      }
    }
    private void CSTCheckBox_OnCheckedChanged(string arg1, bool arg2)
    {
      try
      {
        // The key is matched exactly, and any other key leaves every flag unchanged.
        switch (arg1)
        {
          case "AbuseLanguage":
            vm.IsAbuseLang = arg2;
            break;
          case "Cheating":
            vm.IsCheating = arg2;
            break;
          case "ChipDumping":
            vm.IsDumping = arg2;
            break;
        }
      }
      catch (Exception e)
      { }
    }
    private void PlayerComplaint_TextChanged(object sender, TextChangedEventArgs e)
    {
      try
      {
        if (e.NewTextValue != null)
        {
          // A 200-character entry is cut back to its first 190 characters.
          if (e.NewTextValue.Length > 190)
          {
            lblComplaintText.Text = lblComplaintText.Text.Remove(190);
          }
        }
      }
      catch (Exception e1)
      {
        ModCommon.TraceLog("Error EditClub-ClubNotice_TextChanged " + e1.Message.ToString());
      }
    }
    private void OnBtnClosePopup(object sender, EventArgs args)
    {
      if (PopupNavigation.Instance.PopupStack.Count > 0)
      {
        PopupNavigation.Instance.PopAsync(true);
      }
    }
    public async void OnConfirmSubmit(VisualElement sender, TouchCompletedEventArgs args)
    {
      try
      {
        await vm.SaveComplaint();
      }
      catch (Exception ex)
      {
        // The exception is logged, not shown to the user.
        ModCommon.TraceLog("Error OtherUserComplaintData-OnConfirmSubmit " + ex.Message.ToString());
      }
    }
    protected override bool OnBackButtonPressed()
    {
      // Returning false marks the back press as not handled by this page.
      return false;
    }
  }
}
