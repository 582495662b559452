using CallaLio.UtilityClasses;
using CallaLio.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.LOGIN
{
    /// <summary>
    /// Forgot password: the user name in, a reset link sent to the registered e-mail
    /// (LoginViewModel.OnUpdatePassword, which closes this modal on success).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewForgotPassword : ContentPage
    {
        public NewForgotPassword()
        {
            try
            {
                BindingContext = new LoginViewModel();
                InitializeComponent();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error NewForgotPassword-NewForgotPassword " + ex.Message);
            }
        }

        private void OnBtnClose(object sender, EventArgs args)
        {
            try
            {
                Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error NewForgotPassword-OnBtnClose " + ex.Message);
            }
        }
    }
}
