/*
 * End-to-end checks of sign-up, login, referral, OTP verification, terms and password-reset flows,
 * each run against the app on a hosted phone and a game server shared through PhoneFixture. A test
 * starts the app or logs in through the fixture, then either taps and types into views found by
 * name or drives a LoginViewModel's commands directly. It confirms each step by the toast that
 * appears, the page on top, the view model's fields, or the server's state and log. Codes the
 * server issues are read back from its state under that state's lock.
 */
using AndroidHost;
using CallaLio.ViewModels;
using CallaLio.Views.CommanPages;
using CallaLio.Views.LOGIN;
using System;
using System.Linq;
using Xamarin.Forms;
using Xunit;

namespace CallaLio.Tests
{
    /// <summary>
    /// Every class in the "phone" collection gets the same PhoneFixture, so the server's players
    /// and codes outlive a single test; each test uses its own user names, emails and numbers so
    /// they do not clash.
    /// </summary>
    [Collection("phone")]
    public class AccountTests
    {
        readonly PhoneFixture Fixture;
        public AccountTests(PhoneFixture fixture) { Fixture = fixture; }

        /// <summary>Runs the action on the main thread and waits for the toast it brings.</summary>
        static void Expect(Phone phone, string toast, Action action)
        {
            // Only toasts shown after this count are searched, so a toast with the same text from
            // an earlier step cannot satisfy the wait.
            int before = phone.Toasts.Length;
            // The action runs on the main thread, where taps and command executions are made, and
            // the wait begins only once it returns.
            phone.Main.Invoke(action);
            Assert.True(phone.WaitFor(() => phone.Toasts.Skip(before).Contains(toast)), "no toast: " + toast);
        }

        /// <summary>
        /// Starts the app again through the fixture each time, so a test that calls this twice gets
        /// a fresh login screen before navigating to registration.
        /// </summary>
        Phone OpenRegisterPage()
        {
            var phone = Fixture.StartApp();
            phone.Tap("RegisterLink");
            Assert.True(phone.WaitFor(() => phone.TopPage is RegisterPage));
            return phone;
        }

        static LoginViewModel Vm(Phone phone) => (LoginViewModel)phone.TopPage.BindingContext;

        /// <summary>
        /// The key is an email or mobile number; the result is null until the server has issued a
        /// code for it, which is why some tests poll on it.
        /// </summary>
        string Code(string key) { lock (Fixture.Server.State.Lock) return Fixture.Server.State.CodeFor(key); }

        [Fact]
        public void RegisterANewPlayer()
        {
            var phone = OpenRegisterPage();
            phone.Type("firstName", "Dora");
            phone.Type("lastLame", "Explorer");
            phone.Type("userName", "dora_01");
            phone.Type("txt_Password", "Dora123@x");
            phone.Type("EmailAddress", "dora@example.com");
            phone.Type("MobileNo", "9123456780");
            // Every field is filled but the privacy policy is not yet accepted, so this first
            // submit is expected to be refused with its own toast.
            Expect(phone, "Please read and accept privacy policy!!", () => phone.Tap("Btn_RegisterUser"));
            phone.Tap("AcceptBtn");
            Expect(phone, "Your registration is successfully.", () => phone.Tap("Btn_RegisterUser"));
            Assert.True(phone.WaitFor(() => phone.TopPage is LoginPage));

            // The second sign-up changes only the case of the user name, with a new email and
            // mobile, so the expected refusal can come only from the name counting as already
            // taken.
            phone = OpenRegisterPage();
            phone.Type("firstName", "Dora");
            phone.Type("lastLame", "Explorer");
            phone.Type("userName", "DORA_01");
            phone.Type("txt_Password", "Dora123@x");
            phone.Type("EmailAddress", "dora2@example.com");
            phone.Type("MobileNo", "9123456781");
            phone.Tap("AcceptBtn");
            Expect(phone, "Username already exists ", () => phone.Tap("Btn_RegisterUser"));

            // The first account must still log in with the password it registered with.
            Fixture.LogIn("dora_01", "Dora123@x");
        }

        [Fact]
        public void LogInFromTheRegisterPagesLoginLink()
        {
            var phone = OpenRegisterPage();
            phone.Tap("LoginHere");
            Assert.True(phone.WaitFor(() => phone.TopPage is LoginPage));
            phone.Type("txtUserName", "carolplay");
            phone.Type("txtPassword", "Carol!2024");
            phone.Tap("btnLogin");
            // The new main page drops the login and register pages above it.
            Assert.True(phone.WaitFor(() => phone.TopPage is CallaLio.Views.Home.HomeLobby));
            Assert.Empty(phone.Main.Invoke(() => Application.Current.MainPage.Navigation.ModalStack));
        }

        [Fact]
        public void CheckAReferralCode()
        {
            var phone = OpenRegisterPage();
            // An unknown referral id brings a toast and leaves RefreID empty, as the next line
            // checks.
            Expect(phone, "Please enter valid ReferId.", () => phone.Type("ReferID", "nobody99"));
            Assert.Equal("", Vm(phone).RefreID);
            phone.Type("ReferID", "alice123");
            // A valid id brings no toast to wait on, so the test waits a fixed 300 ms for the
            // check before reading RefreID.
            phone.Wait(300);
            Assert.Equal("alice123", Vm(phone).RefreID);
        }

        [Fact]
        public void VerifyTheSignUpEmailByOtp()
        {
            var phone = OpenRegisterPage();
            var vm = Vm(phone);
            // Verifying before any code has been sent is refused on its own.
            Expect(phone, "Please click on send email otp first!!", () => vm.VerifyEmailOTP.Execute(null));
            phone.Type("userName", "emma_01");
            phone.Type("EmailAddress", "alice123@example.com");
            // This address belongs to an existing player, so no code is sent.
            Expect(phone, "Email already exists!!!", () => vm.SendEmailOTP.Execute(null));
            phone.Type("EmailAddress", "emma@example.com");
            Expect(phone, "OTP send sucessfully to email id.", () => vm.SendEmailOTP.Execute(null));
            // Adding a digit to the issued code makes a wrong one.
            vm.EmailOTP = Code("emma@example.com") + "9";
            Expect(phone, "Invalid OTP", () => vm.VerifyEmailOTP.Execute(null));
            vm.EmailOTP = Code("emma@example.com");
            Expect(phone, "Email id Verified!!!", () => vm.VerifyEmailOTP.Execute(null));
            Assert.True(vm.IsEmailVerify);
        }

        [Fact]
        public void VerifyTheSignUpMobileNumberByOtp()
        {
            var phone = OpenRegisterPage();
            var vm = Vm(phone);
            Expect(phone, "Please click on send mobile otp first!!", () => vm.VerifyMobileOTP.Execute(null));
            phone.Type("userName", "fred_01");
            phone.Type("MobileNo", "9876500001");
            Expect(phone, "Mobile Number already exists!!!", () => vm.SendMobileOTP.Execute(null));
            phone.Type("MobileNo", "9000000042");
            Expect(phone, "OTP send sucessfully to Mobile number.", () => vm.SendMobileOTP.Execute(null));
            // The phone's SMS receiver hands the code to the page.
            phone.Main.Invoke(() => MessagingCenter.Send<string>(Code("9000000042"), "OtpReceived"));
            // The message sets UserMobileOPT, so the verify step below uses exactly the code the
            // server issued.
            Assert.Equal(Code("9000000042"), vm.UserMobileOPT);
            Expect(phone, "Mobile number Verified!!!", () => vm.VerifyMobileOTP.Execute(null));
            Assert.True(vm.IsMobileVerify);
        }

        [Fact]
        public void ReadTheTerms()
        {
            var phone = OpenRegisterPage();
            phone.Type("firstName", "Gina");
            phone.Tap("Terms & Conditions");
            Assert.True(phone.WaitFor(() => phone.TopPage is ProfileWebView));
            // Screen() describes each view as "type name: text", which this and the WebView check
            // match on.
            Assert.Contains("Label lblHeader: Terms & Condition", phone.Screen());
            Assert.IsType<HtmlWebViewSource>(((ProfileWebView)phone.TopPage).FindByName<WebView>("Browser").Source);
            // The page starts with an HTML source, and the WebView is then expected to show the
            // server's terms page, given up to 3000 ms.
            Assert.True(phone.WaitFor(() => phone.Screen().Contains("WebView Browser: " + Fixture.Server.BaseUrl + "/APP/TERMS.asp"), 3000));
            phone.Tap("ImgClosePopup");
            Assert.True(phone.WaitFor(() => phone.TopPage is RegisterPage));
            // The first name typed before opening the terms is still there after closing them.
            Assert.Equal("Gina", Vm(phone).RegFirstName);
        }

        [Fact]
        public void GetAPasswordResetLink()
        {
            var phone = OpenRegisterPage();
            phone.Tap("ForgotPass");
            Assert.True(phone.WaitFor(() => phone.TopPage is NewForgotPassword));
            phone.Type("txt_UserName", "bob");
            // "bob" has three characters, below the six the form accepts, so this is refused
            // without a known-user answer.
            Expect(phone, "Username should be between 6 and 12 characters", () => phone.Tap("Btn_Submit"));
            phone.Type("txt_UserName", "nobody12");
            Expect(phone, "Invalid details for reset password", () => phone.Tap("Btn_Submit"));
            phone.Type("txt_UserName", "bobsmith");
            Expect(phone, "Reset password link has been sent to your registered email.", () => phone.Tap("Btn_Submit"));
            Assert.True(phone.WaitFor(() => phone.TopPage is RegisterPage));
            // The server records the link it made for bobsmith in its log, and it must be the same
            // one kept in ResetLinks.
            Assert.True(Fixture.Server.Log.Contains("reset link " + Fixture.Server.State.ResetLinks["bobsmith"]));
        }

        [Fact]
        public void BindAnEmailToTheLoggedInAccount()
        {
            // The player is added straight into server state, under its lock, so the account
            // exists without going through sign-up.
            lock (Fixture.Server.State.Lock)
                Fixture.Server.State.Players.Add(new GameServer.Player { UserId = Fixture.Server.State.NextUserId(), UserName = "binder01", Password = "Bind@1234" });
            var phone = Fixture.LogIn("binder01", "Bind@1234");
            string loader = null;
            // The loader callback records its last call as name plus flag, so "EMAILVERIFIEDTrue"
            // below means it was last called with "EMAILVERIFIED" and true.
            var vm = phone.Main.Invoke(() => new LoginViewModel { ShowHideRegistrationLoader = (name, show) => loader = name + show });
            vm.RegUserEmailId = "bobsmith@example.com";
            Expect(phone, "Email already exists!!!", () => vm.SendEmailOTPEmailBinding.Execute(null));
            // A refused address is cleared from the view model.
            Assert.Equal("", vm.RegUserEmailId);
            vm.RegUserEmailId = "binder@example.com";
            Expect(phone, "OTP send sucessfully to email id.", () => vm.SendEmailOTPEmailBinding.Execute(null));
            vm.EmailOTP = Code("binder@example.com") + "9";
            Expect(phone, "Invalid OTP!!!", () => vm.OnVerifyAndBindMail());
            vm.EmailOTP = Code("binder@example.com");
            Expect(phone, "Email id Verified!!!", () => vm.OnVerifyAndBindMail());
            // Binding also updates the app-wide user view model, and the server's player record
            // gets the new email.
            Assert.True(App.objMainUserViewModel.IsEmailVerified);
            Assert.Equal("EMAILVERIFIEDTrue", loader);
            Assert.Equal("binder@example.com", Fixture.Server.State.FindPlayer("binder01").Email);
        }

        /// <summary>A view model as a page would set it up, for the jobs no first-commit view reaches.</summary>
        LoginViewModel NewVm(Phone phone, Action registered = null, Action reset = null) =>
            phone.Main.Invoke(() => new LoginViewModel { ShowHideRegistrationLoader = (n, s) => { }, RegisterSuccess = registered, OpenResetPasswordPage = reset });

        /// <summary>
        /// No page reaches RegisterUserIPhone, so it is run from a bare view model: a taken name is
        /// refused, a new one calls RegisterSuccess and stores the password as given.
        /// </summary>
        [Fact]
        public void RegisterUserIPhoneAddsAShortSignUp()
        {
            var phone = Fixture.StartApp();
            bool registered = false;
            var vm = NewVm(phone, () => registered = true);
            vm.IsAcceptPrivacyPolicy = true;
            vm.RegUserName = "alice123";
            vm.RegPassword = "hank1234";
            Expect(phone, "Username Already exists ", () => vm.RegisterUserIPhone.Execute(null));
            vm.RegUserName = "hank_01";
            Expect(phone, "Your registration is successful", () => vm.RegisterUserIPhone.Execute(null));
            Assert.True(registered);
            Assert.Equal("hank1234", Fixture.Server.State.FindPlayer("hank_01").Password);
        }

        [Fact]
        public void ForgetPasswordSendOtpSendsACodeToAKnownMobile()
        {
            var phone = Fixture.StartApp();
            var vm = NewVm(phone);
            vm.ForgetPassMobileNo = "9999999999";
            // A number no player has gets a refusal toast; a known one gets a code stored under
            // that number.
            Expect(phone, "Incorrect Mobile Number", () => vm.ForgetPasswordSendOTP.Execute(null));
            vm.ForgetPassMobileNo = "9876500002";
            Expect(phone, "OTP send sucessfully to Mobile number.", () => vm.ForgetPasswordSendOTP.Execute(null));
            Assert.NotNull(Code("9876500002"));
        }

        [Fact]
        public void SendVerificationCodeToUserKeepsAnEmailCode()
        {
            var phone = Fixture.StartApp();
            var vm = NewVm(phone);
            vm.UserEmailId = "carolplay@example.com";
            Expect(phone, "If your email is exists then we wiil send verification code to your email id", () => vm.SendVerificationCodeToUser(true));
            // The code is looked up by polling, as it may reach server state after the toast has
            // shown.
            Assert.True(phone.WaitFor(() => Code("carolplay@example.com") != null));
        }

        [Fact]
        public void CheckValidationCodeOpensTheResetOnceOnly()
        {
            var phone = Fixture.StartApp();
            int opened = 0;
            var vm = NewVm(phone, reset: () => opened++);
            vm.UserEmailId = "alice123@example.com";
            phone.Main.Invoke(() => vm.SendVerificationCodeToUser(true));
            Assert.True(phone.WaitFor(() => Code("alice123@example.com") != null));
            // A leading "x" makes the code wrong; the correct code then opens the reset page once,
            // and sending it a second time is refused as used, while opened stays at 1.
            vm.UserVerificationCode = "x" + Code("alice123@example.com");
            Expect(phone, "Invalid Verification Code", () => vm.OnCheckValidationCode.Execute(null));
            vm.UserVerificationCode = Code("alice123@example.com");
            phone.Main.Invoke(() => vm.OnCheckValidationCode.Execute(null));
            Assert.True(phone.WaitFor(() => opened == 1));
            Expect(phone, "Verification Code Already Used. Please click on Get a verification code and enter new verification code", () => vm.OnCheckValidationCode.Execute(null));
        }
    }
}
