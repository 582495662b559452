/*
 * Shows one seat of the table in one of four states and turns table commands for that seat into
 * its display. The PlayerControlState setter redraws through ShowState: HIDE hides the whole
 * control, EMPTY shows only the seat label, and SEATED and RESERVED show the name and credit.
 * Setting PlayerSeatPosition both labels the seat and moves it round an ellipse. Once
 * SetBaseTableEvent hooks a table, each SETDETAILS command for this seat number refills
 * OBJPlayerModel and sets the seat to EMPTY or SEATED.
 */
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.Views.GameTables;
using System;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CallaLio.Views.Rummy.RummyTable
{
    /// <summary>
    /// One seat of the rummy table: the player's name and table credit, or "Seat n" while it is
    /// free. A tap on a free seat raises OnSeatHereClicked(n, "SEATONTABLE"), a tap on a seated
    /// player's info OnSeatHereClicked(n, "EMOJIBOX").
    /// </summary>
    public class CSTRummyPlayerControl : ContentView
    {
        public event Action<int, string> OnSeatHereClicked;
        public PlayerModel OBJPlayerModel = new PlayerModel();
        readonly Label LblName, LblCredit, LblSeat;
        readonly StackLayout PlayerInfo;
        int _PlayerSeatPosition;
        PlayerState _PlayerControlState = PlayerState.HIDE;

        public CSTRummyPlayerControl()
        {
            LblName = new Label { TextColor = Color.White, FontSize = 11, HorizontalTextAlignment = TextAlignment.Center };
            LblCredit = new Label { TextColor = Color.FromHex("#ADFF2F"), FontSize = 11, HorizontalTextAlignment = TextAlignment.Center };
            PlayerInfo = new StackLayout { Spacing = 0, Children = { LblName, LblCredit } };
            LblSeat = new Label { TextColor = Color.White, FontSize = 12, HorizontalTextAlignment = TextAlignment.Center };
            var seatTap = new TapGestureRecognizer();
            // Each tap re-checks the state, so a tap that lands after the state has changed raises
            // nothing.
            seatTap.Tapped += (s, e) =>
            {
                if (PlayerControlState == PlayerState.EMPTY)
                    OnSeatHereClicked?.Invoke(PlayerSeatPosition, "SEATONTABLE");
            };
            LblSeat.GestureRecognizers.Add(seatTap);
            var playerTap = new TapGestureRecognizer();
            playerTap.Tapped += (s, e) =>
            {
                if (PlayerControlState == PlayerState.SEATED)
                    OnSeatHereClicked?.Invoke(PlayerSeatPosition, "EMOJIBOX");
            };
            PlayerInfo.GestureRecognizers.Add(playerTap);
            Content = new Frame
            {
                BackgroundColor = Color.FromHex("#80000000"),
                CornerRadius = 8,
                Padding = new Thickness(6, 3),
                Content = new StackLayout { Spacing = 0, Children = { LblSeat, PlayerInfo } }
            };
            // Applies the initial HIDE, so the seat stays invisible until some state is set.
            ShowState();
        }

        /// <summary>The seat number, 1 to 10; the seat is placed round the table by it.</summary>
        public int PlayerSeatPosition
        {
            get => _PlayerSeatPosition;
            set
            {
                _PlayerSeatPosition = value;
                LblSeat.Text = "Seat " + value;
                // Seats step a sixth of a turn, starting straight below the layout position. Seat
                // 1 gives angle π/2: X 0 and Y +300 px converted. Seat 2 gives 5π/6: X ≈ -0.87 of
                // the 700 px radius and Y 0.5 of the 300 px radius. Seat 4 gives 3π/2: X 0 and Y
                // -300 px converted. Each offset is rounded to one decimal.
                double angle = Math.PI / 2 + (value - 1) * 2 * Math.PI / 6;
                TranslationX = Math.Round(Math.Cos(angle) * App.ConvertWidthPixelsToDp(700f), 1);
                TranslationY = Math.Round(Math.Sin(angle) * App.ConvertHeightPixelsToDp(300f), 1);
            }
        }

        public PlayerState PlayerControlState
        {
            get => _PlayerControlState;
            set
            {
                _PlayerControlState = value;
                ShowState();
            }
        }

        void ShowState()
        {
            IsVisible = PlayerControlState != PlayerState.HIDE;
            LblSeat.IsVisible = PlayerControlState == PlayerState.EMPTY;
            PlayerInfo.IsVisible = PlayerControlState == PlayerState.SEATED || PlayerControlState == PlayerState.RESERVED;
        }

        public void SetBaseTableEvent(BaseGameTable baseGameTable)
        {
            // Each call adds another subscription, so hooking the same table twice handles every
            // command twice.
            baseGameTable.UpdatePlayerControl += UpdatePlayerControl;
        }

        /// <summary>
        /// SETDETAILS|seat|playerId|name|credit|sitOut|displayName|imageUrl for this seat: an
        /// empty name is a free seat.
        /// </summary>
        Task UpdatePlayerControl(CmdEventArgs e)
        {
            try
            {
                // Commands for other seats, and any command other than SETDETAILS, are ignored.
                if (e.command == "SETDETAILS" && e.playerSeatNo == PlayerSeatPosition)
                {
                    string[] details = e.objCommandDetails;
                    // details must hold at least four entries. A shorter array throws inside the
                    // try and leaves the seat as it was.
                    if (string.IsNullOrEmpty(details[3]))
                    {
                        OBJPlayerModel = new PlayerModel();
                        LblName.Text = LblCredit.Text = "";
                        PlayerControlState = PlayerState.EMPTY;
                    }
                    else
                    {
                        // All parsing finishes before anything is assigned. So an unparsable id, a
                        // credit not in invariant format, a sit-out flag other than True or False
                        // (in any case), or fewer than six entries throws and leaves the model and
                        // labels unchanged. A missing display name falls back to the name.
                        OBJPlayerModel = new PlayerModel
                        {
                            PlayerId = Convert.ToInt32(details[2]),
                            PlayerName = details[3],
                            PlayerCredit = Convert.ToDouble(details[4], CultureInfo.InvariantCulture),
                            IsSitOut = Convert.ToBoolean(details[5]),
                            PlayerDisplayName = details.Length > 6 ? details[6] : details[3],
                            PlayerImageURL = details.Length > 7 ? details[7] : ""
                        };
                        LblName.Text = OBJPlayerModel.PlayerDisplayName;
                        // Shows up to two decimals with no trailing zeros: 1500 shows "1500" and
                        // 12.5 shows "12.5".
                        LblCredit.Text = OBJPlayerModel.PlayerCredit.ToString("0.##", CultureInfo.InvariantCulture);
                        PlayerControlState = PlayerState.SEATED;
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTRummyPlayerControl-UpdatePlayerControl " + ex.Message);
            }
            return Task.CompletedTask;
        }
    }
}
