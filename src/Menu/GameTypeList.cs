/*
 * A drop-down built in code: a dark ListView over the static GameTypes table, with each row a
 * centred white label bound to Name. A tap raises OnSelectGameType with the row's code and display
 * name; for example, tapping "PLO" passes ("OH", "PLO"). Subscribers, not this view, decide what
 * the choice filters or hides.
 */
using CallaLio.UtilityClasses;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace CallaLio.Views.Menu
{
    /// <summary>
    /// A drop-down list of the poker game types, coded as the lobby's filters code them
    /// (NewGameLobby.OpenTableAndFilters SetGameType): a tapped row raises OnSelectGameType(code, name).
    /// </summary>
    public class GameTypeList : ContentView
    {
        public class GameType
        {
            public string Code { get; set; }
            public string Name { get; set; }
        }

        /// <summary>
        /// This table is static and shared by every instance, and its order is the row order. TX
        /// and OH have names that differ from their codes, so callers that show text should use the
        /// second argument.
        /// </summary>
        public static readonly List<GameType> GameTypes = new List<GameType>
        {
            new GameType { Code = "AT", Name = "All" },
            new GameType { Code = "TX", Name = "NLH" },
            new GameType { Code = "OH", Name = "PLO" },
            new GameType { Code = "HILO", Name = "HILO" },
            new GameType { Code = "5CARD", Name = "5 Card" },
            new GameType { Code = "6CARD", Name = "6 Card" },
            new GameType { Code = "7CARD", Name = "7 Card" },
        };

        /// <summary>
        /// This is raised with (code, name); the ?. in the handler makes a tap with no subscriber
        /// do nothing.
        /// </summary>
        public event Action<string, string> OnSelectGameType;

        /// <summary>
        /// The field is public and readonly, so owners can reach the list but cannot replace it.
        /// </summary>
        public readonly ListView GameTypeListView;

        public GameTypeList()
        {
            GameTypeListView = new ListView
            {
                BackgroundColor = Color.FromHex("#212029"),
                SeparatorVisibility = SeparatorVisibility.None,
                ItemsSource = GameTypes,
                ItemTemplate = new DataTemplate(() =>
                {
                    var name = new Label { TextColor = Color.White, FontSize = App.DefaultFontSize16, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
                    name.SetBinding(Label.TextProperty, "Name");
                    return new ViewCell { View = name };
                })
            };
            GameTypeListView.ItemTapped += GameTypeListView_ItemTapped;
            Content = GameTypeListView;
        }

        void GameTypeListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // Item is the bound GameType; the pattern test skips anything else, null included.
                if (e.Item is GameType gameType)
                    OnSelectGameType?.Invoke(gameType.Code, gameType.Name);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTypeList-GameTypeListView_ItemTapped " + ex.Message);
            }
        }
    }
}
