/*
 * Builds the registration page in code as a 13-row star-sized grid of bound entries, with overlaid
 * eye and checkbox images shown or hidden by opacity, then registers each view by name and stores
 * it in fields.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using CallaLio.LanguageHelpers;
using CallaLio.NativeControls;
using CallaLio.UtilityClasses;
using CallaLio.Views.ActionButton;

namespace CallaLio.Views.LOGIN
{
	public partial class RegisterPage : ContentPage
	{
		Grid MainGrid;
		Image BtnClose;
		NativeEntry firstName;
		NativeEntry lastLame;
		NativeEntry userName;
		NativeEntry txt_Password;
		/// <summary>
		/// EyeOn starts visible (opacity 1) and EyeOff hidden (opacity 0) in the same cell, and
		/// taps on either go to OnTapPass.
		/// </summary>
		Image EyeOn;
		Image EyeOff;
		NativeEntry EmailAddress;
		NativeEntry MobileNo;
		NativeEntry PromoCode;
		NativeEntry ReferID;
		Image AcceptBtn;
		Image AcceptBtn1;
		Label AcceptPrivacy;
		SubmitImage Btn_RegisterUser;
		SubmitImage LoginHere;
		SubmitImage ForgotPass;
		ActivityIndicator RegPageLoder;

		/// <summary>
		/// Every field stays null until the end of this method assigns it.
		/// </summary>
		private void InitializeComponent()
		{
			var opacityConverter = new ActionButtonOpacityConverter();
			var resources = new ResourceDictionary();
			resources.Add("ObjBoolenOpacityConverter", opacityConverter);
			Resources = resources;
			BackgroundColor = new Color(0.1882352977991104, 0.1882352977991104, 0.1882352977991104, 1D);
			SetValue(global::Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);

			var entryTextColor = new Color(0.4000000059604645, 0.3960784375667572, 0.3960784375667572, 1D);
			var iosEntryMargin = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 5) : new Thickness(0);

			var mainGrid = new Grid
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				RowSpacing = 0,
				ColumnSpacing = 0
			};
			RelativeLayout.SetHeightConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Height));
			RelativeLayout.SetWidthConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Width));
			foreach (var height in new[] { 15d, 8d, 11.5d, 11.5d, 11.5d, 11.5d, 11.5d, 11.5d, 11.5d, 11.5d, 8d, 10d, 19d })
				mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(height, GridUnitType.Star) });
			foreach (var width in new[] { 10d, 80d, 10d })
				mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Star) });

			void AddEntry(NativeEntry entry, int row)
			{
				Grid.SetRow(entry, row);
				Grid.SetColumn(entry, 1);
				entry.VerticalOptions = LayoutOptions.CenterAndExpand;
				entry.HorizontalOptions = LayoutOptions.FillAndExpand;
				entry.SetDynamicResource(VisualElement.StyleProperty, "CommonEntryPlaceholder");
				entry.FontSize = 14;
				entry.TextColor = entryTextColor;
				entry.IsLoginPassBG = true;
				mainGrid.Children.Add(entry);
			}

			void AddIcon(string source, int row)
			{
				var icon = new Image
				{
					Source = source,
					WidthRequest = 25,
					HeightRequest = 25,
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.StartAndExpand,
					Margin = new Thickness(5, 0, 0, 0)
				};
				Grid.SetRow(icon, row);
				Grid.SetColumn(icon, 1);
				mainGrid.Children.Add(icon);
			}

			string Translate(string key)
			{
				return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
			}

			var background = new Image { Source = "LoginBG.png", Aspect = Aspect.Fill };
			Grid.SetRow(background, 0);
			Grid.SetRowSpan(background, 13);
			Grid.SetColumn(background, 0);
			Grid.SetColumnSpan(background, 3);
			RelativeLayout.SetWidthConstraint(background, Constraint.RelativeToParent(parent => parent.Width));
			RelativeLayout.SetHeightConstraint(background, Constraint.RelativeToParent(parent => parent.Height));
			mainGrid.Children.Add(background);

			var logo = new Image
			{
				Source = "logo.png",
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Margin = new Thickness(0)
			};
			logo.SetValue(BiDi.HeightProperty, 160d);
			logo.SetValue(BiDi.WidthProperty, 700d);
			Grid.SetRow(logo, 0);
			Grid.SetRowSpan(logo, 2);
			Grid.SetColumn(logo, 1);
			mainGrid.Children.Add(logo);

			var btnClose = new Image
			{
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Start,
				HeightRequest = 30,
				WidthRequest = 30,
				Source = "PopupClose1",
				Margin = new Thickness(0, 10, 10, 0)
			};
			Grid.SetRow(btnClose, 0);
			Grid.SetColumn(btnClose, 2);
			var closeTap = new TapGestureRecognizer();
			closeTap.Tapped += OnBtnClose;
			btnClose.GestureRecognizers.Add(closeTap);
			mainGrid.Children.Add(btnClose);

			var firstNameEntry = new NativeEntry { Placeholder = "Firstname*", MaxLength = 12, Keyboard = Keyboard.Email };
			firstNameEntry.SetBinding(Entry.TextProperty, new Binding("RegFirstName"));
			AddEntry(firstNameEntry, 2);
			AddIcon("icon_firstname.png", 2);

			var lastNameEntry = new NativeEntry { Placeholder = "Lastname*", MaxLength = 12, Keyboard = Keyboard.Email };
			lastNameEntry.SetBinding(Entry.TextProperty, new Binding("RegLastName"));
			AddEntry(lastNameEntry, 3);
			AddIcon("icon_lastname.png", 3);

			var userNameEntry = new NativeEntry { Placeholder = "Username*", MaxLength = 12, Keyboard = Keyboard.Email };
			userNameEntry.SetBinding(Entry.TextProperty, new Binding("RegUserName"));
			AddEntry(userNameEntry, 4);
			AddIcon("icon_user.png", 4);

			var passwordEntry = new NativeEntry { IsPassword = true, Placeholder = "Password*", MaxLength = 12 };
			passwordEntry.IsCustomtPassword = true;
			passwordEntry.SetBinding(Entry.TextProperty, new Binding("RegPassword"));
			AddEntry(passwordEntry, 5);

			var eyeOn = new Image
			{
				Source = "Eye_On",
				WidthRequest = 25,
				HeightRequest = 25,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				Opacity = 1,
				Margin = new Thickness(5, 0, 5, 0)
			};
			Grid.SetRow(eyeOn, 5);
			Grid.SetColumn(eyeOn, 1);
			var eyeOnTap = new TapGestureRecognizer();
			eyeOnTap.Tapped += OnTapPass;
			eyeOn.GestureRecognizers.Add(eyeOnTap);
			mainGrid.Children.Add(eyeOn);

			var eyeOff = new Image
			{
				Source = "Eye_Off",
				WidthRequest = 25,
				HeightRequest = 25,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				Opacity = 0,
				Margin = new Thickness(5, 0, 5, 0)
			};
			Grid.SetRow(eyeOff, 5);
			Grid.SetColumn(eyeOff, 1);
			var eyeOffTap = new TapGestureRecognizer();
			eyeOffTap.Tapped += OnTapPass;
			eyeOff.GestureRecognizers.Add(eyeOffTap);
			mainGrid.Children.Add(eyeOff);

			var passwordToggleArea = new BoxView
			{
				BackgroundColor = Color.Transparent,
				HeightRequest = 15,
				WidthRequest = 35,
				HorizontalOptions = LayoutOptions.EndAndExpand
			};
			Grid.SetRow(passwordToggleArea, 5);
			Grid.SetColumn(passwordToggleArea, 1);
			var toggleTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			toggleTap.Tapped += OnTapPass;
			passwordToggleArea.GestureRecognizers.Add(toggleTap);
			mainGrid.Children.Add(passwordToggleArea);

			var emailEntry = new NativeEntry { Placeholder = Translate("EmailAddressP"), Margin = iosEntryMargin };
			emailEntry.SetBinding(Entry.TextProperty, new Binding("RegUserEmailId"));
			AddEntry(emailEntry, 6);
			AddIcon("iconEMAIL", 6);

			var mobileEntry = new NativeEntry { Placeholder = Translate("RegisterMobileNo"), MaxLength = 10, Margin = iosEntryMargin };
			mobileEntry.SetBinding(Entry.TextProperty, new Binding("RegMobileNo"));
			mobileEntry.SetValue(NativeEntry.IsMobileNumbersProperty, true);
			AddEntry(mobileEntry, 7);
			AddIcon("iconMobile", 7);

			var mobileVerifyCover = new BoxView { BackgroundColor = Color.Transparent };
			Grid.SetRow(mobileVerifyCover, 7);
			Grid.SetRowSpan(mobileVerifyCover, 2);
			Grid.SetColumn(mobileVerifyCover, 0);
			Grid.SetColumnSpan(mobileVerifyCover, 3);
			mobileVerifyCover.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsMobileVerify"));
			mainGrid.Children.Add(mobileVerifyCover);

			var promoCodeEntry = new NativeEntry { Placeholder = Translate("PromoCode"), MaxLength = 10, Margin = iosEntryMargin };
			promoCodeEntry.SetBinding(Entry.TextProperty, new Binding("PromoCode"));
			AddEntry(promoCodeEntry, 8);
			AddIcon("icon_promocode", 8);

			var referIdEntry = new NativeEntry { Placeholder = "Refer ID", Margin = iosEntryMargin };
			referIdEntry.SetBinding(Entry.TextProperty, new Binding("RefreID"));
			referIdEntry.Unfocused += ReferID_Unfocused;
			AddEntry(referIdEntry, 9);

			var acceptBtn = new Image
			{
				Source = "CheckBox1",
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.Start,
				Opacity = 1,
				HeightRequest = 22,
				WidthRequest = 22,
				Margin = new Thickness(0)
			};
			Grid.SetRow(acceptBtn, 10);
			Grid.SetColumn(acceptBtn, 1);
			var acceptTap = new TapGestureRecognizer();
			acceptTap.Tapped += OnAcceptBtnClick;
			acceptBtn.GestureRecognizers.Add(acceptTap);
			mainGrid.Children.Add(acceptBtn);

			var acceptBtn1 = new Image
			{
				Source = "CheckBox2",
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.Start,
				Opacity = 0,
				HeightRequest = 22,
				WidthRequest = 22,
				Margin = new Thickness(0)
			};
			Grid.SetRow(acceptBtn1, 10);
			Grid.SetColumn(acceptBtn1, 1);
			var accept1Tap = new TapGestureRecognizer();
			accept1Tap.Tapped += OnAcceptBtnClick;
			acceptBtn1.GestureRecognizers.Add(accept1Tap);
			mainGrid.Children.Add(acceptBtn1);

			var termsTap = new TapGestureRecognizer();
			termsTap.Tapped += OnAcceptLableClick;
			var termsSpan = new Span
			{
				Text = " Terms & Conditions",
				TextColor = new Color(0.4117647111415863, 0.6980392336845398, 0.8509804010391235, 1D),
				FontSize = 13
			};
			termsSpan.GestureRecognizers.Add(termsTap);
			var acceptPrivacy = new Label
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.Start,
				Margin = new Thickness(30, 3, 0, 0),
				FormattedText = new FormattedString
				{
					Spans =
					{
						new Span
						{
							Text = "I have read and accept the ",
							TextColor = new Color(0.9607843160629272, 0.9607843160629272, 0.9607843160629272, 1D),
							FontSize = 12
						},
						termsSpan
					}
				}
			};
			Grid.SetRow(acceptPrivacy, 10);
			Grid.SetColumn(acceptPrivacy, 1);
			mainGrid.Children.Add(acceptPrivacy);

			var registerButton = new SubmitImage
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.Center
			};
			Grid.SetRow(registerButton, 11);
			Grid.SetColumn(registerButton, 1);
			registerButton.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("btn_register"));
			registerButton.SetValue(SubmitImage.RegularScaleProperty, 1d);
			registerButton.SetValue(SubmitImage.PressedScaleProperty, 0.9d);
			registerButton.Completed += OnQuickActionClick;
			registerButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsAllowRegister"));
			registerButton.SetBinding(VisualElement.OpacityProperty, new Binding("IsAllowRegister", converter: opacityConverter));
			mainGrid.Children.Add(registerButton);

			var linksGrid = new Grid
			{
				Margin = new Thickness(0, 10, 0, 0),
				VerticalOptions = LayoutOptions.StartAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand
			};
			Grid.SetRow(linksGrid, 12);
			Grid.SetColumn(linksGrid, 1);

			var loginHere = new SubmitImage
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			loginHere.SetValue(SubmitImage.LabelFontSizeProperty, "14");
			Grid.SetColumn(loginHere, 0);
			loginHere.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("btnLoginHere"));
			loginHere.SetValue(SubmitImage.RegularScaleProperty, 1d);
			loginHere.SetValue(SubmitImage.PressedScaleProperty, 0.9d);
			loginHere.Completed += Login_Tapped;
			linksGrid.Children.Add(loginHere);

			var forgotPass = new SubmitImage
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			forgotPass.SetValue(SubmitImage.LabelFontSizeProperty, "14");
			Grid.SetColumn(forgotPass, 1);
			forgotPass.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("btnForgotPwd"));
			forgotPass.SetValue(SubmitImage.RegularScaleProperty, 1d);
			forgotPass.SetValue(SubmitImage.PressedScaleProperty, 0.9d);
			forgotPass.Completed += ForgetPassword_Tapped;
			linksGrid.Children.Add(forgotPass);
			mainGrid.Children.Add(linksGrid);

			var loader = new ActivityIndicator
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Color = Device.RuntimePlatform == Device.iOS ? Color.White : Color.Default
			};
			Grid.SetColumn(loader, 1);
			Grid.SetRow(loader, 0);
			Grid.SetRowSpan(loader, 13);
			loader.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy"));
			loader.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));
			mainGrid.Children.Add(loader);

			var rootLayout = new RelativeLayout();
			((System.Collections.Generic.ICollection<View>)rootLayout.Children).Add(mainGrid);

			var scope = NameScope.GetNameScope(this) ?? new NameScope();
			NameScope.SetNameScope(this, scope);
			void Register(string name, Element element)
			{
				scope.RegisterName(name, element);
				if (element.StyleId == null)
					element.StyleId = name;
			}
			Register("MainGrid", mainGrid);
			Register("BtnClose", btnClose);
			Register("firstName", firstNameEntry);
			Register("lastLame", lastNameEntry);
			Register("userName", userNameEntry);
			Register("txt_Password", passwordEntry);
			Register("EyeOn", eyeOn);
			Register("EyeOff", eyeOff);
			Register("EmailAddress", emailEntry);
			Register("MobileNo", mobileEntry);
			Register("PromoCode", promoCodeEntry);
			Register("ReferID", referIdEntry);
			Register("AcceptBtn", acceptBtn);
			Register("AcceptBtn1", acceptBtn1);
			Register("AcceptPrivacy", acceptPrivacy);
			Register("Btn_RegisterUser", registerButton);
			Register("LoginHere", loginHere);
			Register("ForgotPass", forgotPass);
			Register("RegPageLoder", loader);

			MainGrid = mainGrid;
			BtnClose = btnClose;
			firstName = firstNameEntry;
			lastLame = lastNameEntry;
			userName = userNameEntry;
			txt_Password = passwordEntry;
			EyeOn = eyeOn;
			EyeOff = eyeOff;
			EmailAddress = emailEntry;
			MobileNo = mobileEntry;
			PromoCode = promoCodeEntry;
			ReferID = referIdEntry;
			AcceptBtn = acceptBtn;
			AcceptBtn1 = acceptBtn1;
			AcceptPrivacy = acceptPrivacy;
			Btn_RegisterUser = registerButton;
			LoginHere = loginHere;
			ForgotPass = forgotPass;
			RegPageLoder = loader;

			Content = rootLayout;
		}
	}
}
