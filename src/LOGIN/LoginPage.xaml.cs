using CallaLio.UtilityClasses;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.LOGIN
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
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
                string result = await App.objMainUserViewModel.Login(txtUserName.Text?.Trim(), txtPassword.Text);
                LoginLoader.IsVisible = LoginLoader.IsRunning = false;
                btnLogin.IsEnabled = true;
                if (result == "1")
                {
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
                btnLogin.IsEnabled = true;
                ModCommon.TraceLog("Error LoginPage-OnLoginClicked " + ex.Message);
            }
        }
    }
}
