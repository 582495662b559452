using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;
using System;
using CallaLio.LanguageHelpers;
using CallaLio.Views.ActionButton;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
#if PHONE_VERIFICATION_FLOW
using Plugin.Settings;
#endif
using CallaLio.UtilityClasses;

namespace CallaLio.Views.Profile
{
	public partial class GeneralSettingPopupPage : PopupPage
	{
		private Label lblGnrlSettHeader;
		private Image ImgClosePopup;
		private Label lbllogout;
		private Image ExitBtn;
		private Image ExitBtn1;
		private Label lblExit;
		private Image DisableBtn;
		private Image DisableBtn1;
		private Label lblPopuppg;
		private Image EnableSponsorBtn;
		private Image EnableSponsorBtn1;
		private Label lblEnblspsrlnk;
		private Image BinvitationBtn;
		private Image BinvitationBtn1;
		private Label lblBlkInvite;
		private Image ImgFooterBG;
		private SubmitImage LblBack;
		private SubmitImage lblSaveButton;


		private void InitializeComponent()
		{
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
			PlaceInGrid(popupGrid, 1, 1);
			popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
			popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
			popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
			popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
			popupGrid.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.PopupHederHeight });
			popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });
			popupGrid.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.PopupHederHeight });

			var backgroundImage = new Image { Aspect = Aspect.Fill };
			backgroundImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupBackground));
			PlaceInGrid(backgroundImage, 0, 0, 3, 4);
			popupGrid.Children.Add(backgroundImage);

			var headerImage = new Image { Aspect = Aspect.Fill };
			headerImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupHeader));
			PlaceInGrid(headerImage, 0, 0, 1, 4);
			popupGrid.Children.Add(headerImage);

			lblGnrlSettHeader = new Label
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.Center,
				Text = TranslateText("lblGnrlSettHeader"),
				FontSize = App.DefaultFontSize20
			};
			lblGnrlSettHeader.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
			PlaceInGrid(lblGnrlSettHeader, 0, 0, 1, 4);
			popupGrid.Children.Add(lblGnrlSettHeader);

			ImgClosePopup = new Image
			{
				WidthRequest = AnimationCLS.PopupClosebtnWidth,
				HeightRequest = AnimationCLS.PopupClosebtnHeight,
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.StartAndExpand,
				Margin = new Thickness(5, 5, 5, 9)
			};
			ImgClosePopup.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupPageClose));
			AddTapHandler(ImgClosePopup, OnBtnClosePopup);
			PlaceInGrid(ImgClosePopup, 0, 1, 1, 3);
			popupGrid.Children.Add(ImgClosePopup);

			var scrollView = new ScrollView
			{
				BackgroundColor = Color.Transparent,
				Margin = new Thickness(10, 0, 10, 4)
			};
			PlaceInGrid(scrollView, 1, 0, 1, 4);

			var contentGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.CommonIconHeight });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.RowHeight200PX });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.PopupHederHeight });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.RowHeight200PX });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.RowHeight200PX });
			contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

			var resetImage = new Image
			{
				Source = "IconReset",
				WidthRequest = AnimationCLS.CommonIconWidth,
				HeightRequest = AnimationCLS.CommonIconHeight,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalOptions = LayoutOptions.Start
			};
			AddTapHandler(resetImage, OnResetButton);
			PlaceInGrid(resetImage, 0, 0);
			contentGrid.Children.Add(resetImage);

			var logoutGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0, Padding = new Thickness(0) };
			PlaceInGrid(logoutGrid, 1, 0);
			logoutGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40, GridUnitType.Star) });
			logoutGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60, GridUnitType.Star) });
			logoutGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(12, GridUnitType.Star) });
			logoutGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(88, GridUnitType.Star) });
			logoutGrid.Children.Add(CreateBorderBox(2));

			lbllogout = new Label
			{
				Text = TranslateText("lbllogout"),
				FontSize = App.DefaultFontSize15,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Start,
				Margin = new Thickness(5, 5, 0, 0)
			};
			lbllogout.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
			PlaceInGrid(lbllogout, 0, 0, 1, 2);
			logoutGrid.Children.Add(lbllogout);

			ExitBtn = CreateCheckBoxImage("CheckBox1", 1, 1, OnExitBtnClick);
			logoutGrid.Children.Add(ExitBtn);
			ExitBtn1 = CreateCheckBoxImage("CheckBox2", 0, 1, OnExitBtnClick);
			logoutGrid.Children.Add(ExitBtn1);
			lblExit = CreateOptionLabel("lbllogoutconsider", 1, OnExitBtnClick);
			logoutGrid.Children.Add(lblExit);
			contentGrid.Children.Add(logoutGrid);

			var optionsGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0, Padding = new Thickness(0) };
			PlaceInGrid(optionsGrid, 3, 0, 2, 1);
			optionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(12, GridUnitType.Star) });
			optionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(88, GridUnitType.Star) });
			optionsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(33.33, GridUnitType.Star) });
			optionsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(33.33, GridUnitType.Star) });
			optionsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(33.33, GridUnitType.Star) });
			optionsGrid.Children.Add(CreateBorderBox(3));

			DisableBtn = CreateCheckBoxImage("CheckBox1", 1, 0, OnDisableBtnClick);
			optionsGrid.Children.Add(DisableBtn);
			DisableBtn1 = CreateCheckBoxImage("CheckBox2", 0, 0, OnDisableBtnClick);
			optionsGrid.Children.Add(DisableBtn1);
			lblPopuppg = CreateOptionLabel("lblPopuppg", 0, OnDisableBtnClick);
			optionsGrid.Children.Add(lblPopuppg);

			EnableSponsorBtn = CreateCheckBoxImage("CheckBox1", 1, 1, OnEnableSponsorBtnClick);
			optionsGrid.Children.Add(EnableSponsorBtn);
			EnableSponsorBtn1 = CreateCheckBoxImage("CheckBox2", 0, 1, OnEnableSponsorBtnClick);
			optionsGrid.Children.Add(EnableSponsorBtn1);
			lblEnblspsrlnk = CreateOptionLabel("lblEnblspsrlnk", 1, OnEnableSponsorBtnClick);
			optionsGrid.Children.Add(lblEnblspsrlnk);

			BinvitationBtn = CreateCheckBoxImage("CheckBox1", 1, 2, OnBinvitationBtnClick);
			optionsGrid.Children.Add(BinvitationBtn);
			BinvitationBtn1 = CreateCheckBoxImage("CheckBox2", 0, 2, OnBinvitationBtnClick);
			optionsGrid.Children.Add(BinvitationBtn1);
			lblBlkInvite = CreateOptionLabel("lblBlkInvite", 2, OnBinvitationBtnClick);
			optionsGrid.Children.Add(lblBlkInvite);
			contentGrid.Children.Add(optionsGrid);

			scrollView.Content = contentGrid;
			popupGrid.Children.Add(scrollView);

			ImgFooterBG = new Image { Aspect = Aspect.Fill, Margin = new Thickness(1) };
			ImgFooterBG.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupFooter));
			PlaceInGrid(ImgFooterBG, 2, 0, 1, 4);
			popupGrid.Children.Add(ImgFooterBG);

			LblBack = CreateFooterButton("LblBack", 1);
			LblBack.Completed += CancelHandle_TouchCompleted;
			popupGrid.Children.Add(LblBack);

			lblSaveButton = CreateFooterButton("lblSaveButton", 2);
			lblSaveButton.Completed += Handle_TouchCompleted;
			popupGrid.Children.Add(lblSaveButton);

			outerGrid.Children.Add(popupGrid);
			((System.Collections.Generic.ICollection<View>)mainLayout.Children).Add(outerGrid);
			Content = mainLayout;
		}

		private static string TranslateText(string key)
		{
			// Goes through the markup extension's ProvideValue with no service provider, so a key
			// resolves to text the same way it would from XAML.
			return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
		}

		private static void PlaceInGrid(View view, int row, int column, int rowSpan = 1, int columnSpan = 1)
		{
			Grid.SetRow(view, row);
			Grid.SetColumn(view, column);
			Grid.SetRowSpan(view, rowSpan);
			Grid.SetColumnSpan(view, columnSpan);
		}

		private static void AddTapHandler(View view, EventHandler handler)
		{
			var tap = new TapGestureRecognizer();
			tap.Tapped += handler;
			view.GestureRecognizers.Add(tap);
		}

		private static RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView CreateBorderBox(int rowSpan)
		{
			var box = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.Transparent
			};
			box.SetValue(RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.BorderColorProperty, Color.FromRgb(87, 87, 87));
			box.SetValue(RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.BorderThicknessProperty, 1);
			box.SetValue(RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.CornerRadiusProperty, 3d);
			PlaceInGrid(box, 0, 0, rowSpan, 2);
			return box;
		}

		/// <summary>
		/// Each option is two stacked images in one cell, CheckBox1 and CheckBox2, with opacities 1
		/// and 0; only one shows at a time, and a tap on either image or on the label goes to the
		/// same handler.
		/// </summary>
		private static Image CreateCheckBoxImage(string source, double opacity, int row, EventHandler tapped)
		{
			var image = new Image
			{
				Source = source,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Start,
				Opacity = opacity,
				HeightRequest = AnimationCLS.CommonIconHeight,
				WidthRequest = AnimationCLS.CommonIconWidth,
				Margin = new Thickness(10, 0, -10, 0)
			};
			AddTapHandler(image, tapped);
			PlaceInGrid(image, row, 0);
			return image;
		}

		private static Label CreateOptionLabel(string key, int row, EventHandler tapped)
		{
			var label = new Label
			{
				Text = TranslateText(key),
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Start,
				FontSize = App.DefaultFontSize14
			};
			label.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
			AddTapHandler(label, tapped);
			PlaceInGrid(label, row, 1);
			return label;
		}

		private static SubmitImage CreateFooterButton(string key, int column)
		{
			var button = new SubmitImage
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				WidthRequest = AnimationCLS.BtnBlankWidth,
				HeightRequest = AnimationCLS.BtnBlankHeight
			};
			button.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
			// The font size is given as the string "15", not as a number.
			button.SetValue(SubmitImage.LabelFontSizeProperty, "15");
			button.LabelText = TranslateText(key);
			button.SetValue(SubmitImage.RegularScaleProperty, 1d);
			button.SetValue(SubmitImage.PressedScaleProperty, 0.9);
			PlaceInGrid(button, 2, column);
			return button;
		}

#if PHONE_VERIFICATION_FLOW // another page's phone-verification flow (CloseAllPopup, AppSetting, Phoneverification): out of the build (README)
        /// <summary>
        /// This handler is not attached to any control in this file.
        /// </summary>
        public void BackCloseBtnTapped(object Sender, EventArgs es)
        {
            CloseAllPopup();
        }

        public void Handle_TouchCompleted(object sender, EventArgs e)
        {
            // Both footer buttons reach here only through SubmitImage.Completed, so the cast
            // holds; wiring this to another control type would throw.
            var ins = (CallaLio.Views.ActionButton.SubmitImage)sender;
            ins.RotateRight();
            ins.ScaleTo();
            // Save and Back both clear the same three pending-attempt settings, so a half-finished
            // attempt does not carry over whichever way the popup is left.
            CrossSettings.Current.AddOrUpdateValue("Pendingattemptvar", false);
            CrossSettings.Current.AddOrUpdateValue("Pendingattempt", false);
            CrossSettings.Current.AddOrUpdateValue("Pendingattemptfromprofileclickcount", 0);
            // These two flags are set before the verification page is pushed, so that page starts
            // in general-settings mode and not home-filter mode.
            AppSetting.IsFromGeneralSetting = true;
            AppSetting.IsFromHomeFilterSetting = false;
            CallaLio.Views.SignInSignUpPhone.Phoneverification Page1 = new CallaLio.Views.SignInSignUpPhone.Phoneverification();
            // Save pushes the verification page and does not close this popup; only Back and the
            // close icon close it.
            App.Current.MainPage.Navigation.PushAsync(Page1);
            popupresetsettingC();
        }
        public void CancelHandle_TouchCompleted(object sender, EventArgs e)
        {
            var ins = (CallaLio.Views.ActionButton.SubmitImage)sender;
            ins.RotateRight();
            ins.ScaleTo();
            CrossSettings.Current.AddOrUpdateValue("Pendingattemptvar", false);
            CrossSettings.Current.AddOrUpdateValue("Pendingattempt", false);
            CrossSettings.Current.AddOrUpdateValue("Pendingattemptfromprofileclickcount", 0);

            popupresetsettingC();
            CloseAllPopup();
        }
#endif
    }
}
