using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.GameTables;
using CallaLio.Views.GameTables;
using System.Linq;
using Xamarin.Forms;
using Xunit;

namespace CallaLio.Tests
{
    [Collection("phone")]
    public class PokerTableTests
    {
        readonly PhoneFixture Fixture;
        public PokerTableTests(PhoneFixture fixture) { Fixture = fixture; }

        [Fact]
        public void OpenAPokerRingTable()
        {
            var phone = Fixture.LogIn();
            var row = new Table { tableid = 12, TableName = "Ring 12", Blinds = "5/10" };
            phone.Main.Invoke(() => ModCommon.ImplemultiTable.NotifyMultiGameTableControl(row));

            var multi = phone.Main.Invoke(() => ((TabbedPage)Application.Current.MainPage).Children.OfType<MultiGameTable>().Single());
            var grid = phone.Main.Invoke(() => multi.Content as Grid);
            var vm = phone.Main.Invoke(() => (GameTablesViewModel)grid.BindingContext);
            Assert.Equal(12, vm.tableid);
            var cards = phone.Main.Invoke(() => grid.Children.OfType<Image>().ToList());
            Assert.Equal(10, cards.Count);
            Assert.All(cards, card => Assert.Equal(0, card.Opacity));
            Assert.All(cards, card => Assert.Equal(vm.TableDealCard, phone.Main.Invoke(() => (card.Source as FileImageSource)?.File)));
        }
    }
}
