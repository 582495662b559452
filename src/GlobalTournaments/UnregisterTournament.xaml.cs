namespace CallaLio.Views.GlobalTournaments
{
    using Rg.Plugins.Popup.Pages;
   

    using CallaLio.ViewModels.Tournament;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using CallaLio.UtilityClasses;
    using System;
    using Rg.Plugins.Popup.Services;

    /// <summary>
    /// Callback raised when the tournament registration state is to be refreshed
    /// </summary>
    public delegate void RegisterCommandDelegate();

    /// <summary>
    /// Popup that confirms unregistering the player from a tournament
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UnregisterTournament : PopupPage
    {
        #region Field Region

        /// <summary>
        /// Define vm
        /// </summary>
        private TournamentViewModel vm;

        /// <summary>
        /// Define TournyRegisterCommand Delegate
        /// </summary>
        public event RegisterCommandDelegate TournyRegisterCommand;

        /// <summary>
        /// Define page is Open
        /// </summary>
        public bool IsPageOpen = new bool();
        #endregion

        #region Constructor Region

        /// <summary>
        /// Initializes a new instance of the <see cref="UnregisterTournament"/> class.
        /// </summary>
        /// <param name="tempObj">Define temporary object</param>
        public UnregisterTournament(object tempObj)
        {
            // TourID is bound at run time through dynamic, so a tempObj whose type does not
            // convert to TourID's type throws here, while the popup is being built.
            this.vm = new TournamentViewModel(0)
            {
                TourID = (dynamic)tempObj,
            };
            // The view model is set before InitializeComponent so the XAML bindings resolve
            // against it on first load.
            this.BindingContext = this.vm;
            InitializeComponent();
        }



        #endregion

        #region Button Command

        /// <summary>
        /// Button ClosePopup
        /// </summary>
        /// <param name="sender">Sender as object</param>
        /// <param name="args">Event args</param>
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            // PopAsync on an empty popup stack would fail, so closing only pops when a popup is
            // shown.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
        }


        /// <summary>
        /// Button Confirm
        /// </summary>
        /// <param name="sender">Sender as an arguments</param>
        /// <param name="args">Event args</param>
        async void OnConfirm(object sender, EventArgs args)
        {
            try
            {
                // Without a send command nothing is sent, the caller is not notified, and the
                // popup stays open.
                if (App.objMainUserViewModel.objAsyncSocketClient.SendCommand != null)
                {
                    // say UnRegister this particular player for a tournament.
                    string command = $"UNREGISTERPLAYER\t{vm.TourID}\tM\n";
                    // Tab-separated and newline-ended. For TourID 42 the line sent is
                    // "UNREGISTERPLAYER\t42\tM\n". The unregister goes out before the credit
                    // request, so the server sees the withdrawal first.
                    App.objMainUserViewModel.objAsyncSocketClient.SendCommand?.Execute(command);
                    App.objMainUserViewModel.objAsyncSocketClient.SendCommand?.Execute("CREDITINFO\n");
                    // The caller is notified before the popup closes, while the page is still on
                    // the stack.
                    TournyRegisterCommand?.Invoke();

                    if (PopupNavigation.Instance.PopupStack.Count > 0)
                    {
                        await PopupNavigation.Instance.PopAsync(true);
                    }
                }

            }
            catch (Exception ex)
            {
                // Failures are only logged, and the popup stays open.
                ModCommon.TraceLog("Error Tournament-OnConfirmButtonnClick " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Back Button OnPopup
        /// </summary>
        /// <returns>Return Type is Bool</returns>
        protected override bool OnBackButtonPressed()
        {        
            TournyRegisterCommand?.Invoke();
            // Returning false leaves back handling to the default, which closes the popup after
            // the caller is notified.
            return false; 
        }
        #endregion

        #region Disappearing

        /// <summary>
        /// Popup Can Disappearing
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // This is reset on every disappearance, however the popup was closed.
            this.IsPageOpen = false;
        }

        #endregion

    }
}
