using System;

namespace CallaLio.Views.Menu
{
    /// <summary>
    /// The handlers the first commit's CareerMainMenu wires but lacks: the two headers that fold
    /// their lists, and the last three variants.
    /// </summary>
    public partial class CareerMainMenu
    {
        /// <summary>
        /// Ring Game header: folds or unfolds the cash-game list; the down arrow shows it open.
        /// </summary>
        private void OnLobbyClick(object sender, EventArgs args)
        {
            LobbyMenu.IsVisible = !LobbyMenu.IsVisible;
            DownLG.Opacity = LobbyMenu.IsVisible ? 1 : 0;
            UpLG.Opacity = LobbyMenu.IsVisible ? 0 : 1;
        }

        /// <summary>
        /// Tournament header: folds or unfolds the tournament list; its divider shows with it.
        /// </summary>
        private void OnGlobalClick(object sender, EventArgs args)
        {
            GlobalMenu.IsVisible = !GlobalMenu.IsVisible;
            tornament.IsVisible = GlobalMenu.IsVisible;
            DownGT.Opacity = GlobalMenu.IsVisible ? 1 : 0;
            UpGT.Opacity = GlobalMenu.IsVisible ? 0 : 1;
        }

        /// <summary>
        /// Shows the chosen look on one radio pair and the idle look on every other pair.
        /// </summary>
        private void SelectOnly(Xamarin.Forms.Image idle, Xamarin.Forms.Image chosen)
        {
            var pairs = new[]
            {
                (RB_TexasImageLB, RB_TexasImageLB1), (RB_OmahaImageLB, RB_OmahaImageLB1), (RB_TRIT, RB_TRIT1), (RB_ORIT, RB_ORIT1),
                (RB_O5Card, RB_O5Card1), (RB_ORIT5Card, RB_ORIT5Card1), (RB_O6Card, RB_O6Card1), (RB_ORIT6Card, RB_ORIT6Card1),
                (RB_O7Card, RB_O7Card1), (RB_ORIT7Card, RB_ORIT7Card1), (RB_SNGGTImage, RB_SNGGTImage1), (RB_MTTGTImage, RB_MTTGTImage1)
            };
            foreach (var (plain, selected) in pairs)
            {
                plain.Opacity = 1;
                selected.Opacity = 0;
            }
            idle.Opacity = 0;
            chosen.Opacity = 1;
        }

        private void OnCashGameOmahaRIT7CardClick(object sender, EventArgs args)
        {
            if (RB_ORIT7Card1.Opacity == 0)
                SelectOnly(RB_ORIT7Card, RB_ORIT7Card1);
            ClubItemClicked.Invoke("CashGameOmahaRIT7Card");
        }

        private void OnGlobalSNGClick(object sender, EventArgs args)
        {
            if (RB_SNGGTImage1.Opacity == 0)
                SelectOnly(RB_SNGGTImage, RB_SNGGTImage1);
            ClubItemClicked.Invoke("GlobalSNG");
        }

        private void OnGlobalMTTClick(object sender, EventArgs args)
        {
            if (RB_MTTGTImage1.Opacity == 0)
                SelectOnly(RB_MTTGTImage, RB_MTTGTImage1);
            ClubItemClicked.Invoke("GlobalMTT");
        }
    }
}
