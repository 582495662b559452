/*
 * Logs the user in and, on success, makes the page passed to the constructor the application's
 * main page. It then sends LoadValuesAfterLogin through MessagingCenter so subscribers can load
 * their data. The register and forgot-password links open their pages as modals through
 * PushModalOnce. PushModalOnce runs on the main thread and skips the push when a page of the same
 * type is already the top modal.
 */
using CallaLio.UtilityClasses;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.LOGIN
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        /// <summary>
        /// This page is kept from construction and shown only after a successful login.
        /// </summary>
        readonly Page NextPage;

        public LoginPage(Page next)
        {
            NextPage = next;
            InitializeComponent();
        }

        async void OnLoginClicked(object sender, EventArgs e)
        {
            try
            {
                btnLogin.IsEnabled = false;
                LoginLoader.IsVisible = LoginLoader.IsRunning = true;
                // The user name is trimmed but the password is not; a null user name stays null.
                string result = await App.objMainUserViewModel.Login(txtUserName.Text?.Trim(), txtPassword.Text);
                LoginLoader.IsVisible = LoginLoader.IsRunning = false;
                btnLogin.IsEnabled = true;
                // Login returns "1" on success; any other string is shown to the user as the
                // message.
                if (result == "1")
                {
                    // The main page is swapped before the message is sent, so subscribers run with
                    // NextPage already in place.
                    Application.Current.MainPage = NextPage;
                    MessagingCenter.Send<App>((App)Application.Current, "LoadValuesAfterLogin");
                }
                else
                {
                    CustomToast.ShortMessage(result);
                }
            }
            catch (Exception ex)
            {
                // The button is re-enabled so the user can try again after an exception.
                btnLogin.IsEnabled = true;
                ModCommon.TraceLog("Error LoginPage-OnLoginClicked " + ex.Message);
            }
        }

        /// <summary>The registration link: RegisterPage as a modal, unless it is already on top.</summary>
        void OnRegisterTapped(object sender, EventArgs e)
        {
            PushModalOnce(() => new RegisterPage());
        }

        /// <summary>The forgot-password link: NewForgotPassword as a modal, unless it is already on top.</summary>
        void OnForgotPasswordTapped(object sender, EventArgs e)
        {
            PushModalOnce(() => new NewForgotPassword());
        }

        void PushModalOnce<T>(Func<T> create) where T : Page
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // Only the top modal's type is compared, so a T lower in the stack does not
                    // block a new push. create() runs only when a push happens.
                    if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(T))
                        Navigation.PushModalAsync(create());
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error LoginPage-PushModalOnce " + ex.Message);
                }
            });
        }
    }
}
