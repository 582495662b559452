/*
 * Shows a loading overlay popup whose XAML binds to the page itself for a table background image
 * and a loader flag. Each appearance refreshes the background from the current table name and
 * starts the loader, and disappearing stops it. The back button cannot close it, but a grid tap
 * removes it once the game table is open.
 */
using CallaLio.UtilityClasses;
using System;
using System.Linq;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GamePageLoadingPopup : PopupPage
    {
        /// <summary>
        /// The default is built once, when the type is initialized; a TABLENAME of Green would give
        /// Green.png.
        /// </summary>
        public static readonly BindableProperty TableDefaultBackgroundProperty = BindableProperty.Create(nameof(TableDefaultBackground), typeof(string), typeof(GamePageLoadingPopup), $"{SettingsImplementationChanges.TABLENAME}.png");

        public string TableDefaultBackground
        {
            get => (string)GetValue(TableDefaultBackgroundProperty);
            set => SetValue(TableDefaultBackgroundProperty, value);
        }

        public static readonly BindableProperty IsLoaderRunningProperty = BindableProperty.Create(nameof(IsLoaderRunning), typeof(bool), typeof(GamePageLoadingPopup), false);
        public bool IsLoaderRunning
        {
            get => (bool)GetValue(IsLoaderRunningProperty);
            set => SetValue(IsLoaderRunningProperty, value);
        }

        public bool IsPageOpen = false;

        public GamePageLoadingPopup()
        {
            InitializeComponent();
            // Binding to itself lets the XAML reach these bindable properties directly.
            BindingContext = this;
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {

                // Re-reading TABLENAME here picks up a table change made after the static default
                // was fixed.
                if (TableDefaultBackground != $"{SettingsImplementationChanges.TABLENAME}.png")
                    TableDefaultBackground = $"{SettingsImplementationChanges.TABLENAME}.png";

                IsLoaderRunning = true;

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"Error  ShowOwnEmojiPopup OnAppearing {ex.Message}{ex.StackTrace}");
            }
        }


        public void OnGridTap(object sender, EventArgs args)
        {
            try
            {
                // Taps do nothing until the game table is open, and the stack check avoids
                // removing a page that is not shown.
                if (ModCommon.IsGameTableOpen && PopupNavigation.Instance.PopupStack.Contains(this))
                    PopupNavigation.Instance.RemovePageAsync(this, true);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"GamePageLoadingPopup - OnGridTap {ex.Message} {ex.StackTrace}");
            }
        }


        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press, so the overlay cannot be dismissed that way.
            return true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsLoaderRunning = false;
            IsPageOpen = false;
        }



    }


}
