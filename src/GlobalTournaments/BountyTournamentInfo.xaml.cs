/*
 * A popup page that shows the bounty details of one tournament. The constructor turns the passed
 * object into a tournament id and binds a fresh view model before the XAML loads. Each time the
 * page appears, it fetches the player's registration status and copies its bounty fields into that
 * view model. It then shows either the bounty pool labels or the per-player bounty labels,
 * depending on the bounty type. The close button and a completed touch both close the top popup,
 * but only when the popup stack is not empty.
 */
using CallaLio.LanguageHelpers;
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.Tournament;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using TouchEffect;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.GlobalTournaments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BountyTournamentInfo : Rg.Plugins.Popup.Pages.PopupPage
    {
        TournamentViewModel tvm;
        TourRegData playerRegStatus = new TourRegData();

        public BountyTournamentInfo(object TempObj)
        {
            tvm = new TournamentViewModel(0);
            // Convert.ToInt32 throws on a non-numeric or out-of-range object and turns null into
            // 0.
            tvm.TourID = Convert.ToInt32(TempObj);
            BindingContext = tvm;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // GetTourRegStatus is async void, so this catch only sees exceptions thrown before
                // its first await; later failures are logged inside that method.
                GetTourRegStatus(tvm.TourID);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error BountyTournamentInfo-OnAppearing " + (ex.Message).ToString()); ;
            }
        }

        public async void GetTourRegStatus(long TourID)
        {
            try
            {
                playerRegStatus = await tvm.GetTournamentRegStatus(TourID);

                tvm.BountyType = playerRegStatus.BountyType;
                tvm.BountyFees = playerRegStatus.BountyFee;
                tvm.BountyPool = playerRegStatus.BountyPool;
                tvm.BountyDesc = playerRegStatus.BountyDesc;
                tvm.BountyPlayer = playerRegStatus.BountyPlayer;

                // The comparison is exact and case-sensitive, so any other value, including null,
                // shows the per-player labels. Labels are only ever made visible here and never
                // hidden again.
                if (tvm.BountyType == "KNOCKOUT" || tvm.BountyType == "PROGRESSIVE")
                {
                    LblBountyPool.IsVisible = true;
                    LblBountyPoolTxt.IsVisible = true;
                }
                else
                {
                    LblBountyPlayer.IsVisible = true;
                    LblBountyPlayerTxt.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error BountyTournamentInfo-GetTourRegStatus " + (ex.Message).ToString());
            }
        }

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            // The count check keeps PopAsync from running on an empty popup stack; the returned
            // task is not awaited.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
            }
        }

        private void Handle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Language BountyTournamentInfo-Handle_TouchCompleted " + (ex.Message).ToString()); ;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            return false;       
        }

        public bool IsPageOpen;
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // IsPageOpen is only ever cleared in this class and never set to true.
            IsPageOpen = false;
        }
    }
}
