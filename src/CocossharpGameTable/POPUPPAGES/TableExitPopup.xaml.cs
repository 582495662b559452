/*
 * A confirmation popup asks whether to leave the game table, with a different message when a hand
 * is in progress. Exit raises PopupCommand with "EXITTABLE", then PopupClose, then pops the top
 * popup. Cancel and close only raise PopupClose and pop. Handler errors are written to the trace
 * log and not rethrown. Disposal releases a handle that wraps a zero pointer, guarded by a flag.
 */
using System;
using System.Diagnostics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CallaLio.UtilityClasses;
using CallaLio.Views.ActionButton;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace CallaLio.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TableExitPopup : PopupPage, IDisposable
    {
        #region Public Variables

        public event PopupCloseDelegate PopupClose;
        public event PopupCommandDelegate PopupCommand;

        /// <summary>
        /// This class only resets it to false, in OnDisappearing.
        /// </summary>
        public bool IsPageOpen = false;
        /// <summary>
        /// Read in OnAppearing, so it must be set before the popup is shown to pick the right
        /// message.
        /// </summary>
        public bool IsInGame=false;
        #endregion

        // Flag: Has Dispose already been called?
        bool disposed = false;
        // Instantiate a SafeHandle instance.
        System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);

        #region Constructor
        public TableExitPopup()
        {
            InitializeComponent();
        }
        #endregion

        #region Public Events

        #region Overrides
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on each appearance, so the text follows IsInGame's current value every time the
            // popup is shown.
            if (!IsInGame)
            {
                TableExitMessage.Text = "Are you sure want to leave the table.";
            }
            else
            {
                TableExitMessage.Text = "You are in the middle of a hand.\n Are you sure want to leave the table.";
            }
        }
        #endregion

        #region Private Events
        private void OnBtnExit(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {   
                   
                // The command is raised before PopupClose, so listeners see the exit request
                // first. The payload is a one-element array.
                PopupCommand?.Invoke(new string[] {  "EXITTABLE" });
                PopupClose?.Invoke();
                // The count check keeps PopAsync from running against an empty popup stack. It
                // pops whatever popup is on top.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableExitPopup OnBtnExit " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        private void OnBtnCancel(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Unlike exit, no command is raised; listeners only learn that the popup closed.
                PopupClose?.Invoke();

                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableExitPopup OnBtnCancel " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        private void OnBtnClosePopup (object sender, EventArgs args)
        {
            try
            {
                PopupClose?.Invoke();

                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableExitPopup OnBtnClosePopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        #endregion

        #endregion
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning false reports the back press as unhandled.
            return false;
        }

     

        #region IDispose


        ~TableExitPopup()
        {
            // The finalizer goes through the public Dispose, so it also takes the disposing=true
            // path.
            Dispose();
        }

        public void Dispose()
        {
            // Dispose of unmanaged resources.
            Dispose(true);
            // Suppress finalization.
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls return here, so the handle is released at most once.
            if (disposed)
                return;
            if (disposing)
            {
                // With disposing false, the handle is left alone, but the flag is still set below.
                handle.Dispose();
            }
            disposed = true;
        }
        #endregion
    }
}
