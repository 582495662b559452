using AndroidHost;
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.Views.GlobalTournaments;
using CallaLio.Views.Lobby;
using System.Collections;
using System.Linq;
using Xamarin.Forms;
using Xunit;

namespace CallaLio.Tests
{
    [Collection("phone")]
    public class TournamentTests
    {
        readonly PhoneFixture Fixture;
        public TournamentTests(PhoneFixture fixture) { Fixture = fixture; }

        /// <summary>Logs in with the tournaments as seeded and the home flags of a fresh start, then taps a home tile.</summary>
        Phone LogInAndTap(string tile, string user = "alice123", string password = "Alice@123")
        {
            lock (Fixture.Server.State.Lock)
                Fixture.Server.State.SeedTournaments();
            App.objMainUserViewModel.IsSitNGO = App.objMainUserViewModel.IsTourney = false;
            var phone = Fixture.LogIn(user, password);
            if (phone.WaitFor(() => phone.TopPage?.GetType().Name == "NotificationBaners", 2000))
                phone.Back();
            Assert.True(phone.WaitFor(() => phone.TopPage?.GetType().Name == "HomeLobby"));
            if (tile != null)
            {
                phone.Tap(tile);
                Assert.True(phone.WaitFor(() => phone.TopPage is NewTourneyLobby));
            }
            return phone;
        }

        static T Named<T>(Phone phone, string name) where T : Element => phone.Main.Invoke(() => phone.TopPage.FindByName<T>(name));

        static object[] Rows(Phone phone, string list) => phone.Main.Invoke(() => ((Named<ListView>(phone, list).ItemsSource as IEnumerable) ?? new object[0]).Cast<object>().ToArray());

        [Fact]
        public void RummyTourneyLobby()
        {
            var phone = LogInAndTap("btnRummyTourney");
            Assert.True(phone.WaitFor(() => Rows(phone, "RummyTourneyList").Length == Fixture.Server.State.RummyTourneys.Count));

            phone.Tap("FREE");
            var free = Fixture.Server.State.RummyTourneys.Where(t => t.EntryFee == 0).Select(t => t.TournamentId).ToArray();
            Assert.True(phone.WaitFor(() => Rows(phone, "RummyTourneyList").Cast<RummyTournamentList>().Select(r => r.TournamentId).SequenceEqual(free)));
        }

        [Fact]
        public void PokerTourneyLobby()
        {
            var phone = LogInAndTap("btnPokerTourney");
            // "Poker Tourney" opens on the Omaha tab.
            Assert.True(phone.WaitFor(() => Rows(phone, "TourneyList1").Length > 0 && Rows(phone, "TourneyList1").Cast<MTTGameTable>().All(t => t.GameType == "OH")));

            phone.Tap("BtnAllGames");
            Assert.True(phone.WaitFor(() => Rows(phone, "TourneyList1").Cast<MTTGameTable>().Select(t => t.GameType).Distinct().OrderBy(g => g).SequenceEqual(new[] { "OH", "TX" })));
        }

        [Fact]
        public void PokerTournamentDetails()
        {
            var phone = LogInAndTap("btnPokerTourney");
            Assert.True(phone.WaitFor(() => Rows(phone, "TourneyList1").Length > 0));
            phone.Pick("TourneyList1", 0);
            Assert.True(phone.WaitFor(() => phone.TopPage is TournamentGameDetails && Rows(phone, "TourneyDetailsListView").Length == 2));

            object opened = null;
            ModCommon.ImplemultiTable.UpdateMultiTable += table => opened = table;
            phone.Pick("TourneyDetailsListView", 1);
            Assert.True(phone.WaitFor(() => opened is TourneyTableData row && row.Tournamentid == 202 && row.tableid == 2 && row.IsPlayerSeated));
            Assert.True(phone.WaitFor(() => !(phone.TopPage is TournamentGameDetails)));
        }

        [Fact]
        public void PokerTournamentDetailsRefusesATableOverTheLimit()
        {
            var phone = LogInAndTap("btnPokerTourney");
            Assert.True(phone.WaitFor(() => Rows(phone, "TourneyList1").Length > 0));
            phone.Pick("TourneyList1", 0);
            Assert.True(phone.WaitFor(() => Rows(phone, "TourneyDetailsListView").Length == 2));
            for (int i = 0; i < ModCommon.MaxTableOpenCount; i++)
                ModCommon.ActiveGameList["open-" + i] = new object();
            try
            {
                phone.Pick("TourneyDetailsListView", 0);
                Assert.True(phone.WaitFor(() => phone.Toasts.LastOrDefault() == "You can play " + ModCommon.MaxTableOpenCount + " tables at a time!!!"));
                Assert.True(phone.TopPage is TournamentGameDetails);
            }
            finally
            {
                ModCommon.ActiveGameList.Clear();
            }
        }
    }
}
