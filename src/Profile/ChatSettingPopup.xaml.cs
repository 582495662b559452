/*
 * Popup page for chat appearance settings: the dealer, player and winning-text colours, the chat
 * font size, and an option to turn emoticons off. Edits are held in a page-owned
 * ProfilePageViewModel and the IsDisableEmoticons field until SaveChatSetting writes them to
 * SettingsImplementationChanges. OnAppearing reloads the stored values, so edits left unsaved by
 * Back or close are replaced the next time the popup appears. Tapping a picker row opens one slide
 * at a time, and each slide's callback stores the choice in the view model and closes all slides.
 */
using CallaLio.LanguageHelpers;
using CallaLio.ViewModels.Profile;
using Rg.Plugins.Popup.Services;
using System;
using TouchEffect.EventArgs;
using CallaLio.UtilityClasses;
using CallaLio.Views.ActionButton;
using CallaLio.Views.Menu;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RoundedBox = RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView;

namespace CallaLio.Views.Profile
{
    public partial class ChatSettingPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        private Label lblchatheader;
        private Image ImgClosePopup;
        private Label lblDealerchat;
        private RoundedBox DealerChatPicker;
        private Label lblPlayerchat;
        private RoundedBox PlayerChatPicker;
        private Label lblWinText;
        private RoundedBox WinningTextPicker;
        private Label lblfontsize;
        private RoundedBox FontSizePicker;
        private Image Uncheck;
        private Image Check;
        private Label lblDisableEmo;
        private DealerColorPicker ColorPickerSlide1;
        private PlayerColorPicker ColorPickerSlide2;
        private WinningTextColorPicker ColorPickerSlide3;
        private FontSizeSlide FontSizeSLide;
        private Image ImgFooterBG;
        private SubmitImage LblBack;
        private SubmitImage lblSaveButton;

        public bool IsPageOpen;
        /// <summary>
        /// Binding context for the colour boxes and font-size label, holding pending edits until
        /// saved.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();
        /// <summary>
        /// Pending emoticon choice, written to settings only by SaveChatSetting.
        /// </summary>
        bool IsDisableEmoticons;

        public ChatSettingPopup()
        {
            // Set before InitializeComponent so the path bindings created there resolve against
            // vm.
            BindingContext = vm;
            InitializeComponent();
            // Hides every slide so the popup opens with none of them showing.
            HideAllSlides(null, null);
            // Each colour callback stores the picked colour and then closes every slide.
            ColorPickerSlide1.DealerColorCommand += color => { vm.SelectedDealerColor = color; HideAllSlides(null, null); };
            ColorPickerSlide2.PlayerColorCommand += color => { vm.SelectedPlayerColor = color; HideAllSlides(null, null); };
            ColorPickerSlide3.WinningColorCommand += color => { vm.SelectedWinningTextColor = color; HideAllSlides(null, null); };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // Stored keeps the view model's current colour when nothing is saved yet.
                vm.SelectedDealerColor = Stored(SettingsImplementationChanges.DColor, vm.SelectedDealerColor);
                vm.SelectedPlayerColor = Stored(SettingsImplementationChanges.PColor, vm.SelectedPlayerColor);
                vm.SelectedWinningTextColor = Stored(SettingsImplementationChanges.WColor, vm.SelectedWinningTextColor);
                // With no stored size, the text falls back to "Medium".
                vm.ChatFontSizeText = Stored(SettingsImplementationChanges.ChatFontSizeText, "Medium");
                // Brings the font-size slide's own display in line with the loaded text.
                FontSizeSLide.FontSizeViewLoad(vm.ChatFontSizeText);
                IsDisableEmoticons = SettingsImplementationChanges.DisableEmoticons;
                ShowEmoticonBox();
            }
            catch (Exception ex)
            {
                // On failure, values loaded before the exception stay in place.
                ModCommon.TraceLog("Error ChatSettingPopup-OnAppearing " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the fallback for null or empty input and the stored value otherwise.
        /// </summary>
        static string Stored(string value, string fallback) => string.IsNullOrEmpty(value) ? fallback : value;

        void ShowEmoticonBox()
        {
            // Check and Uncheck overlap in one cell, and opacity decides which one is seen. Both
            // keep their tap handlers, so a tap on either toggles the flag.
            Check.Opacity = IsDisableEmoticons ? 1 : 0;
            Uncheck.Opacity = IsDisableEmoticons ? 0 : 1;
        }

        void ShowSlide(View slide)
        {
            // Visibility is read before hiding so a second tap on the same row closes its slide.
            // If the dealer slide is open, a tap on the dealer row gives show=false and it stays
            // hidden. A tap on the player row gives show=true, which hides the dealer slide and
            // shows the player slide.
            bool show = !slide.IsVisible;
            HideAllSlides(null, null);
            slide.IsVisible = show;
        }

        void OnDealerChatPicker(object sender, EventArgs args) => ShowSlide(ColorPickerSlide1);
        void OnPlayerChatPicker(object sender, EventArgs args) => ShowSlide(ColorPickerSlide2);
        void OnWinningTextPicker(object sender, EventArgs args) => ShowSlide(ColorPickerSlide3);
        void OnFontSizePicker(object sender, EventArgs args) => ShowSlide(FontSizeSLide);

        /// <summary>
        /// Also runs on taps on the settings grid background.
        /// </summary>
        void HideAllSlides(object sender, EventArgs args)
        {
            ColorPickerSlide1.IsVisible = false;
            ColorPickerSlide2.IsVisible = false;
            ColorPickerSlide3.IsVisible = false;
            FontSizeSLide.IsVisible = false;
        }

        /// <summary>
        /// Handler for the font-size slide's FontSizeCommand event, hooked up in
        /// InitializeComponent.
        /// </summary>
        void FontSizeCommand(string size)
        {
            vm.ChatFontSizeText = size;
            HideAllSlides(null, null);
        }

        void OnDisableEmo(object sender, EventArgs args)
        {
            IsDisableEmoticons = !IsDisableEmoticons;
            ShowEmoticonBox();
        }

        void SaveChatSetting()
        {
            SettingsImplementationChanges.DColor = vm.SelectedDealerColor;
            SettingsImplementationChanges.PColor = vm.SelectedPlayerColor;
            SettingsImplementationChanges.WColor = vm.SelectedWinningTextColor;
            SettingsImplementationChanges.ChatFontSizeText = vm.ChatFontSizeText;
            // "Small" maps to "12" and "Large" to "16". Any other text, including "Medium", maps
            // to "14".
            SettingsImplementationChanges.ChatFontSize = vm.ChatFontSizeText == "Small" ? "12" : vm.ChatFontSizeText == "Large" ? "16" : "14";
            SettingsImplementationChanges.DisableEmoticons = IsDisableEmoticons;
        }

        void ResetSetting(object sender, EventArgs args)
        {
            try
            {
                // Reset applies the defaults and saves them at once, but leaves the popup open.
                vm.SelectedDealerColor = "#FFD700";
                vm.SelectedPlayerColor = "#FFFFFF";
                vm.SelectedWinningTextColor = "#32CD32";
                vm.ChatFontSizeText = "Medium";
                FontSizeSLide.FontSizeViewLoad(vm.ChatFontSizeText);
                IsDisableEmoticons = false;
                ShowEmoticonBox();
                HideAllSlides(null, null);
                SaveChatSetting();
                CustomToast.ShortMessage("Chat settings Reset successfully!!!");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-ResetSetting " + ex.Message);
            }
        }

        void Handle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                SaveChatSetting();
                CustomToast.ShortMessage("Chat settings saved successfully!!!");
                // PopAsync runs only when some popup is on the stack. It is not awaited, so the
                // toast can show while the popup closes.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-Handle_TouchCompleted " + ex.Message);
            }
        }

        void CancelHandle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            // Closes without saving, so pending edits are dropped until the next OnAppearing
            // reload.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync(true);
        }

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync(true);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }

        private static string Translate(string key)
        {
            // Runs TranslateExtension outside XAML with a null service provider to get the
            // localised text for a key.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        /// <summary>
        /// Builds the page in code. The outer grid places the popup in the middle 94% of the width
        /// and 60% of the height. The popup grid has a header row, four rows for the scrolling
        /// settings, and a footer with Back and Save. The settings grid holds the reset icon, four
        /// picker rows and the emoticon row. Slides are added last so they draw above the rows they
        /// span, and each starts one row below its picker.
        /// </summary>
        private void InitializeComponent()
        {
            CloseWhenBackgroundIsClicked = false;
            HasKeyboardOffset = false;
            BackgroundColor = new Color(0.027450980618596077, 0.0313725508749485, 0.03921568766236305, 0.6000000238418579);
            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Center,
                PositionOut = MoveAnimationOptions.Center,
                ScaleIn = 1,
                ScaleOut = 1,
                DurationIn = 200,
                DurationOut = 200,
                EasingIn = Easing.SinOut,
                EasingOut = Easing.SinIn,
                HasBackgroundAnimation = true
            };

            var mainLayout = new RelativeLayout();

            var outerGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            RelativeLayout.SetHeightConstraint(outerGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(outerGrid, Constraint.RelativeToParent(parent => parent.Width));
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(94, GridUnitType.Star) });
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60, GridUnitType.Star) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });

            var popupGrid = new Grid();
            Grid.SetRow(popupGrid, 1);
            Grid.SetColumn(popupGrid, 1);
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(AnimationCLS.PopupHederHeight) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(AnimationCLS.PopupHederHeight) });

            var background = new Image();
            Grid.SetRow(background, 0);
            Grid.SetRowSpan(background, 6);
            Grid.SetColumn(background, 0);
            Grid.SetColumnSpan(background, 4);
            background.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupBackground));
            background.Aspect = Aspect.Fill;
            popupGrid.Children.Add(background);

            var header = new Image();
            Grid.SetRow(header, 0);
            Grid.SetColumn(header, 0);
            Grid.SetColumnSpan(header, 4);
            header.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupHeader));
            header.Aspect = Aspect.Fill;
            popupGrid.Children.Add(header);

            lblchatheader = new Label();
            Grid.SetRow(lblchatheader, 0);
            Grid.SetColumn(lblchatheader, 0);
            Grid.SetColumnSpan(lblchatheader, 4);
            lblchatheader.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            lblchatheader.HorizontalOptions = LayoutOptions.CenterAndExpand;
            lblchatheader.VerticalOptions = LayoutOptions.Center;
            lblchatheader.Text = Translate("lblchatheader");
            lblchatheader.FontSize = App.DefaultFontSize20;
            popupGrid.Children.Add(lblchatheader);

            ImgClosePopup = new Image();
            Grid.SetRow(ImgClosePopup, 0);
            Grid.SetColumn(ImgClosePopup, 1);
            Grid.SetColumnSpan(ImgClosePopup, 3);
            ImgClosePopup.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupPageClose));
            ImgClosePopup.WidthRequest = AnimationCLS.PopupClosebtnWidth;
            ImgClosePopup.HeightRequest = AnimationCLS.PopupClosebtnHeight;
            ImgClosePopup.HorizontalOptions = LayoutOptions.End;
            ImgClosePopup.VerticalOptions = LayoutOptions.StartAndExpand;
            ImgClosePopup.Margin = new Thickness(5, 5, 5, 9);
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnBtnClosePopup;
            ImgClosePopup.GestureRecognizers.Add(closeTap);
            popupGrid.Children.Add(ImgClosePopup);

            var scrollView = new ScrollView();
            Grid.SetRow(scrollView, 1);
            Grid.SetRowSpan(scrollView, 4);
            Grid.SetColumn(scrollView, 0);
            Grid.SetColumnSpan(scrollView, 4);
            scrollView.BackgroundColor = Color.Transparent;
            scrollView.VerticalOptions = LayoutOptions.FillAndExpand;
            scrollView.Margin = new Thickness(10, 0, 10, 0);

            var settingsGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            var hideSlidesTap = new TapGestureRecognizer();
            hideSlidesTap.Tapped += HideAllSlides;
            settingsGrid.GestureRecognizers.Add(hideSlidesTap);
            settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            settingsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            settingsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Star) });
            settingsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });

            var resetImage = new Image();
            Grid.SetRow(resetImage, 0);
            Grid.SetColumn(resetImage, 1);
            Grid.SetColumnSpan(resetImage, 2);
            resetImage.Source = "IconReset";
            resetImage.WidthRequest = 30;
            resetImage.HeightRequest = 30;
            resetImage.HorizontalOptions = LayoutOptions.EndAndExpand;
            resetImage.VerticalOptions = LayoutOptions.Center;
            var resetTap = new TapGestureRecognizer();
            resetTap.Tapped += ResetSetting;
            resetImage.GestureRecognizers.Add(resetTap);
            settingsGrid.Children.Add(resetImage);

            lblDealerchat = new Label();
            Grid.SetRow(lblDealerchat, 1);
            Grid.SetColumn(lblDealerchat, 0);
            lblDealerchat.Text = Translate("lblDealerchat");
            lblDealerchat.FontSize = 15;
            lblDealerchat.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            lblDealerchat.HorizontalOptions = LayoutOptions.Start;
            lblDealerchat.VerticalOptions = LayoutOptions.Center;
            settingsGrid.Children.Add(lblDealerchat);

            DealerChatPicker = new RoundedBox();
            Grid.SetRow(DealerChatPicker, 1);
            Grid.SetColumn(DealerChatPicker, 1);
            Grid.SetColumnSpan(DealerChatPicker, 2);
            DealerChatPicker.SetBinding(VisualElement.BackgroundColorProperty, "SelectedDealerColor");
            DealerChatPicker.SetValue(RoundedBox.CornerRadiusProperty, 1d);
            DealerChatPicker.Margin = new Thickness(0, 10, 0, 10);
            var dealerPickerTap = new TapGestureRecognizer();
            dealerPickerTap.Tapped += OnDealerChatPicker;
            DealerChatPicker.GestureRecognizers.Add(dealerPickerTap);
            settingsGrid.Children.Add(DealerChatPicker);

            var dealerArrow = new Image();
            Grid.SetRow(dealerArrow, 1);
            Grid.SetColumn(dealerArrow, 2);
            dealerArrow.Source = "iconmore";
            dealerArrow.VerticalOptions = LayoutOptions.Center;
            dealerArrow.WidthRequest = 25;
            dealerArrow.HeightRequest = 25;
            dealerArrow.HorizontalOptions = LayoutOptions.End;
            var dealerArrowTap = new TapGestureRecognizer();
            dealerArrowTap.Tapped += OnDealerChatPicker;
            dealerArrow.GestureRecognizers.Add(dealerArrowTap);
            settingsGrid.Children.Add(dealerArrow);

            lblPlayerchat = new Label();
            Grid.SetRow(lblPlayerchat, 2);
            Grid.SetColumn(lblPlayerchat, 0);
            lblPlayerchat.Text = Translate("lblPlayerchat");
            lblPlayerchat.FontSize = 15;
            lblPlayerchat.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            lblPlayerchat.HorizontalOptions = LayoutOptions.Start;
            lblPlayerchat.VerticalOptions = LayoutOptions.Center;
            settingsGrid.Children.Add(lblPlayerchat);

            PlayerChatPicker = new RoundedBox();
            PlayerChatPicker.SetValue(RoundedBox.CornerRadiusProperty, 1d);
            Grid.SetRow(PlayerChatPicker, 2);
            Grid.SetColumn(PlayerChatPicker, 1);
            Grid.SetColumnSpan(PlayerChatPicker, 2);
            PlayerChatPicker.SetBinding(VisualElement.BackgroundColorProperty, "SelectedPlayerColor");
            PlayerChatPicker.Margin = new Thickness(0, 10, 0, 10);
            var playerPickerTap = new TapGestureRecognizer();
            playerPickerTap.Tapped += OnPlayerChatPicker;
            PlayerChatPicker.GestureRecognizers.Add(playerPickerTap);
            settingsGrid.Children.Add(PlayerChatPicker);

            var playerArrow = new Image();
            Grid.SetRow(playerArrow, 2);
            Grid.SetColumn(playerArrow, 2);
            playerArrow.Source = "iconmore";
            playerArrow.VerticalOptions = LayoutOptions.Center;
            playerArrow.WidthRequest = 25;
            playerArrow.HeightRequest = 25;
            playerArrow.HorizontalOptions = LayoutOptions.End;
            var playerArrowTap = new TapGestureRecognizer();
            playerArrowTap.Tapped += OnPlayerChatPicker;
            playerArrow.GestureRecognizers.Add(playerArrowTap);
            settingsGrid.Children.Add(playerArrow);

            lblWinText = new Label();
            Grid.SetRow(lblWinText, 3);
            Grid.SetColumn(lblWinText, 0);
            lblWinText.Text = Translate("lblWinText");
            lblWinText.FontSize = 15;
            lblWinText.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            lblWinText.HorizontalOptions = LayoutOptions.Start;
            lblWinText.VerticalOptions = LayoutOptions.Center;
            settingsGrid.Children.Add(lblWinText);

            WinningTextPicker = new RoundedBox();
            WinningTextPicker.SetValue(RoundedBox.CornerRadiusProperty, 1d);
            Grid.SetRow(WinningTextPicker, 3);
            Grid.SetColumn(WinningTextPicker, 1);
            Grid.SetColumnSpan(WinningTextPicker, 2);
            WinningTextPicker.SetBinding(VisualElement.BackgroundColorProperty, "SelectedWinningTextColor");
            WinningTextPicker.Margin = new Thickness(0, 10, 0, 10);
            var winningPickerTap = new TapGestureRecognizer();
            winningPickerTap.Tapped += OnWinningTextPicker;
            WinningTextPicker.GestureRecognizers.Add(winningPickerTap);
            settingsGrid.Children.Add(WinningTextPicker);

            var winningArrow = new Image();
            Grid.SetRow(winningArrow, 3);
            Grid.SetColumn(winningArrow, 2);
            winningArrow.Source = "iconmore";
            winningArrow.VerticalOptions = LayoutOptions.Center;
            winningArrow.WidthRequest = 25;
            winningArrow.HeightRequest = 25;
            winningArrow.HorizontalOptions = LayoutOptions.End;
            var winningArrowTap = new TapGestureRecognizer();
            winningArrowTap.Tapped += OnWinningTextPicker;
            winningArrow.GestureRecognizers.Add(winningArrowTap);
            settingsGrid.Children.Add(winningArrow);

            lblfontsize = new Label();
            Grid.SetRow(lblfontsize, 4);
            Grid.SetColumn(lblfontsize, 0);
            lblfontsize.Text = Translate("lblfontsize");
            lblfontsize.FontSize = 15;
            lblfontsize.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            lblfontsize.HorizontalOptions = LayoutOptions.Start;
            lblfontsize.VerticalOptions = LayoutOptions.Center;
            settingsGrid.Children.Add(lblfontsize);

            FontSizePicker = new RoundedBox();
            FontSizePicker.SetValue(RoundedBox.CornerRadiusProperty, 1d);
            Grid.SetRow(FontSizePicker, 4);
            Grid.SetColumn(FontSizePicker, 1);
            Grid.SetColumnSpan(FontSizePicker, 2);
            FontSizePicker.BackgroundColor = Color.White;
            FontSizePicker.Margin = new Thickness(0, 10, 0, 10);
            var fontSizePickerTap = new TapGestureRecognizer();
            fontSizePickerTap.Tapped += OnFontSizePicker;
            FontSizePicker.GestureRecognizers.Add(fontSizePickerTap);
            settingsGrid.Children.Add(FontSizePicker);

            var chatFontSizeLabel = new Label();
            Grid.SetRow(chatFontSizeLabel, 4);
            Grid.SetColumn(chatFontSizeLabel, 1);
            chatFontSizeLabel.SetBinding(Label.TextProperty, "ChatFontSizeText");
            chatFontSizeLabel.FontSize = 15;
            chatFontSizeLabel.TextColor = Color.Black;
            chatFontSizeLabel.HorizontalOptions = LayoutOptions.Center;
            chatFontSizeLabel.VerticalOptions = LayoutOptions.Center;
            chatFontSizeLabel.Margin = new Thickness(0, 0, 15, 0);
            var chatFontSizeTap = new TapGestureRecognizer();
            chatFontSizeTap.Tapped += OnFontSizePicker;
            chatFontSizeLabel.GestureRecognizers.Add(chatFontSizeTap);
            settingsGrid.Children.Add(chatFontSizeLabel);

            var fontSizeArrow = new Image();
            Grid.SetRow(fontSizeArrow, 4);
            Grid.SetColumn(fontSizeArrow, 2);
            fontSizeArrow.Source = "iconmore";
            fontSizeArrow.VerticalOptions = LayoutOptions.Center;
            fontSizeArrow.WidthRequest = 25;
            fontSizeArrow.HeightRequest = 25;
            fontSizeArrow.HorizontalOptions = LayoutOptions.End;
            var fontSizeArrowTap = new TapGestureRecognizer();
            fontSizeArrowTap.Tapped += OnFontSizePicker;
            fontSizeArrow.GestureRecognizers.Add(fontSizeArrowTap);
            settingsGrid.Children.Add(fontSizeArrow);

            Uncheck = new Image();
            Grid.SetRow(Uncheck, 5);
            Grid.SetColumn(Uncheck, 0);
            Uncheck.Margin = new Thickness(2);
            Uncheck.HorizontalOptions = LayoutOptions.Start;
            Uncheck.VerticalOptions = LayoutOptions.Center;
            Uncheck.Source = "CheckBox1";
            Uncheck.Opacity = 1;
            Uncheck.WidthRequest = 35;
            Uncheck.HeightRequest = 35;
            var uncheckTap = new TapGestureRecognizer();
            uncheckTap.Tapped += OnDisableEmo;
            Uncheck.GestureRecognizers.Add(uncheckTap);
            settingsGrid.Children.Add(Uncheck);

            Check = new Image();
            Grid.SetRow(Check, 5);
            Grid.SetColumn(Check, 0);
            Check.Margin = new Thickness(2);
            Check.HorizontalOptions = LayoutOptions.Start;
            Check.VerticalOptions = LayoutOptions.Center;
            Check.Source = "CheckBox2";
            Check.Opacity = 1;
            Check.WidthRequest = 35;
            Check.HeightRequest = 35;
            var checkTap = new TapGestureRecognizer();
            checkTap.Tapped += OnDisableEmo;
            Check.GestureRecognizers.Add(checkTap);
            settingsGrid.Children.Add(Check);

            lblDisableEmo = new Label();
            Grid.SetRow(lblDisableEmo, 5);
            Grid.SetColumn(lblDisableEmo, 0);
            Grid.SetColumnSpan(lblDisableEmo, 2);
            lblDisableEmo.Text = Translate("lblDisableEmo");
            lblDisableEmo.FontSize = 13;
            lblDisableEmo.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            lblDisableEmo.HorizontalOptions = LayoutOptions.StartAndExpand;
            lblDisableEmo.VerticalOptions = LayoutOptions.Center;
            lblDisableEmo.Margin = new Thickness(40, 0, 0, 0);
            var disableEmoTap = new TapGestureRecognizer();
            disableEmoTap.Tapped += OnDisableEmo;
            lblDisableEmo.GestureRecognizers.Add(disableEmoTap);
            settingsGrid.Children.Add(lblDisableEmo);

            ColorPickerSlide1 = new DealerColorPicker();
            Grid.SetRow(ColorPickerSlide1, 2);
            Grid.SetRowSpan(ColorPickerSlide1, 4);
            Grid.SetColumn(ColorPickerSlide1, 1);
            Grid.SetColumnSpan(ColorPickerSlide1, 2);
            ColorPickerSlide1.WidthRequest = 150;
            ColorPickerSlide1.HeightRequest = 170;
            ColorPickerSlide1.HorizontalOptions = LayoutOptions.Start;
            ColorPickerSlide1.VerticalOptions = LayoutOptions.Start;
            settingsGrid.Children.Add(ColorPickerSlide1);

            ColorPickerSlide2 = new PlayerColorPicker();
            Grid.SetRow(ColorPickerSlide2, 3);
            Grid.SetRowSpan(ColorPickerSlide2, 5);
            Grid.SetColumn(ColorPickerSlide2, 1);
            Grid.SetColumnSpan(ColorPickerSlide2, 2);
            ColorPickerSlide2.WidthRequest = 150;
            ColorPickerSlide2.HeightRequest = 170;
            ColorPickerSlide2.HorizontalOptions = LayoutOptions.Start;
            ColorPickerSlide2.VerticalOptions = LayoutOptions.Start;
            settingsGrid.Children.Add(ColorPickerSlide2);

            ColorPickerSlide3 = new WinningTextColorPicker();
            Grid.SetRow(ColorPickerSlide3, 4);
            Grid.SetRowSpan(ColorPickerSlide3, 5);
            Grid.SetColumn(ColorPickerSlide3, 1);
            Grid.SetColumnSpan(ColorPickerSlide3, 2);
            ColorPickerSlide3.WidthRequest = 150;
            ColorPickerSlide3.HeightRequest = 170;
            ColorPickerSlide3.HorizontalOptions = LayoutOptions.Start;
            ColorPickerSlide3.VerticalOptions = LayoutOptions.Start;
            settingsGrid.Children.Add(ColorPickerSlide3);

            FontSizeSLide = new FontSizeSlide();
            Grid.SetRow(FontSizeSLide, 5);
            Grid.SetRowSpan(FontSizeSLide, 4);
            Grid.SetColumn(FontSizeSLide, 1);
            Grid.SetColumnSpan(FontSizeSLide, 2);
            FontSizeSLide.WidthRequest = 150;
            FontSizeSLide.HeightRequest = 90;
            FontSizeSLide.HorizontalOptions = LayoutOptions.Start;
            FontSizeSLide.VerticalOptions = LayoutOptions.Start;
            FontSizeSLide.FontSizeCommand += FontSizeCommand;
            settingsGrid.Children.Add(FontSizeSLide);

            scrollView.Content = settingsGrid;
            popupGrid.Children.Add(scrollView);

            ImgFooterBG = new Image();
            Grid.SetRow(ImgFooterBG, 5);
            Grid.SetColumn(ImgFooterBG, 0);
            Grid.SetColumnSpan(ImgFooterBG, 4);
            ImgFooterBG.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupFooter));
            ImgFooterBG.Aspect = Aspect.Fill;
            ImgFooterBG.Margin = new Thickness(1);
            popupGrid.Children.Add(ImgFooterBG);

            LblBack = new SubmitImage();
            Grid.SetRow(LblBack, 5);
            Grid.SetColumn(LblBack, 1);
            LblBack.VerticalOptions = LayoutOptions.Center;
            LblBack.HorizontalOptions = LayoutOptions.Center;
            LblBack.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            LblBack.WidthRequest = AnimationCLS.BtnBlankWidth;
            LblBack.HeightRequest = AnimationCLS.BtnBlankHeight;
            LblBack.SetValue(SubmitImage.LabelFontSizeProperty, "15");
            LblBack.LabelText = Translate("LblBack");
            LblBack.SetValue(SubmitImage.RegularScaleProperty, 1d);
            LblBack.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            LblBack.Completed += CancelHandle_TouchCompleted;
            popupGrid.Children.Add(LblBack);

            lblSaveButton = new SubmitImage();
            Grid.SetRow(lblSaveButton, 5);
            Grid.SetColumn(lblSaveButton, 2);
            lblSaveButton.VerticalOptions = LayoutOptions.Center;
            lblSaveButton.HorizontalOptions = LayoutOptions.Center;
            lblSaveButton.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            lblSaveButton.WidthRequest = AnimationCLS.BtnBlankWidth;
            lblSaveButton.HeightRequest = AnimationCLS.BtnBlankHeight;
            lblSaveButton.SetValue(SubmitImage.LabelFontSizeProperty, "15");
            lblSaveButton.LabelText = Translate("lblSaveButton");
            lblSaveButton.SetValue(SubmitImage.RegularScaleProperty, 1d);
            lblSaveButton.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            lblSaveButton.Completed += Handle_TouchCompleted;
            popupGrid.Children.Add(lblSaveButton);

            outerGrid.Children.Add(popupGrid);
            ((System.Collections.Generic.ICollection<View>)mainLayout.Children).Add(outerGrid);
            Content = mainLayout;
        }
    }
}
