/*
 * UI tests that drive the cashier screens on a hosted phone against the in-process game server,
 * and check both what the screen shows and what the server's player records hold afterwards. Each
 * test makes a fresh player through NewPlayer, seeds that player's server state under the state
 * lock when it needs history, accounts, withdrawals or messages, then logs in through OpenCashier
 * or OpenWithdraw. Steps run through Tap, Type and Pick on control names, and checks poll the
 * screen text with WaitFor. Pages and popups built by hand are created and pushed inside
 * phone.Main.Invoke.
 */
using AndroidHost;
using CallaLio.UtilityClasses;
using CallaLio.Views.Cashier;
using System.Linq;
using Xunit;

namespace CallaLio.Tests
{
    /// <summary>
    /// xUnit runs classes in one named collection one after another rather than in parallel, so
    /// these tests share the phone and server without racing each other.
    /// </summary>
    [Collection("phone")]
    public class CashierTests
    {
        /// <summary>
        /// Shared by every test here; it supplies the server, its state and the LogIn entry point.
        /// </summary>
        readonly PhoneFixture Fixture;
        public CashierTests(PhoneFixture fixture) { Fixture = fixture; }

        /// <summary>A new real-money player, so that each test starts from its own state.</summary>
        GameServer.Player NewPlayer(double chips = 2500, int vip = 120)
        {
            // The id draw and the add happen under one hold of the state lock, so the new id and
            // the stored player stay consistent for other holders of that lock.
            var state = Fixture.Server.State;
            lock (state.Lock)
            {
                long id = state.NextUserId();
                // The user name and email are built from the id, so each call gives a name and
                // address no earlier player holds.
                var player = new GameServer.Player { UserId = id, UserName = "cash" + id, Password = "Cash@123", Email = "cash" + id + "@example.com", FirstName = "Cash", LastName = "Player", PlayerChip = chips, VIPChips = vip, IsEmailVerified = true };
                state.Players.Add(player);
                return player;
            }
        }

        /// <summary>Logs the player in, then taps the lobby's cashier icon (it opens on DEPOSIT).</summary>
        Phone OpenCashier(GameServer.Player player)
        {
            var phone = Fixture.LogIn(player.UserName, player.Password);
            // After login the top page is either the lobby or a banner page; the banner is matched
            // by its type name and dismissed with Back before the lobby is expected.
            Assert.True(phone.WaitFor(() => phone.TopPage is Views.Home.HomeLobby || phone.TopPage?.GetType().Name == "NotificationBaners"));
            if (phone.TopPage?.GetType().Name == "NotificationBaners")
                phone.Back();
            Assert.True(phone.WaitFor(() => phone.TopPage is Views.Home.HomeLobby));
            phone.Tap("imgCashier");
            // The DEPOSIT tab's quick-amount button being on screen is what shows the cashier
            // opened on its default tab, not only that the page was pushed.
            Assert.True(phone.WaitFor(() => phone.TopPage is CashierHomePage && phone.Screen().Contains("BtnQikDeposit10000")));
            phone.Wait(100); // the tab's one-tick show animation ends
            return phone;
        }

        /// <summary>
        /// Polls the screen text until it contains the given text and returns WaitFor's result, so
        /// each caller wraps it in Assert.True.
        /// </summary>
        bool Shows(Phone phone, string text) => phone.WaitFor(() => phone.Screen().Contains(text));

        [Fact]
        public void OpenTheCashierAndSwitchTabs()
        {
            var phone = OpenCashier(NewPlayer());
            phone.Tap("RedeemBox");
            // Switching to REDEEM must remove the DEPOSIT and WITHDRAW controls, not just add the
            // redeem button.
            Assert.True(Shows(phone, "btnRedeemVipPoints"));
            var screen = phone.Screen();
            Assert.DoesNotContain("BtnQikDeposit10000", screen);
            Assert.DoesNotContain("BtnWithdraw", screen);
        }
    
        [Fact]
        public void Dashboard()
        {
            var player = NewPlayer(1234);
            lock (Fixture.Server.State.Lock)
            {
                // The history is seeded before login, so the dashboard must list these references
                // on its first load.
                player.History.Add(new GameServer.CashierEvent { Type = "DEPOSIT", Amount = 700, Date = System.DateTime.UtcNow, Reference = "ORD-A" });
                player.History.Add(new GameServer.CashierEvent { Type = "WITHDRAW", Amount = 300, Date = System.DateTime.UtcNow, Reference = "WD-B" });
            }
            var phone = OpenCashier(player);
            phone.Tap("DashboardBox");
            Assert.True(Shows(phone, "₹1234"));
            Assert.True(Shows(phone, "WD-B"));
            Assert.True(Shows(phone, "ORD-A"));
            // The VIP figure comes from NewPlayer's default of 120.
            Assert.True(Shows(phone, "VIP chips: 120"));
        }
    
        [Fact]
        public void Deposit()
        {
            var player = NewPlayer(2500);
            var phone = OpenCashier(player);
            phone.Tap("BtnDeposit");
            // Tapping Deposit with no amount chosen must be refused before any order exists.
            Assert.True(Shows(phone, "Please enter a valid amount"));

            phone.Tap("BtnQikDeposit10000");
            phone.Tap("BtnDeposit");
            Assert.True(phone.WaitFor(() => phone.TopPage is Views.CommanPages.DepositWebView));
            // Single asserts exactly one order was created by the one valid tap; its id is then
            // expected in the payment URL.
            string orderId = player.Orders.Single().OrderId;
            Assert.True(Shows(phone, "/Gateway/Pay?OrderId=" + orderId));
            // The balance must not move until the order is paid.
            Assert.Equal(2500, player.PlayerChip);

            // Marks the order paid on the server side; the dashboard must then show 2500 + 10000 =
            // 12500 and list the order id.
            Assert.True(Fixture.Server.PayOrder(orderId));
            phone.Tap("ImgClosePopup");
            Assert.True(phone.WaitFor(() => phone.TopPage is CashierHomePage));
            phone.Tap("DashboardBox");
            Assert.True(Shows(phone, "₹12500"));
            Assert.True(Shows(phone, orderId));
        }
    
        /// <summary>On ADD BANK: picks the bank of that row and saves the account.</summary>
        static void SaveBank(Phone phone, int bankRow, string account, string ifsc)
        {
            phone.Tap("AddBankBox");
            // Waits for the save button to appear and the deposit button to go, which shows the
            // tab has really switched.
            Assert.True(phone.WaitFor(() => phone.Screen().Contains("BtnSaveBank") && !phone.Screen().Contains("BtnQikDeposit10000")));
            // Same short pause as OpenCashier's, for the tab's show animation.
            phone.Wait(100);
            phone.Tap("lblAddBankName");
            phone.Pick("DroupDownBanks", bankRow);
            phone.Type("txtAccountNumber", account);
            phone.Type("txtIFSCCode", ifsc);
            phone.Type("txtBankFirstName", "Cash");
            phone.Type("txtBankLastName", "Player");
            // Tapping the document image attaches a document; the test checks this through
            // HasDocument on the stored account.
            phone.Tap("imgBankDoc");
            phone.Tap("BtnSaveBank");
        }

        [Fact]
        public void AddABankAccount()
        {
            var player = NewPlayer();
            var phone = OpenCashier(player);
            SaveBank(phone, 1, "12345678901", "HDFC0001234");
            Assert.True(Shows(phone, "Bank account saved"));
            Assert.True(player.BankAccounts.Single().HasDocument);

            // The same account number and IFSC again must be refused, and the 999 / HDFC01 pair
            // must fail IFSC validation; neither may add a record, as the final Assert.Single
            // checks.
            SaveBank(phone, 1, "12345678901", "HDFC0001234");
            Assert.True(Shows(phone, "Bank account already exists"));
            SaveBank(phone, 1, "999", "HDFC01");
            Assert.True(Shows(phone, "Please enter a valid IFSC code"));

            phone.Tap("WithdrawBox");
            Assert.True(Shows(phone, "BtnWithdraw"));
            phone.Tap("lblWithdrawBank");
            // The withdraw bank list must offer the saved account as bank name and account number.
            Assert.True(Shows(phone, "HDFC Bank - 12345678901"));
            Assert.Single(player.BankAccounts);
        }
    
        /// <summary>A player with a saved account, on the WITHDRAW tab with that account chosen.</summary>
        Phone OpenWithdraw(GameServer.Player player)
        {
            lock (Fixture.Server.State.Lock)
                player.BankAccounts.Add(new GameServer.SavedBankAccount { Id = 9000 + (int)player.UserId, BankID = "2", BankName = "HDFC Bank", AccountNumber = "5550001", IFSCCode = "HDFC0000001", FirstName = "Cash", LastName = "Player" });
            var phone = OpenCashier(player);
            phone.Tap("WithdrawBox");
            Assert.True(Shows(phone, "BtnWithdraw"));
            phone.Wait(100);
            phone.Tap("lblWithdrawBank");
            // Row 0 is the only saved account, so the account number line confirms it was chosen.
            phone.Pick("DroupDownWithdrawBanks", 0);
            Assert.True(Shows(phone, "lblWithdrawAccountNo: 5550001"));
            return phone;
        }

        [Fact]
        public void WithdrawWithItsBreakdown()
        {
            var player = NewPlayer(2500);
            var phone = OpenWithdraw(player);
            phone.Type("txtWithdrawAmount", "500");
            phone.Type("txtWithdrawPassword", "Wrong@1");
            phone.Tap("BtnWithdraw");
            // A wrong password must be refused before any confirm popup opens.
            Assert.True(Shows(phone, "Invalid password"));

            phone.Type("txtWithdrawPassword", player.Password);
            phone.Tap("BtnWithdraw");
            Assert.True(phone.WaitFor(() => phone.TopPage is WithdrawConfirmPopup));
            // For 500 requested the popup shows 150 TDS and 500 - 150 = 350 eligible; after Yes
            // the balance drops by the full 500, 2500 to 2000, and one PENDING request is stored.
            Assert.True(Shows(phone, "TDS Amount : 150"));
            Assert.Contains("Eligible Withdraw Amount: 350", phone.Screen());
            phone.Tap("BtnYes");
            Assert.True(phone.WaitFor(() => phone.TopPage is CashierHomePage));
            Assert.True(Shows(phone, "₹2000"));
            Assert.Equal(2000, player.PlayerChip);
            Assert.Equal("PENDING", player.Withdrawals.Single().Status);
            Assert.True(Shows(phone, "BtnPendingRequest"));
        }

        [Fact]
        public void TheBreakdownsWagerFollowsPlay()
        {
            var player = NewPlayer(2500);
            var other = NewPlayer(2500);
            // One real-money round at a points table (a point a rupee): the other player drops.
            int tableId = 7000 + (int)player.UserId;
            // The countdown is set before either client takes a seat.
            Fixture.Server.State.Rummy.CountdownMs = 200;
            using (var mine = new TableClient(Fixture.Server.RummyPort, player.UserName, tableId))
            using (var theirs = new TableClient(Fixture.Server.RummyPort, other.UserName, tableId))
            {
                // Each client reserves its own seat, 1 and 2, at the same table.
                mine.Send($"SEATRESERVEDREQ|{player.UserName}|1|{tableId}");
                theirs.Send($"SEATRESERVEDREQ|{other.UserName}|2|{tableId}");
                // The second player waits for its turn message before dropping, then the first
                // waits for the winner message, so the round has finished before the clients are
                // disposed at the end of the using blocks.
                theirs.WaitFor("TURN|");
                theirs.Send("DROP|2|0");
                mine.WaitFor("WINNERPOINT|");
            }
            var phone = OpenWithdraw(player);
            phone.Type("txtWithdrawAmount", "500");
            phone.Type("txtWithdrawPassword", player.Password);
            phone.Tap("BtnWithdraw");
            Assert.True(phone.WaitFor(() => phone.TopPage is WithdrawConfirmPopup));
            // The wager and expected VIP figures on the popup must reflect the round just played,
            // not be zero.
            Assert.True(Shows(phone, "Accumulated Wager : 80"));
            Assert.Contains("Expected VIP Point : 0.8", phone.Screen());
        }

        [Fact]
        public void WithdrawConfirmRefusesNothingEligible()
        {
            var phone = OpenCashier(NewPlayer());
            // The popup is built with an eligible amount of "0" and pushed directly, skipping the
            // withdraw form.
            phone.Main.Invoke(() => Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new WithdrawConfirmPopup(new Models.WithdrawConditionsData { WithdrawAmount = "100", ActualWithdraw = "0", TotalWithdrawal = "100", TotalDeposit = "0" })));
            Assert.True(phone.WaitFor(() => phone.TopPage is WithdrawConfirmPopup));
            phone.Tap("BtnYes");
            Assert.True(phone.WaitFor(() => phone.Toasts.LastOrDefault() == "Eligible withdraw amount must be greater than zero!!"));
            // Yes must only raise the toast and leave the popup open on top.
            Assert.True(phone.TopPage is WithdrawConfirmPopup);
        }
    
        [Fact]
        public void CancelAPendingWithdrawal()
        {
            var player = NewPlayer(2000);
            lock (Fixture.Server.State.Lock)
                player.Withdrawals.Add(new GameServer.WithdrawalRequest { RequestId = 777, TransId = "WD777", Amount = 500, Date = System.DateTime.UtcNow, Status = "PENDING" });
            var phone = OpenWithdraw(player);
            Assert.True(Shows(phone, "BtnPendingRequest"));
            phone.Tap("BtnPendingRequest");
            Assert.True(phone.WaitFor(() => phone.TopPage is CancelWithdrawRequest));
            phone.Tap("Icon_CancelPendingReq.png");
            Assert.True(phone.WaitFor(() => phone.TopPage is Views.CommanPages.ConfirmationPage));
            phone.Tap("ImgYes");
            Assert.True(phone.WaitFor(() => phone.Toasts.LastOrDefault() == "Withdrawal Request cancelled."));
            Assert.True(phone.WaitFor(() => phone.TopPage is CashierHomePage));
            Assert.True(Shows(phone, "₹2500"));
            Assert.Equal("CANCELLED", player.Withdrawals.Single().Status);

            // The same request, already cancelled on the server, is pushed again as stale data;
            // the second cancel must fail with the generic toast and leave the balance at 2500,
            // not 3000.
            var stale = new Models.PlayerPendingTransactions { ObjPendingTransactions = new[] { new Models.PendingTransList { RequestId = 777, TransId = "WD777", Amount = 500, Status = "PENDING" } } };
            phone.Main.Invoke(() => Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new CancelWithdrawRequest(stale)));
            Assert.True(phone.WaitFor(() => phone.TopPage is CancelWithdrawRequest));
            phone.Tap("Icon_CancelPendingReq.png");
            Assert.True(phone.WaitFor(() => phone.TopPage is Views.CommanPages.ConfirmationPage));
            phone.Tap("ImgYes");
            Assert.True(phone.WaitFor(() => phone.Toasts.LastOrDefault() == "Something went wrong, Please try again!!"));
            Assert.Equal(2500, player.PlayerChip);
        }
    
        [Fact]
        public void VipRedeem()
        {
            var player = NewPlayer(2500, 120);
            var phone = OpenCashier(player);
            phone.Tap("RedeemBox");
            // With 120 VIP points the redeem note shows, and redeeming gives 12 credits, 2500 + 12
            // = 2512, and leaves 0 points.
            Assert.True(Shows(phone, "Your VIP points can be redeemed"));
            phone.Tap("btnRedeemVipPoints");
            Assert.True(Shows(phone, "Redeemed 12 credits"));
            Assert.True(Shows(phone, "₹2512"));
            Assert.Equal(0, player.VIPChips);

            // A second player with 99 points gets no redeem note, and the tap is refused with a
            // message.
            phone = OpenCashier(NewPlayer(2500, 99));
            phone.Tap("RedeemBox");
            Assert.True(Shows(phone, "btnRedeemVipPoints"));
            Assert.DoesNotContain("Your VIP points can be redeemed", phone.Screen());
            phone.Tap("btnRedeemVipPoints");
            Assert.True(Shows(phone, "Not enough VIP points to redeem"));
        }
    
        /// <summary>A view of the KYC page on top, by its field's name.</summary>
        static T KycField<T>(Phone phone, string name) =>
            (T)typeof(UploadKYCDocument).GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(phone.TopPage);

        /// <summary>Taps a KYC slot and picks the gallery in its action sheet.</summary>
        static void PickFromGallery(Phone phone, string slot)
        {
            // Counting action-sheet lines before the tap lets the wait see a new sheet rather than
            // one an earlier slot opened.
            int sheets = phone.Lines.Count(l => l.StartsWith("[actionsheet]"));
            phone.Tap(slot);
            Assert.True(phone.WaitFor(() => phone.Lines.Count(l => l.StartsWith("[actionsheet]")) > sheets));
            // Option 1 of the sheet is the gallery, which in this harness is answered by the
            // phone's PickPhoto.
            phone.Pick("dialog", 1);
            // The slot name doubles as the page's field name for that image.
            var image = KycField<Xamarin.Forms.Image>(phone, slot);
            // The image counts as filled once its source becomes a stream source, allowing up to
            // 3000 ms.
            Assert.True(phone.WaitFor(() => image.Source is Xamarin.Forms.StreamImageSource, 3000));
        }

        [Fact]
        public void Kyc()
        {
            var player = NewPlayer();
            var phone = OpenCashier(player);
            phone.Tap("KYCDocumentBox");
            Assert.True(Shows(phone, "KYC: NOT SUBMITTED"));
            phone.Type("txtPANCardNumber", "ABCDE123");
            phone.Type("txtAdharCardNumber", "123456789012");
            phone.Type("txtKycFirstName", "Cash");
            phone.Type("txtKycLastName", "Player");
            phone.Tap("BtnSaveKyc");
            // An eight-character PAN is refused; the ten-character one is then accepted and stored
            // on the player.
            Assert.True(Shows(phone, "Please enter a valid PAN card number"));
            phone.Type("txtPANCardNumber", "ABCDE1234F");
            phone.Tap("BtnSaveKyc");
            Assert.True(Shows(phone, "KYC: PENDING"));
            Assert.Equal("ABCDE1234F", player.Kyc.PAN);

            // A second player exercises the separate upload page, reached directly by name.
            var other = NewPlayer();
            phone = Fixture.LogIn(other.UserName, other.Password);
            phone.Open("UploadKYCDocument");
            Assert.True(phone.WaitFor(() => phone.TopPage is UploadKYCDocument));
            PickFromGallery(phone, "KYCDocument1");
            PickFromGallery(phone, "KYCDocument2");
            phone.Type("lblPanNo", "FGHIJ5678K");
            phone.Type("lblAdharNo", "987654321098");
            phone.Type("txt_FirstName", "Other");
            phone.Type("txt_LastName", "Player");
            // A web page where the upload's answer should be: the loader hides and Submit works again.
            var submit = KycField<Xamarin.Forms.Label>(phone, "LblSubmitButton");
            // BaseURL is pointed at a path where the server answers with a web page, and restored
            // in finally so later steps and tests reach the real API even if an assertion throws.
            ModCommon.BaseURL = Fixture.Server.BaseUrl + "/down";
            try
            {
                phone.Tap("LblSubmitButton");
                Assert.True(phone.WaitFor(() => Fixture.Server.Log.Contains("GET /down/api/UploadKYCDocument")));
                // The Submit label's enabled state is read inside phone.Main.Invoke, and the
                // loader must be hidden too.
                Assert.True(phone.WaitFor(() => phone.Main.Invoke(() => submit.IsEnabled) && !phone.Shows("LoginPageLoder")));
            }
            finally
            {
                ModCommon.BaseURL = Fixture.Server.BaseUrl;
            }
            // With the real BaseURL back, a second Submit must store the KYC as PENDING with both
            // numbers.
            phone.Tap("LblSubmitButton");
            Assert.True(phone.WaitFor(() => other.Kyc.Status == "PENDING"));
            Assert.Equal("FGHIJ5678K", other.Kyc.PAN);
            Assert.Equal("987654321098", other.Kyc.Aadhaar);
        }
    
        [Fact]
        public void Messages()
        {
            var player = NewPlayer();
            lock (Fixture.Server.State.Lock)
                for (int i = 1; i <= 25; i++)
                    player.Messages.Add(new GameServer.CashierMessage { Subject = "Msg " + i, Message = "Text " + i, Date = System.DateTime.UtcNow });
            var phone = OpenCashier(player);
            phone.Tap("MessagesBox");
            Assert.True(phone.WaitFor(() => phone.TopPage is Controls.xPopup));
            // The trailing newline makes "Msg 1\n" match only message 1, not messages 10 to 19.
            Assert.True(Shows(phone, "Msg 6\n"));
            Assert.True(Shows(phone, "Msg 1\n"));
            // The log must show one request from offset 0 and one from 20, and all 25 rows must
            // end up on screen.
            Assert.True(Fixture.Server.Log.Contains("GetPlayerMessages " + player.UserName + " from 0"));
            Assert.True(Fixture.Server.Log.Contains("GetPlayerMessages " + player.UserName + " from 20"));
            Assert.Equal(25, phone.Screen().Split('\n').Count(l => l.Contains(": Msg ")));
        }
    
        [Fact]
        public void ChangeEmail()
        {
            var player = NewPlayer();
            var phone = OpenCashier(player);
            phone.Tap("DashboardBox");
            Assert.True(Shows(phone, "lblEmailId: " + player.Email));
            phone.Type("txtNewEmailId", "alice123@example.com");
            phone.Tap("BtnChangeEmail");
            // An address that already belongs to a player is refused; a unique one is stored and
            // resets IsEmailVerified to false.
            Assert.True(Shows(phone, "Email already exists!!!"));
            phone.Type("txtNewEmailId", "new" + player.UserName + "@example.com");
            phone.Tap("BtnChangeEmail");
            Assert.True(Shows(phone, "Email id changed"));
            Assert.Equal("new" + player.UserName + "@example.com", player.Email);
            Assert.False(player.IsEmailVerified);
        }
    
        [Fact]
        public void PopupsNothingOpens()
        {
            var player = NewPlayer();
            lock (Fixture.Server.State.Lock)
                player.BankAccounts.Add(new GameServer.SavedBankAccount { Id = 1, BankID = "2", BankName = "HDFC Bank", AccountNumber = "5550001", IFSCCode = "HDFC0000001", FirstName = "Cash", LastName = "Player" });
            var phone = Fixture.LogIn(player.UserName, player.Password);
            var popups = Rg.Plugins.Popup.Services.PopupNavigation.Instance;

            // The note popup is opened for the withdraw note; stripping "WithdrawNoteGrid" and
            // then finding no "NoteGrid" line checks that only the withdraw grid shows.
            phone.Main.Invoke(() => popups.PushAsync(new CashierDepositNotePopup("CallFromWithdrawNote")));
            Assert.True(Shows(phone, "WithdrawNoteGrid"));
            Assert.DoesNotContain("NoteGrid\n", phone.Screen().Replace("WithdrawNoteGrid", ""));
            phone.Tap("ImgClosePopup");
            Assert.True(phone.WaitFor(() => !(phone.TopPage is CashierDepositNotePopup)));

            bool closed = false;
            // The popup is built inside phone.Main.Invoke, and its PopupClose handler sets a flag
            // so the test can see Yes raised it.
            var gateway = phone.Main.Invoke(() => new ClosePaymentGatewayPopup { IsPageOpen = true });
            gateway.PopupClose += () => closed = true;
            phone.Main.Invoke(() => popups.PushAsync(gateway));
            Assert.True(phone.WaitFor(() => phone.TopPage == gateway));
            phone.Tap("BtnYes");
            Assert.True(phone.WaitFor(() => closed && phone.TopPage != gateway));

            System.Collections.Generic.List<string> chosen = null;
            // The bank popup gets only the bank name and id; the account number and holder name in
            // the chosen list must come from the player's saved account, seeded with Id 1 before
            // login.
            var banks = phone.Main.Invoke(() => new BankListForWithdrawPopup(new[] { new ViewModels.Cashier.CashierViewModel.AllBanks { MyBankName = "HDFC Bank", BankID = "2" } }));
            banks.WithdrawBankMenuCommand += list => chosen = list;
            phone.Main.Invoke(() => popups.PushAsync(banks));
            Assert.True(phone.WaitFor(() => phone.TopPage == banks));
            phone.Pick("BankListView", 0);
            Assert.True(phone.WaitFor(() => chosen != null));
            // The chosen list holds, in order, bank name, bank id, account number, and first and
            // last name joined by a space.
            Assert.Equal(new[] { "HDFC Bank", "2", "5550001", "Cash Player" }, chosen);
            Assert.True(phone.WaitFor(() => phone.TopPage != banks));
        }
    }
}
