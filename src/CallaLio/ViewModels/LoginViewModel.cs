/*
 * Drives the sign-up, OTP verification, email-binding and forgot-password screens. The constructor
 * binds each ICommand to a handler. Most handlers first run a validator that shows a toast and
 * returns false at the first bad field. They then post a request object to a named web-service
 * method and map the returned JSON scalar to toasts and bindable flags. The send steps set
 * IsSendEmailOTP and IsSendMobileOTP, and the verify steps read them, so a send must run before
 * its verify. The view must assign the ShowHideRegistrationLoader, RegisterSuccess and
 * OpenResetPasswordPage delegates before the related commands run. Account context such as SkinID
 * and UserId is read from App.objMainUserViewModel.
 */
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.WebCall;
using Newtonsoft.Json;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Extensions;
using System;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;
namespace CallaLio.ViewModels
{
    /// <summary>
    /// Bindable view model; every property setter goes through the inherited SetProperty, passing
    /// the property name explicitly rather than relying on CallerMemberName.
    /// </summary>
    class LoginViewModel : ChangePropertyClass
    {
        /// <summary>
        /// Register-button enablement. OnRegisterUser clears it while a registration request is in
        /// flight and restores it on the success, validation-failure and exception paths.
        /// </summary>
        private bool _IsAllowRegister = true;
        /// <summary>
        /// Bound by the view to enable or disable the register control; OnRegisterUser is the only
        /// code here that writes it.
        /// </summary>
        public bool IsAllowRegister { get { return _IsAllowRegister; } set { SetProperty(ref _IsAllowRegister, value, "IsAllowRegister"); } }
        #region "Register"
        /// <summary>
        /// Backing field for PromoCode. It starts as an empty string, so OnRegisterUser sends ""
        /// rather than null when the user types no promo code.
        /// </summary>
        public string _PromoCode = string.Empty;
        /// <summary>
        /// Backing field for IsEnabledSendOTP. It starts true, so the send-mobile-OTP control is
        /// usable when the page first appears.
        /// </summary>
        bool _isEnabledSendOTP = true;
        #endregion
        /// <summary>
        /// Creates every command the view binds to and seeds the defaults the registration requests
        /// rely on. It must finish before binding, because the command properties are otherwise
        /// null.
        /// </summary>
        public LoginViewModel()
        {
            #region"ForgotPassword"
            // Checks a forgot-password verification code through the VerificationCodeCheck service
            // and opens the reset page on success.
            OnCheckValidationCode = new Command(OnCheckVerificationCode);
            #endregion
            #region "Register"
            // The command named RegisterUserIPhone runs the short username-and-password
            // registration, not the full registration in OnRegisterUser.
            RegisterUserIPhone = new Command(OnRegisterUserIPhone);
            // Despite its name, the handler sends only the trimmed username to GetForgotPassword;
            // UserNewPassword is not part of that request.
            UpdateForgetPassword = new Command(OnUpdatePassword);
            // Sends a registration mobile OTP after the 8–10 digit check in IsValidMobileNumber,
            // without the username check used by SendMobileOTP.
            GenerateOTPForReg = new Command(OnSendOTPReg);
            // Validates ForgetPassMobileNo and then requests a password-reset OTP by SMS.
            ForgetPasswordSendOTP = new Command(OnForgetPasswordSendOTP);
            // Registration email OTP: needs both a username and an email address before anything
            // is sent.
            SendEmailOTP = new Command(OnSendEmailOTP);
            // Email OTP for binding an address to the already signed-in account, identified by
            // App.objMainUserViewModel.UserId.
            SendEmailOTPEmailBinding = new Command(OnSendEmailOTPBindMail);
            // Verification is refused until SendEmailOTP or SendEmailOTPEmailBinding has set
            // IsSendEmailOTP.
            VerifyEmailOTP = new Command(OnVerifyEmailOTP);
            // Disables the send control while it validates, then hands off to
            // PermissionCheckerForReg.
            SendMobileOTP = new Command(OnSendMobileOTP);
            // Verification is refused until a mobile send has set IsSendMobileOTP.
            VerifyMobileOTP = new Command(OnVerifyMobileOTP);
            // ISDNum is seeded with "+" so the user completes the country code after it. Every OTP
            // request sends ISDNum followed by the trimmed number: if ISDNum becomes "+44" and the
            // number is "71234567", the service receives "+4471234567". IsValidMobileNumber caps
            // ISDNum at 4 characters, which allows "+" plus three digits.
            ISDNum = "+";
            // Description labels the registration source sent by OnRegisterUser. For any
            // CurrentDevice value other than "ANDROID" or "iOS" it stays null.
            if (ModCommon.CurrentDevice == "ANDROID")
                Description = "SignUp from Android";
            else if (ModCommon.CurrentDevice == "iOS")
                Description = "SignUp from iOS";
            #endregion
        }
        #region "ForgetPassword"
        /// <summary>
        /// Public backing field for UserEmailId; assigning it directly skips the change
        /// notification raised by the property.
        /// </summary>
        public string Useremailid;
        /// <summary>
        /// Public backing field for UserVerificationCode; direct writes skip the change
        /// notification.
        /// </summary>
        public string Userverificationcode;

        //get or set user email id
        public string UserEmailId
        {
            // Read by CheckEmailValidation, SendVerificationCodeToUser and
            // OnCheckVerificationCode; the value is not trimmed anywhere, so the email regex sees
            // any surrounding spaces.
            get { return Useremailid; }
            // Raises a change notification named "UserEmailId" so bound entries refresh.
            set { SetProperty(ref Useremailid, value, "UserEmailId"); }
        }

        //get or Set new Password
        public string UserNewPassword { get; set; }

        //get or set verification code
        public string UserVerificationCode
        {
            // Checked for blank input in OnCheckVerificationCode and sent as typed in the
            // VerficationCode field.
            get { return Userverificationcode; }
            // Raises a change notification named "UserVerificationCode".
            set { SetProperty(ref Userverificationcode, value, "UserVerificationCode"); }
        }

        //open reset password page
        public Action OpenResetPasswordPage;
        /// <summary>
        /// Set true by SendVerificationCodeToUser when a code is mailed, and cleared by
        /// OnCheckVerificationCode once a code is accepted.
        /// </summary>
        public bool IsNotificationCodeClick { get; set; }
        #endregion

        #region "Register"

        //get or set user name
        public string RegUserName { get; set; }
        //get or set first name
        public string RegFirstName { get; set; }
        //get or set last name
        public string RegLastName { get; set; }
        //get or set password
        public string RegPassword { get; set; }
        //get or set mobile no
        public string RegMobileNo { get; set; }
        //get or set ISD code
        public string ISDNum { get; set; }

        /// <summary>
        /// Written only by VerifyMobileOTP1, which stores the raw server reply string here.
        /// </summary>
        public string RecdTokenID { get; set; }

        //get or set is valid mobile no;
        public bool IsMobileVerified { get; set; }

        //get or set is valid email id;
        public bool IsEmailVerified { get; set; }

        //Register success action
        public Action RegisterSuccess;

        /// <summary>
        /// Public backing field for RecdOTP; direct assignment bypasses the change notification.
        /// </summary>
        public string RecdOTPRef;

        /// <summary>
        /// Bindable wrapper over RecdOTPRef, notifying under the name "RecdOTP".
        /// </summary>
        public string RecdOTP { get { return RecdOTPRef; } set { SetProperty(ref RecdOTPRef, value, "RecdOTP"); } }

        //get or set user email;
        public string regemailid;
        /// <summary>
        /// Registration and binding email. The OTP requests trim it before sending, but the
        /// validators and OnRegisterUser use it as typed, so a trailing space fails the email regex
        /// there.
        /// </summary>
        public string RegUserEmailId { get { return regemailid; } set { SetProperty(ref regemailid, value, "RegUserEmailId"); } }

        public string _EmailOTP;
        /// <summary>
        /// The email OTP typed by the user. OnVerifyEmailOTP trims it before sending;
        /// OnVerifyAndBindMail sends it as entered.
        /// </summary>
        public string EmailOTP { get { return _EmailOTP; } set { SetProperty(ref _EmailOTP, value, "EmailOTP"); } }

        /// <summary>
        /// Sent unchanged as PlayerDetails.PromoCode. A server reply of "5" from RegisterPlayer is
        /// shown as an invalid promo code.
        /// </summary>
        public string PromoCode { get { return _PromoCode; } set { SetProperty(ref _PromoCode, value, "PromoCode"); } }

        #endregion
        #region "Register"
        public string _RefreID;
        /// <summary>
        /// Referral code checked by OnVerifyReferId, which clears it when the service answers "0".
        /// </summary>
        public string RefreID { get { return _RefreID; } set { SetProperty(ref _RefreID, value, "RefreID"); } }

        public string _Description;
        /// <summary>
        /// Starts as a device-specific sign-up label set in the constructor, and is sent as
        /// PlayerDetails.Description.
        /// </summary>
        public string Description { get { return _Description; } set { SetProperty(ref _Description, value, "Description"); } }


        /// <summary>
        /// Backing field for isEnableMobileNo. PermissionCheckerForReg and VerifyMobileOTP1 set it
        /// true before requesting a mobile OTP.
        /// </summary>
        public bool isOTPBoxDisabled;

        /// <summary>
        /// Bindable flag notifying under "isEnableMobileNo"; stored in isOTPBoxDisabled.
        /// </summary>
        public bool isEnableMobileNo
        {
            get { return isOTPBoxDisabled; }
            set { SetProperty(ref isOTPBoxDisabled, value, "isEnableMobileNo"); }
        }
        /// <summary>
        /// OnSendMobileOTP sets this false on entry and true on exit or on exception.
        /// </summary>
        public bool IsEnabledSendOTP { get { return _isEnabledSendOTP; } set { SetProperty(ref _isEnabledSendOTP, value, "IsEnabledSendOTP"); } }

        #endregion
        #region "Forgot Password"

        public string isEmailMobileNo;
        /// <summary>
        /// Input for IsValidEmailNumber, which accepts either an email address or exactly ten
        /// digits.
        /// </summary>
        public string IsEmailMobileNo { get { return isEmailMobileNo; } set { SetProperty(ref isEmailMobileNo, value, "IsEmailMobileNo"); } }
        public string isNewpass;
        public string IsNewpass { get { return isNewpass; } set { SetProperty(ref isNewpass, value, "IsNewpass"); } }
        public string isReConfirmNewpass;
        public string IsReConfirmNewpass { get { return isReConfirmNewpass; } set { SetProperty(ref isReConfirmNewpass, value, "IsReConfirmNewpass"); } }
        public string isOldpass;
        public string IsOldpass { get { return isOldpass; } set { SetProperty(ref isOldpass, value, "IsOldpass"); } }
        public string userNameForForgotPass;
        /// <summary>
        /// Username for the reset-link request. IsValidForgotPassword and OnUpdatePassword both
        /// read the backing field userNameForForgotPass directly rather than this property.
        /// </summary>
        public string UserNameForForgotPass { get { return userNameForForgotPass; } set { SetProperty(ref userNameForForgotPass, value, "UserNameForForgotPass"); } }
        #endregion

        #region "New Modification for Registration"

        public bool _IsMobileVerify;
        /// <summary>
        /// Set true by OnVerifyMobileOTP when VerifyRegisterMobileOTP replies "1"; nothing in this
        /// class sets it back to false.
        /// </summary>
        public bool IsMobileVerify { get { return _IsMobileVerify; } set { SetProperty(ref _IsMobileVerify, value, "IsMobileVerify"); } }

        public bool _IsEmailVerify;
        /// <summary>
        /// Set true by OnVerifyEmailOTP when VerifyRegisterEmailOTP replies "1".
        /// </summary>
        public bool IsEmailVerify { get { return _IsEmailVerify; } set { SetProperty(ref _IsEmailVerify, value, "IsEmailVerify"); } }

        public bool _IsAcceptPrivacyPolicy;
        /// <summary>
        /// The last check in both IsValidRegisterDetails and IsValidRegisterIPhoneDetails. It is
        /// consulted only after every field check has passed, so its message appears only when all
        /// other input is valid.
        /// </summary>
        public bool IsAcceptPrivacyPolicy { get { return _IsAcceptPrivacyPolicy; } set { SetProperty(ref _IsAcceptPrivacyPolicy, value, "IsAcceptPrivacyPolicy"); } }
        public bool _IsSendMobileOTP;
        /// <summary>
        /// Gate for OnVerifyMobileOTP. PermissionCheckerForReg sets it before its request whatever
        /// the reply, while PermissionCheckerForForgetPassword sets it only when the reply is "1".
        /// </summary>
        public bool IsSendMobileOTP { get { return _IsSendMobileOTP; } set { SetProperty(ref _IsSendMobileOTP, value, "IsSendMobileOTP"); } }

        public bool _IsSendEmailOTP;
        /// <summary>
        /// Gate for OnVerifyEmailOTP and CheckVerifyOTPAndBindEmail. Both send handlers set it
        /// before the request, so it is true even if the send later fails. Binding clears it on
        /// reply "3" and after a successful bind.
        /// </summary>
        public bool IsSendEmailOTP { get { return _IsSendEmailOTP; } set { SetProperty(ref _IsSendEmailOTP, value, "IsSendEmailOTP"); } }

        public string _UserMobileOPT;
        /// <summary>
        /// Mobile OTP typed by the user. OnVerifyMobileOTP skips the request entirely while this is
        /// null or empty, and trims it before sending.
        /// </summary>
        public string UserMobileOPT { get { return _UserMobileOPT; } set { SetProperty(ref _UserMobileOPT, value, "UserMobileOPT"); } }


        public string _ForgetPassMobileNo;
        /// <summary>
        /// Forgot-password phone number. It must be 8–10 digits for
        /// CheckForgetPasswordEmailMobileValidation, and is sent trimmed after ISDNum.
        /// </summary>
        public string ForgetPassMobileNo { get { return _ForgetPassMobileNo; } set { SetProperty(ref _ForgetPassMobileNo, value, "ForgetPassMobileNo"); } }

        public string _ForgetPassEmailId;
        /// <summary>
        /// Bindable forgot-password email field; notifies under "ForgetPassEmailId".
        /// </summary>
        public string ForgetPassEmailId { get { return _ForgetPassEmailId; } set { SetProperty(ref _ForgetPassEmailId, value, "ForgetPassEmailId"); } }

        public string _UserForgetPasswordOPT;
        /// <summary>
        /// Bindable forgot-password OTP field; notifies under "UserForgetPasswordOPT".
        /// </summary>
        public string UserForgetPasswordOPT { get { return _UserForgetPasswordOPT; } set { SetProperty(ref _UserForgetPasswordOPT, value, "UserForgetPasswordOPT"); } }

        public bool _IsEmailNotbind;
        /// <summary>
        /// Cleared by OnVerifyAndBindMail after the service confirms the binding.
        /// </summary>
        public bool IsEmailNotbind { get { return _IsEmailNotbind; } set { SetProperty(ref _IsEmailNotbind, value, "IsEmailNotbind"); } }
        #endregion


        /// <summary>
        /// View-supplied callback taking an operation key and a show/hide flag. The keys used are
        /// "SENDEMAILOTP", "VERIFYEMAILOTP", "SENDMOBILELOTP", "VERIFYMOBILELOTP", "REGISTERCLICK",
        /// "SENDEMAILMOBILEOTP" and "EMAILVERIFIED". It must be assigned before any handler that
        /// calls it runs, including the calls in their catch blocks.
        /// </summary>
        public Action<string, bool> ShowHideRegistrationLoader;


        /// <summary>
        /// Backing field for IsBusy; starts false.
        /// </summary>
        bool isBusy = false;
        /// <summary>
        /// Busy indicator set around OnUpdatePassword and OnRegisterUser. Each resets it to false
        /// on both the normal and the exception path.
        /// </summary>
        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                SetProperty(ref isBusy, value, "IsBusy");
            }
        }

        /// <summary>
        /// Re-entry guard for OnRegisterUser. While true, further taps do nothing. It is cleared on
        /// the success, validation-failure and exception paths.
        /// </summary>
        bool OnButtonclick = false;

        static readonly object obj = new object();

        public FormattedString RegIsAcctExistLbl { get; set; }

        #region "Commands"
        /// <summary>
        /// All command properties are assigned once in the constructor. Their protected setters
        /// limit replacement to this class or a subclass.
        /// </summary>
        public ICommand OnCheckValidationCode { get; protected set; }
        public ICommand UpdateForgetPassword { get; protected set; }
        public ICommand RegisterUser { get; protected set; }
        public ICommand RegisterUserIPhone { get; protected set; }
        public ICommand GenerateOTPForReg { get; protected set; }
        public ICommand ForgetPasswordSendOTP { get; protected set; }
        public ICommand SendEmailOTP { get; protected set; }
        public ICommand SendEmailOTPEmailBinding { get; protected set; }
        public ICommand VerifyEmailOTP { get; protected set; }
        public ICommand SendMobileOTP { get; protected set; }
        public ICommand VerifyMobileOTP { get; protected set; }
        #endregion

        #region "Send EmailOTP"
        /// <summary>
        /// Requests a registration OTP by email. It shows the "SENDEMAILOTP" loader, validates the
        /// username and email, and posts the trimmed email and raw username to
        /// SendRegisterEmailOTP. A reply of "1" means sent, "2" means the username exists and "3"
        /// means the email exists; any other reply shows nothing. Being async void, it cannot be
        /// awaited, and its own catch logs every failure.
        /// </summary>
        public async void OnSendEmailOTP()
        {
            try
            {
                // Shown before validation, so a validation failure still passes through the hide
                // call after the block.
                ShowHideRegistrationLoader("SENDEMAILOTP", true);
                {
                    if (CheckRegisterEmailValidation())
                    {
                        RegistrationOTP obj = new RegistrationOTP();
                        // SkinId comes from the shared main user view model and is attached to
                        // every request in this class.
                        obj.SkinId = App.objMainUserViewModel.SkinID;

                        obj.UserEmailId = RegUserEmailId.Trim();
                        obj.UserName = RegUserName;
                        // Set before the service call, so OnVerifyEmailOTP is unlocked even when
                        // the reply is "2" or "3" or the call throws.
                        IsSendEmailOTP = true;

                        // The reply is parsed as JSON and compared through ToString, so a JSON
                        // number 1 and a JSON string "1" both match "1".
                        var result = await WebServiceCall.GetDataFromAPI("SendRegisterEmailOTP", obj);
                        var resultdata = JsonConvert.DeserializeObject(result.ToString());
                        if (resultdata.ToString() == "1")
                        {
                            CustomToast.ShortMessage("OTP send sucessfully to email id.");
                        }
                        else if (resultdata.ToString() == "2")
                        {
                            CustomToast.ShortMessage("Username already exists!!!");
                        }
                        else if (resultdata.ToString() == "3")
                        {
                            CustomToast.ShortMessage("Email already exists!!!");
                        }
                    }
                };
                // Reached whether or not validation passed, because validation failure only skips
                // the inner block.
                ShowHideRegistrationLoader("SENDEMAILOTP", false);
            }
            catch (Exception ex)
            {
                // Hides the loader on failure too, so the spinner never stays up after an
                // exception.
                ShowHideRegistrationLoader("SENDEMAILOTP", false);
                ModCommon.TraceLog("Error Register-OnSendEmailOTP " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Sends an OTP to bind a new email to the signed-in account. The request carries the
        /// trimmed email plus the current user's UserEmail as UserName and their UserId. Only the
        /// username-free CheckBindEmailValidation runs first. Replies other than "1" and "3" show
        /// no message.
        /// </summary>
        public async void OnSendEmailOTPBindMail()
        {
            try
            {
                ShowHideRegistrationLoader("SENDEMAILOTP", true);
                {
                    if (CheckBindEmailValidation())
                    {
                        RegistrationOTP obj = new RegistrationOTP();
                        obj.SkinId = App.objMainUserViewModel.SkinID;

                        obj.UserEmailId = RegUserEmailId.Trim();
                        // UserName is taken from the main user's UserEmail, not from RegUserName,
                        // since this flow serves an existing account.
                        obj.UserName = App.objMainUserViewModel.UserEmail;
                        obj.UserId = App.objMainUserViewModel.UserId;
                        IsSendEmailOTP = true;

                        // Posts to SendEmailBindOTP; the loader is hidden only after this await
                        // completes or throws.
                        var result = await WebServiceCall.GetDataFromAPI("SendEmailBindOTP", obj);
                        var resultdata = JsonConvert.DeserializeObject(result.ToString());
                        if (resultdata.ToString() == "1")
                        {
                            CustomToast.ShortMessage("OTP send sucessfully to email id.");
                        }
                        else if (resultdata.ToString() == "3")
                        {
                            // On "3" the entered address and the send flag are both reset, so the
                            // user must type a different address and send again before
                            // verification is allowed.
                            RegUserEmailId = "";
                            IsSendEmailOTP = false;
                            CustomToast.ShortMessage("Email already exists!!!");
                        }
                    }
                };
                // Runs on every non-exception path, including validation failure.
                ShowHideRegistrationLoader("SENDEMAILOTP", false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error BindEmail-OnSendEmailOTP " + ex.Message.ToString());
                ShowHideRegistrationLoader("SENDEMAILOTP", false);
            }
        }

        /// <summary>
        /// Completes email binding. CheckVerifyOTPAndBindEmail must confirm that an OTP was sent
        /// and entered; then EmailVerifyAndBind receives the trimmed email, the OTP and the UserId.
        /// On "1" it marks the main user as verified, clears the inputs and flags, and signals the
        /// view with "EMAILVERIFIED". On "2" it reports an invalid OTP. No loader is shown while
        /// the request runs.
        /// </summary>
        public async void OnVerifyAndBindMail()
        {
            try
            {
                if (CheckVerifyOTPAndBindEmail())
                {
                    RegistrationOTP obj = new RegistrationOTP();
                    obj.SkinId = App.objMainUserViewModel.SkinID;

                    obj.UserEmailId = RegUserEmailId.Trim();
                    obj.UserOTP = this.EmailOTP;
                    obj.UserId = App.objMainUserViewModel.UserId;
                    var result = await WebServiceCall.GetDataFromAPI("EmailVerifyAndBind", obj);
                    var resultdata = JsonConvert.DeserializeObject(result.ToString());
                    if (resultdata.ToString() == "1")
                    {
                        CustomToast.ShortMessage("Email id Verified!!!");
                        // Updates the shared main user model, so other views reading
                        // IsEmailVerified see the new state without reloading.
                        App.objMainUserViewModel.IsEmailVerified = true;
                        this.RegUserEmailId = "";
                        this.EmailOTP = "";
                        IsSendEmailOTP = false;
                        IsEmailNotbind = false;
                        // The view receives the "EMAILVERIFIED" key with true; the class never
                        // sends a matching false.
                        ShowHideRegistrationLoader("EMAILVERIFIED", true);
                    }
                    else if (resultdata.ToString() == "2")
                    {
                        CustomToast.ShortMessage("Invalid OTP!!!");
                    }
                };
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error BindEmail-OnSendEmailOTP " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Verifies the registration email OTP. It refuses with a toast unless IsSendEmailOTP is
        /// set, then re-runs CheckRegisterEmailValidation so an email edited after sending is
        /// validated again. If the OTP is empty, the request is skipped silently. Only the reply
        /// "1" counts as verified; every other reply shows "Invalid OTP".
        /// </summary>
        public async void OnVerifyEmailOTP()
        {
            try
            {
                ShowHideRegistrationLoader("VERIFYEMAILOTP", true);
                {
                    if (IsSendEmailOTP)
                    {
                        // An empty OTP fails this test without any toast, so the user sees only
                        // the loader flash.
                        if (CheckRegisterEmailValidation() && !string.IsNullOrEmpty(this.EmailOTP))
                        {
                            RegistrationOTP obj = new RegistrationOTP();
                            obj.SkinId = App.objMainUserViewModel.SkinID;
                            obj.UserEmailId = RegUserEmailId.Trim();
                            obj.UserOTP = this.EmailOTP.Trim();
                            var result = await WebServiceCall.GetDataFromAPI("VerifyRegisterEmailOTP", obj);
                            var resultdata = JsonConvert.DeserializeObject(result.ToString());
                            if (resultdata.ToString() == "1")
                            {
                                // Only ever set true here; a later failed verification does not
                                // clear it.
                                IsEmailVerify = true;
                                CustomToast.ShortMessage("Email id Verified!!!");

                            }
                            else
                            {
                                CustomToast.ShortMessage("Invalid OTP");
                            }
                        }
                    }
                    else
                    {
                        CustomToast.ShortMessage("Please click on send email otp first!!");
                    }
                };
                // Hides the loader on the refusal path as well, because the show call runs before
                // the IsSendEmailOTP check.
                ShowHideRegistrationLoader("VERIFYEMAILOTP", false);
            }
            catch (Exception ex)
            {
                ShowHideRegistrationLoader("VERIFYEMAILOTP", false);
                ModCommon.TraceLog("Error Register-OnVerifyEmailOTP " + ex.Message.ToString());
            }
        }
        #endregion


        #region "Send Mobile OTP"    


        /// <summary>
        /// Synchronous entry for sending a registration SMS OTP. It disables the send control,
        /// shows the loader, checks username, number and ISD code, then calls
        /// PermissionCheckerForReg. That method is async void and is not awaited, so control
        /// returns here at its first await: the loader is hidden and the control re-enabled before
        /// the permission prompt or server reply completes.
        /// </summary>
        public void OnSendMobileOTP()
        {
            try
            {
                // Cleared first so a second tap cannot start another send while validation runs.
                IsEnabledSendOTP = false;
                ShowHideRegistrationLoader("SENDMOBILELOTP", true);
                {
                    // IsValidRegisterMobileNumber allows 8–15 digits and requires RegUserName.
                    if (IsValidRegisterMobileNumber())
                    {
                        PermissionCheckerForReg();
                    }
                }
                ShowHideRegistrationLoader("SENDMOBILELOTP", false);
                // Restored on the normal path; the catch below restores it when validation or the
                // hand-off throws.
                IsEnabledSendOTP = true;
            }
            catch (Exception ex)
            {
                ShowHideRegistrationLoader("SENDMOBILELOTP", false);
                IsEnabledSendOTP = true;
                ModCommon.TraceLog("Error Register-OnSendEmailOTP " + ex.Message.ToString());
            }
        }


        /// <summary>
        /// Verifies the registration SMS OTP. It requires IsSendMobileOTP, then checks the number
        /// with IsValidMobileNumber (8–10 digits, ISD code of at most 4 characters). It sends the
        /// number in the same ISDNum-prefixed form used when the OTP was requested. Reply "1" sets
        /// IsMobileVerify; any other reply shows "Invalid OTP". An empty OTP skips the request
        /// without a message.
        /// </summary>
        public async void OnVerifyMobileOTP()
        {
            try
            {
                if (IsSendMobileOTP)
                {
                    // The loader is shown only after the send flag check, so the refusal path
                    // below needs no hide call.
                    ShowHideRegistrationLoader("VERIFYMOBILELOTP", true);
                    if (IsValidMobileNumber() && !string.IsNullOrEmpty(this.UserMobileOPT))
                    {
                        RegistrationOTP obj = new RegistrationOTP();
                        obj.SkinId = App.objMainUserViewModel.SkinID;
                        // Same format as PermissionCheckerForReg: ISDNum "+91" with RegMobileNo "
                        // 9876543210 " becomes "+919876543210", so the service can match the OTP
                        // it issued.
                        obj.UserMobileNumber = ISDNum + this.RegMobileNo.Trim();
                        obj.UserOTP = this.UserMobileOPT.Trim();
                        var result = await WebServiceCall.GetDataFromAPI("VerifyRegisterMobileOTP", obj);
                        var resultdata = JsonConvert.DeserializeObject(result.ToString());
                        if (resultdata.ToString() == "1")
                        {
                            IsMobileVerify = true;
                            CustomToast.ShortMessage("Mobile number Verified!!!");
                        }
                        else
                        {
                            CustomToast.ShortMessage("Invalid OTP");
                        }
                    }
                    ShowHideRegistrationLoader("VERIFYMOBILELOTP", false);
                }
                else
                {
                    // Reached when no mobile send has set IsSendMobileOTP in this view model's
                    // lifetime.
                    CustomToast.ShortMessage("Please click on send mobile otp first!!");
                }
            }
            catch (Exception ex)
            {
                ShowHideRegistrationLoader("VERIFYMOBILELOTP", false);
                ModCommon.TraceLog("Error Register-OnSendEmailOTP " + ex.Message.ToString());
            }
        }


        /// <summary>
        /// Checks a referral code with VerifyReferCode when RefreID is non-empty. A reply of "0"
        /// clears the field and asks for a valid code; any other reply is accepted silently. It
        /// shares the "REGISTERCLICK" loader key with the iPhone registration flow.
        /// </summary>
        public async void OnVerifyReferId()
        {
            try
            {
                // An empty code is allowed and skips the service entirely, so the referral field
                // is optional.
                if (!string.IsNullOrEmpty(RefreID))
                {
                    ShowHideRegistrationLoader("REGISTERCLICK", true);

                    VerifyReferId obj = new VerifyReferId();
                    obj.SkinId = App.objMainUserViewModel.SkinID;
                    obj.UserRefreId = this.RefreID.Trim();
                    var result = await WebServiceCall.GetDataFromAPI("VerifyReferCode", obj);
                    var resultdata = JsonConvert.DeserializeObject(result.ToString());
                    if (resultdata.ToString() == "0")
                    {
                        // Clearing the code ensures an invalid value is not left in the form.
                        RefreID = "";
                        CustomToast.ShortMessage("Please enter valid ReferId.");
                    }

                    ShowHideRegistrationLoader("REGISTERCLICK", false);
                }
            }
            catch (Exception ex)
            {
                ShowHideRegistrationLoader("REGISTERCLICK", false);
                ModCommon.TraceLog("Error Register-OnVerifyReferId " + ex.Message.ToString());
            }
        }


        /// <summary>
        /// Validates the forgot-password phone number and ISD code, then starts
        /// PermissionCheckerForForgetPassword without awaiting it. Exceptions from the asynchronous
        /// part are logged inside that method rather than here.
        /// </summary>
        public void OnForgetPasswordSendOTP()
        {
            try
            {
                if (CheckForgetPasswordEmailMobileValidation())
                {
                    PermissionCheckerForForgetPassword();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ForgetPassword-OnForgetPasswordSendOTP " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Requests a forgot-password verification code for UserEmailId through PasswordForget,
        /// with Type "FORGETPASSWORD". The SendMail argument is passed on as IsSendMail. When it is
        /// true, the method also records that a code was requested and shows a notice before the
        /// request. The reply is not examined, so the user gets the same notice whether or not the
        /// address exists.
        /// </summary>
        public async void SendVerificationCodeToUser(bool SendMail)
        {
            try
            {
                {
                    if (CheckEmailValidation())
                    {
                        VerificationCodeObj obj = new VerificationCodeObj();
                        obj.SkinId = App.objMainUserViewModel.SkinID;
                        obj.Email = UserEmailId;
                        obj.Type = "FORGETPASSWORD";
                        // true = call to send mail
                        obj.IsSendMail = SendMail;

                        if (SendMail)
                        {
                            // Records that a mailed code is pending; OnCheckVerificationCode
                            // clears this after a successful check.
                            IsNotificationCodeClick = true;
                            // Shown before the request is sent, so it appears even if the call
                            // later fails.
                            CustomToast.LongMessage("If your email is exists then we wiil send verification code to your email id");
                        }
                        var result = await WebServiceCall.GetDataFromAPI("PasswordForget", obj);
                        // Parsing still runs, so malformed JSON throws into the catch and is
                        // logged; the parsed value is discarded.
                        JsonConvert.DeserializeObject(result.ToString());
                    }
                };
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Login-SendVerificationCodeToUser " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Validates the email and entered code, then asks VerificationCodeCheck for a
        /// ValidVerificationCode. If MainActive is "N", the first failing flag decides the message,
        /// in the order expired, used, invalid. Any other MainActive value, including null, counts
        /// as success: it clears IsNotificationCodeClick and opens the reset page. A null result
        /// asks the user to request a new code.
        /// </summary>
        public async void OnCheckVerificationCode()
        {
            try
            {
                {
                    if (CheckEmailValidation())
                    {
                        // Stops before any request when the code is null, empty or whitespace.
                        if (string.IsNullOrWhiteSpace(UserVerificationCode))
                        {
                            CustomToast.ShortMessage("Please Enter Verification Code");
                            return;
                        }
                        CheckVerificationCodeValid _Obj = new CheckVerificationCodeValid();
                        _Obj.SkinId = App.objMainUserViewModel.SkinID;
                        _Obj.VerficationCode = UserVerificationCode;
                        _Obj.EmailId = UserEmailId;
                        _Obj.Type = "FORGETPASSWORD";
                        // Deserialized straight into the typed model; a JSON null reply yields
                        // null and takes the final else branch.
                        ValidVerificationCode result = JsonConvert.DeserializeObject<ValidVerificationCode>(await WebServiceCall.GetDataFromAPI("VerificationCodeCheck", _Obj));
                        if (result != null)
                        {
                            // Example: MainActive "N", ExpActive "Y", UseActive "N", ValidActive
                            // "N" skips the expiry branch and shows the "Already Used" message. If
                            // MainActive is "N" but none of the three flags is "N", no message is
                            // shown.
                            if (result.MainActive == "N")
                            {
                                if (result.ExpActive == "N")
                                {
                                    CustomToast.ShortMessage("Verification Code has been expired");
                                }
                                else if (result.UseActive == "N")
                                {
                                    CustomToast.LongMessage("Verification Code Already Used. Please click on Get a verification code and enter new verification code");
                                }
                                else if (result.ValidActive == "N")
                                {
                                    CustomToast.ShortMessage("Invalid Verification Code");
                                }
                            }
                            else
                            {
                                IsNotificationCodeClick = false;
                                // OpenResetPasswordPage must be assigned by the view before this
                                // command can succeed.
                                OpenResetPasswordPage();
                            }
                        }
                        else
                        {
                            // Covers a null deserialized result, where no status flags are
                            // available.
                            CustomToast.LongMessage("Please click on Get a verification code and enter new verification code");
                        }
                    }
                };
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ForgetPassword-OnCheckVerificationCode " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Sends the trimmed forgot-password username to GetForgotPassword. A reply of "EXIST"
        /// shows a reset-link notice and closes the current modal page; any other reply reports
        /// invalid details. IsBusy is set for the whole operation and reset on every path.
        /// </summary>
        public async void OnUpdatePassword()
        {
            try
            {
                IsBusy = true;
                {
                    // IsValidForgotPassword requires a non-empty username of 6–12 characters.
                    if (IsValidForgotPassword())
                    {
                        ForgetPasswordChange _Obj = new ForgetPasswordChange();
                        _Obj.SkinId = App.objMainUserViewModel.SkinID;
                        _Obj.UserName = this.userNameForForgotPass.Trim();
                        var result = await WebServiceCall.GetDataFromAPI("GetForgotPassword", _Obj);
                        var resultdata = JsonConvert.DeserializeObject(result.ToString());
                        if (resultdata.ToString() == "EXIST")
                        {
                            CustomToast.LongMessageBottom("Reset password link has been sent to your registered email.");
                            // Pops the top page of the main page's modal stack; runs only after
                            // the success toast has been queued.
                            await Application.Current.MainPage.Navigation.PopModalAsync();
                        }
                        else
                        {
                            CustomToast.ShortMessage("Invalid details for reset password");
                        }
                    }
                };
                // Also reached when validation fails, because the failing branch only skips the
                // request.
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                ModCommon.TraceLog("Error ForgetPassword-OnUpdatePassword " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Validates UserNewPassword: it must not be blank, must be 6–12 characters long, and may
        /// contain only lowercase letters, digits and spaces. For example, "abc123" passes,
        /// "Abc123" fails the character rule and "abc12" fails the length. It returns false with a
        /// toast at the first failure. The result starts true, so an exception logged in the catch
        /// leaves it true.
        /// </summary>
        public bool IsValidPassword()
        {
            bool result = true;
            try
            {
                // The length is read only for non-empty input, so the range check never touches a
                // null string.
                int intNewPasswordLength = 0;
                if (!string.IsNullOrEmpty(UserNewPassword))
                {
                    intNewPasswordLength = UserNewPassword.Length;
                }
                // The pattern requires at least one character from lowercase a–z, 0–9 or space,
                // and nothing else.
                System.Text.RegularExpressions.Regex reg2 = new System.Text.RegularExpressions.Regex("^[0-9a-z ]+$");
                if (string.IsNullOrWhiteSpace(UserNewPassword))
                {
                    result = false;
                    CustomToast.ShortMessage("Please enter new password");
                    return result;
                }
                else if (intNewPasswordLength < 6 || intNewPasswordLength > 12)
                {
                    result = false;
                    CustomToast.LongMessage("Password should be between 6 to 12 characters");
                    return result;
                }
                else if (!reg2.IsMatch(UserNewPassword))
                {
                    result = false;
                    CustomToast.LongMessage("Password must contain lower case characters and numbers only.");
                    return result;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ForgetPassword-IsValidPassword " + ex.Message.ToString());
            }
            return result;
        }
        public bool IsValidEmailNumber()
        {
            bool result = false;
            try
            {
                // IsNullOrWhiteSpace alone decides this test; it already covers the null and empty
                // cases.
                if (!string.IsNullOrEmpty(isEmailMobileNo) && !string.IsNullOrWhiteSpace(isEmailMobileNo))
                {
                    bool email = System.Text.RegularExpressions.Regex.IsMatch(isEmailMobileNo, @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    if (email == true)
                        return true;
                    else
                    {
                        // Ten digits exactly: "987654321" (nine digits) and "+919876543210" are
                        // both rejected.
                        var mobile = System.Text.RegularExpressions.Regex.Match(isEmailMobileNo, "^[0-9]{10}$").Success;
                        if (mobile == true)
                            return true;
                        else
                        {
                            result = false;
                            CustomToast.ShortMessage("Invalid Email Address or Phone number");
                            return result;
                        }
                    }
                }
                else
                {
                    // Null, empty or whitespace input ends here with result false.
                    result = false;
                    CustomToast.ShortMessage("Invalid Email Address and Phone number");
                    return result;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Profile-CheckEmailValidation " + ex.Message.ToString());
            }
            return result;
        }
        public bool CheckEmailValidation()
        {
            bool result = true;
            try
            {
                System.Text.RegularExpressions.Regex reg5 = new System.Text.RegularExpressions.Regex(@"^[\w-\.\+]{1,}\@([\da-zA-Z-]{1,}\.){1,}[\da-zA-Z-]{2,6}$");
                if (string.IsNullOrWhiteSpace(UserEmailId))
                {
                    result = false;
                    CustomToast.ShortMessage("Please enter valid email address");
                    return result;
                }
                else if (!reg5.IsMatch(UserEmailId))
                {
                    result = false;
                    CustomToast.ShortMessage("Invalid Email Address");
                    return result;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Profile-CheckEmailValidation " + ex.Message.ToString());
            }
            return result;
        }


        /// <summary>
        /// Command handler for GenerateOTPForReg. It checks only RegMobileNo and ISDNum through
        /// IsValidMobileNumber and then starts PermissionCheckerForReg without awaiting it. No
        /// loader is shown and the send control is not disabled, unlike OnSendMobileOTP.
        /// </summary>
        public void OnSendOTPReg()
        {
            try
            {
                {
                    if (IsValidMobileNumber())
                    {
                        PermissionCheckerForReg();
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Profile-OnSendOTP " + ex.Message.ToString());
            }
        }


        /// <summary>
        /// Validates the forgot-password username: null or empty input is rejected, and the length
        /// must be 6–12 characters, counting any spaces. Messages use CustomToast directly. Any
        /// exception yields false.
        /// </summary>
        public bool IsValidForgotPassword()
        {
            bool result = true;
            try
            {
                if (string.IsNullOrEmpty(this.userNameForForgotPass) && string.IsNullOrWhiteSpace(this.userNameForForgotPass))
                {
                    result = false;
                    CustomToast.LongMessage("Please enter user name");
                    return result;
                }
                else if (this.userNameForForgotPass.Length < 6 || this.userNameForForgotPass.Length > 12)
                {
                    result = false;
                    CustomToast.LongMessage("Username should be between 6 and 12 characters");
                    return result;
                }
            }
            catch (Exception ex)
            {
                result = false;
                ModCommon.TraceLog("Error ForgetPassword-IsValidPassword " + ex.Message.ToString());
            }
            return result;
        }

        /// <summary>
        /// Asks for SMS permission if not already granted, then requests a registration OTP
        /// whatever the resulting status. It sets isEnableMobileNo and IsSendMobileOTP before the
        /// call, so verification is unlocked even if the reply reports a conflict. It posts ISDNum
        /// plus the trimmed number and RegUserName to GenerateOTPCall. Replies: "1" sent, "2"
        /// username exists, "3" mobile number exists.
        /// </summary>
        public async void PermissionCheckerForReg()
        {
            try
            {
                var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Sms);
                if (status != PermissionStatus.Granted)
                {
                    // The rationale result is awaited but not used; the permission request follows
                    // either way.
                    await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Plugin.Permissions.Abstractions.Permission.Sms);

                    var results = await CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Sms);
                    // The status is read back from the request result; the code below runs
                    // regardless of its value.
                    status = results[Plugin.Permissions.Abstractions.Permission.Sms];
                }

                {
                    isEnableMobileNo = true;
                    RegistrationOTP obj = new RegistrationOTP();
                    obj.SkinId = App.objMainUserViewModel.SkinID;
                    // RegMobileNo must be non-null here; the validators called before this method
                    // guarantee that on the command paths.
                    obj.UserMobileNumber = ISDNum + this.RegMobileNo.Trim();
                    obj.UserName = RegUserName;
                    IsSendMobileOTP = true;

                    var result = await WebServiceCall.GetDataFromAPI("GenerateOTPCall", obj);
                    var resultdata = JsonConvert.DeserializeObject(result.ToString());
                    if (resultdata.ToString() == "1")
                    {

                        CustomToast.ShortMessage("OTP send sucessfully to Mobile number.");

                    }
                    else if (resultdata.ToString() == "2")
                    {
                        CustomToast.ShortMessage("Username already exists!!!");
                    }
                    else if (resultdata.ToString() == "3")
                    {
                        CustomToast.ShortMessage("Mobile Number already exists!!!");
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Register-PermissionChecker " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Forgot-password SMS OTP. It shows the "SENDEMAILMOBILEOTP" loader and asks for SMS
        /// permission if it is not granted. It then posts ISDNum plus the trimmed
        /// ForgetPassMobileNo to ForgetPasswordOTP whatever the permission result. Only reply "1"
        /// sets IsSendMobileOTP; "2" reports an incorrect number. The loader is hidden on both the
        /// normal and the exception path.
        /// </summary>
        public async void PermissionCheckerForForgetPassword()
        {
            try
            {
                ShowHideRegistrationLoader("SENDEMAILMOBILEOTP", true);
                {
                    var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Sms);
                    if (status != PermissionStatus.Granted)
                    {
                        await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Plugin.Permissions.Abstractions.Permission.Sms);

                        var results = await CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Sms);
                        status = results[Plugin.Permissions.Abstractions.Permission.Sms];

                    }
                    {
                        RegistrationOTP obj = new RegistrationOTP();
                        obj.SkinId = App.objMainUserViewModel.SkinID;
                        // ForgetPassMobileNo has already passed the 8–10 digit check in
                        // CheckForgetPasswordEmailMobileValidation, so Trim cannot see null on the
                        // command path.
                        obj.UserMobileNumber = ISDNum + this.ForgetPassMobileNo.Trim();
                        var result = await WebServiceCall.GetDataFromAPI("ForgetPasswordOTP", obj);
                        var resultdata = JsonConvert.DeserializeObject(result.ToString());
                        if (resultdata.ToString() == "1")
                        {
                            // Set only on confirmed success, unlike the registration path, which
                            // sets it before the request.
                            IsSendMobileOTP = true;
                            CustomToast.ShortMessage("OTP send sucessfully to Mobile number.");
                        }
                        else if (resultdata.ToString() == "2")
                        {
                            CustomToast.ShortMessage("Incorrect Mobile Number");
                        }
                    }
                }
                ShowHideRegistrationLoader("SENDEMAILMOBILEOTP", false);
            }
            catch (Exception ex)
            {
                ShowHideRegistrationLoader("SENDEMAILMOBILEOTP", false);
                ModCommon.TraceLog("Error ForgetPassword-PermissionCheckerForForgetPassword " + ex.Message.ToString());
            }
        }


        /// <summary>
        /// Full registration. The OnButtonclick guard ignores taps while a request is running. The
        /// method disables the register control, sets IsBusy, and validates every field through
        /// IsValidRegisterDetails. It then posts a PlayerDetails to RegisterPlayer and maps the
        /// reply. "2" means success and calls RegisterSuccess; "1", "3", "4" and "5" report
        /// username, email, mobile or promo conflicts; anything else is an invalid registration. A
        /// null reply shows nothing.
        /// </summary>
        public async void OnRegisterUser()
        {
            try
            {
                if (OnButtonclick == false)
                {
                    // Disabled before validation so the bound control cannot be tapped again
                    // during the await below.
                    IsAllowRegister = false;
                    OnButtonclick = true;
                    IsBusy = true;
                    if (IsValidRegisterDetails())
                    {
                        PlayerDetails obj = new PlayerDetails();
                        obj.SkinId = App.objMainUserViewModel.SkinID;
                        obj.FirstName = RegFirstName.Trim();
                        obj.LastName = RegLastName.Trim();
                        obj.UserName = RegUserName.Trim();
                        // The password is trimmed before sending; IsValidRegisterDetails has
                        // already rejected any space through its character class.
                        obj.UserPassword = RegPassword.Trim();
                        // The number is sent without the ISDNum prefix. The validator only admits
                        // 8–10 plain digits, so there is nothing to trim.
                        obj.UserMobileNumber = this.RegMobileNo;
                        obj.UserEmailId = RegUserEmailId;
                        obj.Description = this.Description;
                        obj.Source = ModCommon.CurrentDevice;
                        // The source device and IP address come from shared ModCommon values, not
                        // from user input.
                        obj.IP = ModCommon.MyIPAddress;
                        obj.PromoCode = this.PromoCode;
                        var result = await WebServiceCall.GetDataFromAPI("RegisterPlayer", obj);
                        var resultdata = JsonConvert.DeserializeObject(result.ToString());
                        // A JSON null reply skips all messages but still resets the guard flags
                        // below.
                        if (resultdata != null)
                        {
                            if (resultdata.ToString() == "3")
                            {
                                CustomToast.ShortMessage("Email Id already exists ");
                            }
                            else if (resultdata.ToString() == "1")
                            {
                                CustomToast.ShortMessage("Username already exists ");
                            }
                            else if (resultdata.ToString() == "2")
                            {
                                CustomToast.ShortMessage("Your registration is successfully.");
                                // RegisterSuccess must be assigned by the view; it runs after the
                                // success toast is queued.
                                RegisterSuccess();
                            }
                            else if (resultdata.ToString() == "4")
                            {
                                CustomToast.ShortMessage("Mobile number already exists");
                            }
                            else if (resultdata.ToString() == "5")
                            {
                                CustomToast.ShortMessage("Invalid promocode");
                            }
                            else
                            {
                                CustomToast.ShortMessage("Invalid register user");
                            }
                        }
                        // The guard is reset after any non-null or null reply, so a failed attempt
                        // can be retried.
                        OnButtonclick = false;
                        IsAllowRegister = true;
                    }
                    else
                    {
                        IsAllowRegister = true;
                        OnButtonclick = false;
                    }
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                // Resets all three flags so an exception never leaves registration locked.
                IsBusy = false;
                OnButtonclick = false;
                IsAllowRegister = true;
                ModCommon.TraceLog("Error ForgetPassword-OnUpdatePassword " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Short registration sending only the trimmed username and password to
        /// RegisterPlayerIPhone, bracketed by the "REGISTERCLICK" loader. Reply "1" reports an
        /// existing username, "2" reports success and calls RegisterSuccess, and any other non-null
        /// reply reports an invalid registration. There is no double-tap guard here, unlike
        /// OnRegisterUser.
        /// </summary>
        public async void OnRegisterUserIPhone()
        {
            try
            {
                ShowHideRegistrationLoader("REGISTERCLICK", true);
                // Checks the username, a lowercase-and-digits password of 6–12 characters, and
                // privacy policy acceptance.
                if (IsValidRegisterIPhoneDetails())
                {
                    PlayerDetails obj = new PlayerDetails();
                    obj.SkinId = App.objMainUserViewModel.SkinID;
                    obj.UserName = RegUserName.Trim();
                    obj.UserPassword = RegPassword.Trim();
                    var result = await WebServiceCall.GetDataFromAPI("RegisterPlayerIPhone", obj);
                    var resultdata = JsonConvert.DeserializeObject(result.ToString());
                    if (resultdata != null)
                    {
                        if (resultdata.ToString() == "1")
                        {
                            CustomToast.ShortMessage("Username Already exists ");
                        }
                        else if (resultdata.ToString() == "2")
                        {
                            CustomToast.ShortMessage("Your registration is successful");
                            RegisterSuccess();
                        }
                        else
                        {
                            CustomToast.ShortMessage("Invalid Register User");
                        }
                    };
                }
                // Hidden on validation failure as well, since the failing branch simply skips the
                // request.
                ShowHideRegistrationLoader("REGISTERCLICK", false);
            }
            catch (Exception ex)
            {
                ShowHideRegistrationLoader("REGISTERCLICK", false);
                ModCommon.TraceLog("Error RegisterIPhone-OnRegisterUserIPhone " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Validates RegMobileNo and ISDNum for mobile OTP send and verify. The number must be 8–10
        /// digits with no spaces or plus sign. ISDNum must be non-blank and at most 4 characters,
        /// without checking its content. For example, "+91" with "9876543210" passes; "+1234" fails
        /// at 5 characters. Any exception returns false without logging.
        /// </summary>
        public bool IsValidMobileNumber()
        {
            bool result = true;
            try
            {
                // {8,10}: "1234567" (7 digits) and "12345678901" (11 digits) both fail.
                System.Text.RegularExpressions.Regex reg9 = new System.Text.RegularExpressions.Regex(@"^[0-9]{8,10}$");
                if (string.IsNullOrWhiteSpace(this.RegMobileNo))
                {
                    result = false;
                    CustomToast.ShortMessage("Please enter valid mobile number");
                    return result;

                }
                else if (!reg9.IsMatch(RegMobileNo))
                {
                    result = false;
                    CustomToast.ShortMessage("invalid mobile number");
                    return result;
                }
                else if (string.IsNullOrWhiteSpace(this.ISDNum))
                {
                    result = false;
                    CustomToast.ShortMessage("Please enter valid ISD code");
                    return result;
                }
                else if (this.ISDNum.Length > 4)
                {
                    result = false;
                    CustomToast.ShortMessage("invalid ISD code");
                    return result;
                }
            }
            catch (Exception ex)
            {
                result = false;
            }
            return result;
        }


        /// <summary>
        /// Validates the full registration form in a fixed order: first and last name, username,
        /// password, email, mobile number, then privacy policy. It stops at the first failure with
        /// a message. Most messages go through SendMessage on the main thread; the password length
        /// and pattern messages use CustomToast directly.
        /// </summary>
        public bool IsValidRegisterDetails()
        {
            bool result = true;
            try
            {
                // Usernames may use only ASCII letters, digits and underscore, so "john.doe" fails
                // while "john_doe1" passes.
                System.Text.RegularExpressions.Regex reg3 = new System.Text.RegularExpressions.Regex(@"^[a-zA-Z0-9_]+$");
                if (string.IsNullOrWhiteSpace(this.RegFirstName))
                {
                    result = false;
                    SendMessage("Please enter firstname");
                    return result;
                }
                // The names must be 3–12 characters: "Al" fails and "Alexander" passes.
                if (this.RegFirstName.Length < 3 || this.RegFirstName.Length > 12)
                {
                    result = false;
                    SendMessage("Firstname should between 6-12 characters");
                    return result;
                }
                else if (string.IsNullOrWhiteSpace(this.RegLastName))
                {
                    result = false;
                    SendMessage("Please enter lastname");
                    return result;
                }
                if (this.RegLastName.Length < 3 || this.RegLastName.Length > 12)
                {
                    result = false;
                    SendMessage("Lastname should between 6-12 characters");
                    return result;
                }

                else if (string.IsNullOrWhiteSpace(this.RegUserName))
                {
                    result = false;
                    SendMessage("Please enter username");
                    return result;
                }

                else if (!reg3.IsMatch(RegUserName))
                {
                    result = false;
                    SendMessage("Allowed characters include alphabets, numbers and special characters like _ ");
                    return result;
                }
                else if (RegUserName.Length < 6 || RegUserName.Length > 12)
                {
                    result = false;
                    SendMessage("Username should between 6-12 characters");
                    return result;
                }

                // At least one uppercase letter, one lowercase letter, one digit and one of
                // @$!%*?&, at least 8 characters, and only those characters. Combined with the
                // 6–12 length check before it, accepted passwords are 8–12 characters: "Passw0rd!"
                // passes, "passw0rd!" fails (no uppercase), and "Pa0!" fails on length first.
                System.Text.RegularExpressions.Regex reg4 = new System.Text.RegularExpressions.Regex(@"^(?=.*[A-Z])(?=.*[a-z])(?=.*\d)(?=.*[@$!%*?&])[A-Za-z\d@$!%*?&]{8,}$");
                if (string.IsNullOrWhiteSpace(this.RegPassword))
                {
                    result = false;
                    SendMessage("Please enter password");
                    return result;
                }
                else if (RegPassword.Length < 6 || RegPassword.Length > 12)
                {
                    result = false;
                    CustomToast.LongMessage("Password should between 6-12 characters");
                    return result;
                }
                else if (!reg4.IsMatch(RegPassword))
                {
                    result = false;
                    CustomToast.LongMessage("Password must contain lower case characters and numbers only.");
                    return result;
                }

                // Same pattern as CheckEmailValidation, including '+' in the local part, applied
                // to the untrimmed RegUserEmailId.
                System.Text.RegularExpressions.Regex reg6 = new System.Text.RegularExpressions.Regex(@"^[\w-\.\+]{1,}\@([\da-zA-Z-]{1,}\.){1,}[\da-zA-Z-]{2,6}$");
                if (string.IsNullOrWhiteSpace(this.RegUserEmailId))
                {
                    result = false;
                    SendMessage("Please enter email address");
                    return result;
                }
                else if (!reg6.IsMatch(RegUserEmailId))
                {
                    result = false;
                    SendMessage("Please enter valid email address");
                    return result;
                }

                // With the length check before it requiring at least 8 characters, this accepts
                // 8–10 digits: "12345678" passes and "12345abc" fails here.
                System.Text.RegularExpressions.Regex reg7 = new System.Text.RegularExpressions.Regex(@"^[0-9]{1,10}$");

                if (string.IsNullOrWhiteSpace(this.RegMobileNo))
                {
                    result = false;
                    SendMessage("Please enter mobile number");
                    return result;
                }
                else if (RegMobileNo.Length < 8)
                {
                    result = false;
                    SendMessage("Please enter valid mobile number");
                    return result;
                }
                else if (!reg7.IsMatch(RegMobileNo))
                {
                    result = false;
                    SendMessage("Invalid mobile number");
                    return result;
                }

                // Checked last, so the privacy message appears only when every field is valid.
                if (!IsAcceptPrivacyPolicy)
                {
                    result = false;
                    SendMessage("Please read and accept privacy policy!!");
                    return result;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Register-IsValidRegisterDetails " + ex.Message.ToString());
            }
            return result;
        }

        /// <summary>
        /// Validates the short registration form. The username must be letters, digits or
        /// underscore with 6–12 characters. The password must be 6–12 lowercase letters, digits or
        /// spaces. The privacy policy must be accepted. Checks run in that order and stop at the
        /// first failure with a message.
        /// </summary>
        public bool IsValidRegisterIPhoneDetails()
        {
            bool result = true;
            try
            {
                System.Text.RegularExpressions.Regex reg3 = new System.Text.RegularExpressions.Regex(@"^[a-zA-Z0-9_]+$");
                if (string.IsNullOrWhiteSpace(this.RegUserName))
                {
                    result = false;
                    SendMessage("Please enter username");
                    return result;
                }
                else if (!reg3.IsMatch(RegUserName))
                {
                    result = false;
                    SendMessage("Allowed characters include alphabets, numbers and special characters like _ ");
                    return result;
                }
                else if (RegUserName.Length < 6 || RegUserName.Length > 12)
                {
                    result = false;
                    SendMessage("Username should be between 6-12 characters");
                    return result;
                }

                // Unlike the full form, uppercase and symbols are rejected here: "abc 123" passes
                // and "Abc123!" fails.
                System.Text.RegularExpressions.Regex reg4 = new System.Text.RegularExpressions.Regex("^[0-9a-z ]+$");
                if (string.IsNullOrWhiteSpace(this.RegPassword))
                {
                    result = false;
                    SendMessage("Please enter password");
                    return result;
                }
                else if (RegPassword.Length < 6 || RegPassword.Length > 12)
                {
                    result = false;
                    CustomToast.LongMessage("Password should be between 6 to 12 characters");
                    return result;
                }
                else if (!reg4.IsMatch(RegPassword))
                {
                    result = false;
                    CustomToast.LongMessage("Password must contain lower case characters and numbers only.");
                    return result;
                }
                // Reached only when the username and password are both valid.
                if (!IsAcceptPrivacyPolicy)
                {
                    result = false;
                    SendMessage("Please read and accept privacy policy!!");
                    return result;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Register-IsValidRegisterIPhoneDetails " + ex.Message.ToString());
            }
            return result;
        }

        /// <summary>
        /// Queues a short toast on the UI thread, so validators may run from any thread. The toast
        /// appears after the caller has already returned its result. Exceptions raised while
        /// showing it are logged inside the queued action, not thrown to the caller.
        /// </summary>
        private void SendMessage(string msg)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    CustomToast.ShortMessage(msg);
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error Register-SendMessage " + ex.Message.ToString());
                }
            });
        }



        //email validation in reg page
        public bool CheckEmailValidationReg(string p_Email)
        {

            // Validates the p_Email argument with the same pattern as CheckEmailValidation but
            // shows messages through SendMessage. It returns false at the first failure; a logged
            // exception leaves the result true.
            bool result = true;
            try
            {
                System.Text.RegularExpressions.Regex reg5 = new System.Text.RegularExpressions.Regex(@"^[\w-\.\+]{1,}\@([\da-zA-Z-]{1,}\.){1,}[\da-zA-Z-]{2,6}$");
                if (string.IsNullOrWhiteSpace(p_Email))
                {
                    result = false;
                    SendMessage("Please enter valid email address");
                    return result;
                }
                else if (!reg5.IsMatch(p_Email))
                {
                    result = false;
                    SendMessage("Invalid Email Address");
                    return result;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Profile-CheckEmailValidation " + ex.Message.ToString());
            }
            return result;
        }

        /// <summary>
        /// Asks for SMS permission, then requests a registration OTP only when the final status is
        /// Granted or Denied; other statuses send nothing. No username is sent. Any non-null reply
        /// is stored as a string in RecdTokenID.
        /// </summary>
        public async void VerifyMobileOTP1()
        {
            try
            {
                // Check whether the SMS permission has
                // been granted.
                var currentStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Sms);

                // Asks for the permission only when it is not already granted; a granted status
                // goes straight to the request.
                if (currentStatus != PermissionStatus.Granted)
                {
                    await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Plugin.Permissions.Abstractions.Permission.Sms);

                    // Permission has not been granted.
                    // Request it and read the result.
                    var results = await CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Sms);
                    currentStatus = results[Plugin.Permissions.Abstractions.Permission.Sms];
                }


                if (currentStatus == PermissionStatus.Granted)
                {
                    isEnableMobileNo = true;
                    RegistrationOTP obj = new RegistrationOTP();
                    obj.SkinId = App.objMainUserViewModel.SkinID;
                    obj.UserMobileNumber = ISDNum + this.RegMobileNo.Trim();
                    IsSendMobileOTP = true;
                    var result = await WebServiceCall.GetDataFromAPI("GenerateOTPCall", obj);
                    var resultdata = JsonConvert.DeserializeObject(result.ToString());
                    if (resultdata != null)
                    {
                        // Example: a JSON reply of 1 is stored as "1".
                        RecdTokenID = resultdata.ToString();
                    }
                    else
                    {
                        // resultdata is null in this branch, so the message reads "Invalid status:
                        // " with nothing after it.
                        SendMessage("Invalid status: " + resultdata?.ToString());
                    }
                }
                else if (currentStatus == PermissionStatus.Denied)
                {
                    isEnableMobileNo = true;
                    RegistrationOTP obj = new RegistrationOTP();
                    obj.SkinId = App.objMainUserViewModel.SkinID;
                    obj.UserMobileNumber = ISDNum + this.RegMobileNo.Trim();
                    IsSendMobileOTP = true;
                    var result = await WebServiceCall.GetDataFromAPI("GenerateOTPCall", obj);
                    var resultdata = JsonConvert.DeserializeObject(result.ToString());
                    if (resultdata != null)
                    {
                        RecdTokenID = resultdata.ToString();
                    }
                    else
                    {
                        SendMessage("Invalid status");
                    }
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Register-PermissionChecker " + ex.Message.ToString());
            }
        }

        public bool CheckRegisterEmailValidation()
        {
            bool result = true;
            try
            {
                System.Text.RegularExpressions.Regex reg5 = new System.Text.RegularExpressions.Regex(@"^[\w-\.]{1,}\@([\da-zA-Z-]{1,}\.){1,}[\da-zA-Z-]{2,6}$");
                // The username check comes first because SendRegisterEmailOTP sends RegUserName
                // with the email.
                if (string.IsNullOrWhiteSpace(this.RegUserName))
                {
                    result = false;
                    SendMessage("Please enter username");
                    return result;
                }
                if (string.IsNullOrWhiteSpace(this.RegUserEmailId))
                {
                    result = false;
                    SendMessage("Please enter valid email address");
                    return result;
                }
                else if (!reg5.IsMatch(RegUserEmailId))
                {
                    result = false;
                    SendMessage("Invalid Email Address");
                    return result;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Profile-CheckEmailValidation " + ex.Message.ToString());
            }
            return result;
        }

        /// <summary>
        /// Same email pattern as CheckRegisterEmailValidation but without the username requirement,
        /// because binding uses the signed-in user's details.
        /// </summary>
        public bool CheckBindEmailValidation()
        {
            bool result = true;
            try
            {
                System.Text.RegularExpressions.Regex reg5 = new System.Text.RegularExpressions.Regex(@"^[\w-\.]{1,}\@([\da-zA-Z-]{1,}\.){1,}[\da-zA-Z-]{2,6}$");
                if (string.IsNullOrWhiteSpace(this.RegUserEmailId))
                {
                    result = false;
                    SendMessage("Please enter valid email address");
                    return result;
                }
                else if (!reg5.IsMatch(RegUserEmailId))
                {
                    result = false;
                    SendMessage("Invalid Email Address");
                    return result;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Profile-CheckEmailValidation " + ex.Message.ToString());
            }
            return result;
        }

        /// <summary>
        /// Precondition check for OnVerifyAndBindMail. It fails when no email OTP has been sent,
        /// and otherwise when the entered OTP is null or empty. A whitespace-only OTP passes this
        /// check. A logged exception leaves the result true.
        /// </summary>
        public bool CheckVerifyOTPAndBindEmail()
        {
            bool result = true;
            try
            {
                // The send check comes first, so an empty OTP with no prior send shows only the
                // send message.
                if (!this.IsSendEmailOTP)
                {
                    CustomToast.ShortMessage("Please click on send email otp first!!");
                    result = false;
                }
                else if (string.IsNullOrEmpty(this.EmailOTP))
                {
                    CustomToast.ShortMessage("Please enter otp first!!");
                    result = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Profile-CheckEmailValidation " + ex.Message.ToString());
            }
            return result;
        }



        /// <summary>
        /// Validator for OnSendMobileOTP. It requires a username because the OTP request sends
        /// RegUserName. The number must be 8–15 digits, and ISDNum must be non-blank and at most 4
        /// characters. For example, "123456789012" (12 digits) passes here. Exceptions yield false
        /// without logging.
        /// </summary>
        public bool IsValidRegisterMobileNumber()
        {
            bool result = true;
            try
            {
                // Lengths 8 through 15 are accepted: "12345678" passes and "1234567890123456" (16
                // digits) fails.
                System.Text.RegularExpressions.Regex reg9 = new System.Text.RegularExpressions.Regex(@"^[0-9]{8,15}$");
                if (string.IsNullOrWhiteSpace(this.RegUserName))
                {
                    result = false;
                    SendMessage("Please enter username");
                    return result;
                }
                if (string.IsNullOrWhiteSpace(this.RegMobileNo))
                {
                    result = false;
                    SendMessage("Please enter valid mobile number");
                    return result;

                }
                else if (!reg9.IsMatch(RegMobileNo))
                {
                    result = false;
                    SendMessage("invalid mobile number");
                    return result;
                }
                else if (string.IsNullOrWhiteSpace(this.ISDNum))
                {
                    result = false;
                    CustomToast.ShortMessage("Please enter valid ISD code");
                    return result;
                }
                else if (this.ISDNum.Length > 4)
                {
                    result = false;
                    CustomToast.ShortMessage("invalid ISD code");
                    return result;
                }
            }
            catch (Exception ex)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Validates ForgetPassMobileNo as 8–10 digits and ISDNum as non-blank with at most 4
        /// characters, using CustomToast directly. It stops at the first failure; an exception is
        /// logged and the result stays true.
        /// </summary>
        public bool CheckForgetPasswordEmailMobileValidation()
        {
            bool result = true;
            try
            {
                // {8,10} digits only: "9876543210" passes, while "+919876543210" fails because the
                // country code belongs in ISDNum.
                System.Text.RegularExpressions.Regex reg9 = new System.Text.RegularExpressions.Regex(@"^[0-9]{8,10}$");
                if (string.IsNullOrWhiteSpace(this.ForgetPassMobileNo))
                {
                    result = false;
                    CustomToast.ShortMessage("Please enter valid mobile number");
                    return result;
                }
                else if (!reg9.IsMatch(ForgetPassMobileNo))
                {
                    result = false;
                    CustomToast.ShortMessage("Invalid mobile number");
                    return result;
                }
                else if (string.IsNullOrWhiteSpace(this.ISDNum))
                {
                    result = false;
                    CustomToast.ShortMessage("Please enter valid ISD code");
                    return result;
                }
                else if (this.ISDNum.Length > 4)
                {
                    result = false;
                    CustomToast.ShortMessage("invalid ISD code");
                    return result;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ForgetPassword-CheckForgetPasswordEmailMobileValidation " + ex.Message.ToString());
            }
            return result;
        }

        #endregion
    }
}
