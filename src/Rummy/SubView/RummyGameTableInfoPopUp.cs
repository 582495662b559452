/*
 * Shows the table's details as seven text rows above a Close button, inside a centred frame. Each
 * public property stores its value and rewrites its row at once, so rows can be filled in any
 * order. The table row and the limits row each combine two properties. IsPageOpen is cleared by
 * Close, by the back button and by Dispose; nothing here sets it to true.
 */
using CallaLio.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using Xamarin.Forms;

namespace CallaLio.Views.Rummy.SubView
{
    /// <summary>
    /// The table's details: game, table, hand, limits, point value, decks and jokers.
    /// </summary>
    public class RummyGameTableInfoPopUp : PopupPage, IDisposable
    {
        public bool IsPageOpen;
        public int GameId;
        readonly Grid ContentGrid;
        readonly Label LblGameType, LblTable, LblHand, LblLimits, LblPointValue, LblDeck, LblFaceJoker;
        string _GameType, _tableid, _TableName, _HandNumber, _Min_Limit, _Max_Limit, _PointValue, _FaceJoker;
        int _Deck;

        public RummyGameTableInfoPopUp()
        {
            // The rows appear in the stack below in this order.
            LblGameType = Row();
            LblTable = Row();
            LblHand = Row();
            LblLimits = Row();
            LblPointValue = Row();
            LblDeck = Row();
            LblFaceJoker = Row();
            var close = new Button { Text = "Close" };
            close.Clicked += async (s, e) =>
            {
                // The flag is cleared first, so it is false even if the removal fails or the page
                // was already off the stack.
                IsPageOpen = false;
                if (PopupNavigation.Instance.PopupStack.Contains<PopupPage>(this))
                    await PopupNavigation.Instance.RemovePageAsync(this);
            };
            ContentGrid = new Grid();
            ContentGrid.Children.Add(new StackLayout { Children = { LblGameType, LblTable, LblHand, LblLimits, LblPointValue, LblDeck, LblFaceJoker, close } });
            Content = new Frame { BackgroundColor = Color.FromHex("#2B2B2B"), CornerRadius = 10, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, Content = ContentGrid };
        }

        static Label Row() => new Label { TextColor = Color.White, FontSize = 13 };

        public bool IsVisibleContentGrid
        {
            // Hides only the rows and the Close button; the framed background stays.
            get => ContentGrid.IsVisible;
            set => ContentGrid.IsVisible = value;
        }

        public string GameType { get => _GameType; set { _GameType = value; LblGameType.Text = "Game : " + value; } }
        public string tableid { get => _tableid; set { _tableid = value; ShowTable(); } }
        public string TableName { get => _TableName; set { _TableName = value; ShowTable(); } }
        public string HandNumber { get => _HandNumber; set { _HandNumber = value; LblHand.Text = "Hand : " + value; } }
        public string Min_Limit { get => _Min_Limit; set { _Min_Limit = value; ShowLimits(); } }
        public string Max_Limit { get => _Max_Limit; set { _Max_Limit = value; ShowLimits(); } }
        public string PointValue { get => _PointValue; set { _PointValue = value; LblPointValue.Text = "Point Value : " + value; } }
        public int Deck { get => _Deck; set { _Deck = value; LblDeck.Text = "Decks : " + value; } }
        public string FaceJoker { get => _FaceJoker; set { _FaceJoker = value; LblFaceJoker.Text = "Printed Joker : " + value; } }

        /// <summary>
        /// Either setter rebuilds the whole row. With TableName "Gold" and tableid "42" it reads
        /// "Table : Gold (42)", and a part not yet set shows as nothing.
        /// </summary>
        void ShowTable() => LblTable.Text = "Table : " + TableName + " (" + tableid + ")";
        /// <summary>
        /// Limits work the same way: "10" and "100" give "Min - Max : 10 - 100".
        /// </summary>
        void ShowLimits() => LblLimits.Text = "Min - Max : " + Min_Limit + " - " + Max_Limit;

        protected override bool OnBackButtonPressed()
        {
            IsPageOpen = false;
            return base.OnBackButtonPressed();
        }

        public void Dispose()
        {
            // Only the flag is reset. The page is not removed and its rows are not cleared.
            IsPageOpen = false;
        }
    }
}
