/*
 * Turns taps on a game table's menu buttons into events for the view that hosts it, and after each
 * action raises OnMenuClicked with false to close the menu. The table object given at construction
 * is read dynamically: its TableID is sent to the Xamarin.Essentials share sheet, and the object
 * itself is passed to the rummy settings popup. Stand-up and settings work is posted to the main
 * thread, and exceptions caught by a handler's try block are written to ModCommon.TraceLog.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using CallaLio.UtilityClasses;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.GameTables.SubViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GameTableMenuOption : ContentView
    {
        /// <summary>
        /// Untyped and read through dynamic, so at run time it must have a TableID member and fit a
        /// RummyTableSettingsPopup constructor, or binding fails.
        /// </summary>
        public object TableObject;
        
        public event GlobalMenunDelegate OnMenuClicked;
        public event ActionControlDelegate OnActionControlClicked;
        public event ExitTable CloseBtnClicked;
        public event TopUp TopUpClicked;
        public event Calltime CallTimeClicked;
        public event OnSitOut OnSitOutClick;
        public event OnHostPrivilege OnHostPrivilegeClick;
        
        public GameTableMenuOption(object objTable)
        {
            TableObject = objTable;
            InitializeComponent();
        }

        void OnStandUpClick(Object sender, EventArgs args)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Passes the command string "STANDUP" with 0 as the second argument, then
                    // closes the menu.
                    OnActionControlClicked.Invoke("STANDUP", 0);
                    OnMenuClicked.Invoke(false);
                });
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error GameTableMenuOption OnStandUpClick" + e.Message);
            }
        }

        void OnTopUpClick(Object sender, EventArgs args)
        {
            try
            {
                // The top-up event is raised before the menu-close event, so subscribers see the
                // top-up first.
                TopUpClicked.Invoke();
                OnMenuClicked.Invoke(false);
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error GameTableMenuOption OnTopUpClick" + e.Message);
            }
        }

        void OnExitClick(Object sender, EventArgs args)
        {
            try
            {
                CloseBtnClicked.Invoke();
                OnMenuClicked.Invoke(false);
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error GameTableMenuOption OnExitClick" + e.Message);
            }
        }

        public async Task ShareText(string text)
        {
            await Xamarin.Essentials.Share.RequestAsync(new ShareTextRequest
            {
                Text = text,
                Title = "Share Text"
            });
        }

        public async Task ShareUri(string uri)
        {
            // Sets Uri instead of Text, so the share sheet treats the value as a web link.
            await Xamarin.Essentials.Share.RequestAsync(new ShareTextRequest
            {
                Uri = uri,
                Title = "Share Web Link"
            });
        }

        private async void ShareButton_OnClicked(Object sender, EventArgs args)
        {
            try
            {
                // Closes the menu before the share sheet opens. For example, TableID 42 shares
                // "CallaLio Id : 42".
                OnMenuClicked.Invoke(false);
                await ShareText("CallaLio Id : " + Convert.ToString(((dynamic)TableObject).TableID));
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error ShareButton_OnClicked" + e.Message);
            }
        }

        void OnTableSettingsClick(Object sender, EventArgs args)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (App.objMainUserViewModel.IsRummyActive)
                    {
                        // Pushes the popup only when the modal stack is empty or its top page is
                        // not already this popup, so repeated taps do not stack copies.
                        if (Navigation.ModalStack.Count <= 0 || Navigation.ModalStack.Last().GetType() != typeof(Rummy.SubView.RummyTableSettingsPopup))
                        {
                            var settingsPopup = new Rummy.SubView.RummyTableSettingsPopup((dynamic)TableObject);
                            // Left and right padding scale with App.DRummyScaleY. A scale of 2
                            // gives 210 on each side.
                            settingsPopup.Padding = new Thickness(App.DRummyScaleY * 105, 0, App.DRummyScaleY * 105, 0);
                            settingsPopup.HasSystemPadding = false;
                            settingsPopup.SystemPaddingSides = (Rg.Plugins.Popup.Enums.PaddingSide.Bottom | Rg.Plugins.Popup.Enums.PaddingSide.Top | Rg.Plugins.Popup.Enums.PaddingSide.Right | Rg.Plugins.Popup.Enums.PaddingSide.Left);
                            // Not awaited, so the menu closes right after the push is started.
                            Navigation.PushModalAsync(settingsPopup);
                        }
                    }

                    // Runs whether or not rummy is active, so the menu always closes.
                    OnMenuClicked.Invoke(false);
                });
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error GameTableMenuOption OnTableSettingsClick" + e.Message);
            }
        }
    }
}
