/*
 * Builds the theme-settings popup in code: a centered overlay with a header, close icon, scrolling
 * table, face-card and back-card lists with reset icons, and Back/Save buttons.
 */
using CallaLio.LanguageHelpers;
using CallaLio.UtilityClasses;
using CallaLio.Views.ActionButton;
using DLToolkit.Forms.Controls;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.Profile {
    public partial class ThemeSettingPopupPage : PopupPage {
        /// <summary>
        /// Background taps don't close the popup, and each card template loader's parentValues
        /// holds its template, its list and every enclosing container up to this page.
        /// </summary>
        private void InitializeComponent() {
            CloseWhenBackgroundIsClicked = false;
            HasKeyboardOffset = false;
            BackgroundColor = Color.FromRgba(7, 8, 10, 153);
            Animation = new ScaleAnimation {
                PositionIn = MoveAnimationOptions.Center,
                PositionOut = MoveAnimationOptions.Center,
                ScaleIn = 1d,
                ScaleOut = 1d,
                DurationIn = 200,
                DurationOut = 200,
                EasingIn = Easing.SinOut,
                EasingOut = Easing.SinIn,
                HasBackgroundAnimation = true
            };

            var pageScroll = new ScrollView();
            var mainLayout = new RelativeLayout();

            var outerGrid = new Grid { RowSpacing = 0d, ColumnSpacing = 0d };
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(94, GridUnitType.Star) });
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(84, GridUnitType.Star) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });

            var popupGrid = new Grid();
            Grid.SetRow(popupGrid, 1);
            Grid.SetColumn(popupGrid, 1);
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(AnimationCLS.PopupHederHeight) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(AnimationCLS.PopupHederHeight) });

            var popupBackground = new Image { Aspect = Aspect.Fill };
            Grid.SetRow(popupBackground, 0);
            Grid.SetRowSpan(popupBackground, 3);
            Grid.SetColumn(popupBackground, 0);
            Grid.SetColumnSpan(popupBackground, 4);
            popupBackground.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupBackground));
            popupGrid.Children.Add(popupBackground);

            var popupHeader = new Image { Aspect = Aspect.Fill };
            Grid.SetRow(popupHeader, 0);
            Grid.SetColumn(popupHeader, 0);
            Grid.SetColumnSpan(popupHeader, 4);
            popupHeader.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupHeader));
            popupGrid.Children.Add(popupHeader);

            lblThemeSettHdr = new Label {
                StyleId = "lblThemeSettHdr",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(lblThemeSettHdr, 0);
            Grid.SetColumn(lblThemeSettHdr, 0);
            Grid.SetColumnSpan(lblThemeSettHdr, 4);
            lblThemeSettHdr.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            lblThemeSettHdr.Text = (string)new TranslateExtension { Text = "lblThemeSettHdr" }.ProvideValue(null);
            lblThemeSettHdr.FontSize = App.DefaultFontSize20;
            popupGrid.Children.Add(lblThemeSettHdr);

            ImgClosePopup = new Image {
                StyleId = "ImgClosePopup",
                WidthRequest = AnimationCLS.PopupClosebtnWidth,
                HeightRequest = AnimationCLS.PopupClosebtnHeight,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(5d, 5d, 5d, 9d)
            };
            Grid.SetRow(ImgClosePopup, 0);
            Grid.SetColumn(ImgClosePopup, 1);
            Grid.SetColumnSpan(ImgClosePopup, 3);
            ImgClosePopup.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupPageClose));
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnBtnClosePopup;
            ImgClosePopup.GestureRecognizers.Add(closeTap);
            popupGrid.Children.Add(ImgClosePopup);

            var contentScroll = new ScrollView();
            Grid.SetRow(contentScroll, 1);
            Grid.SetColumn(contentScroll, 1);
            Grid.SetColumnSpan(contentScroll, 2);

            var contentGrid = new Grid { ColumnSpacing = 0d, RowSpacing = 0d };
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(AnimationCLS.TheameHeaderRowHeight) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(AnimationCLS.TheameHeaderRowHeight) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(AnimationCLS.TheameTableSECRowHeight) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(AnimationCLS.TheameHeaderRowHeight) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(AnimationCLS.TheameFacecardSECRowHeight) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(AnimationCLS.TheameHeaderRowHeight) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(AnimationCLS.TheameBackcardSECRowHeight) });

            var resetAllImage = new Image {
                Source = "IconResetAll",
                WidthRequest = AnimationCLS.CommonIconWidth,
                HeightRequest = AnimationCLS.CommonIconHeight,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(resetAllImage, 0);
            Grid.SetColumn(resetAllImage, 0);
            Grid.SetColumnSpan(resetAllImage, 2);
            var resetAllTap = new TapGestureRecognizer();
            resetAllTap.Tapped += OnResetTapClick;
            resetAllImage.GestureRecognizers.Add(resetAllTap);
            contentGrid.Children.Add(resetAllImage);

            var tableLabelBackground = new Image {
                Source = "label_bg",
                VerticalOptions = LayoutOptions.Start,
                Aspect = Aspect.Fill
            };
            Grid.SetRow(tableLabelBackground, 1);
            Grid.SetColumn(tableLabelBackground, 0);
            Grid.SetColumnSpan(tableLabelBackground, 2);
            contentGrid.Children.Add(tableLabelBackground);

            lbltable = new Label {
                StyleId = "lbltable",
                Text = (string)new TranslateExtension { Text = "lbltable" }.ProvideValue(null),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = App.DefaultFontSize14,
                TextColor = Color.White,
                Margin = new Thickness(10d, 0d, 0d, 0d)
            };
            Grid.SetRow(lbltable, 1);
            Grid.SetColumn(lbltable, 0);
            Grid.SetColumnSpan(lbltable, 2);
            contentGrid.Children.Add(lbltable);

            var tableResetImage = new Image {
                Source = "IconReset",
                WidthRequest = AnimationCLS.CommonIconWidth,
                HeightRequest = AnimationCLS.CommonIconHeight,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(tableResetImage, 1);
            Grid.SetColumn(tableResetImage, 0);
            var tableResetTap = new TapGestureRecognizer();
            tableResetTap.Tapped += OnTableResetClick;
            tableResetImage.GestureRecognizers.Add(tableResetTap);
            contentGrid.Children.Add(tableResetImage);

            TableItemList = new FlowListView {
                StyleId = "TableItemList",
                BackgroundColor = Color.Transparent,
                SeparatorVisibility = SeparatorVisibility.Default,
                HasUnevenRows = true,
                FlowColumnCount = 2,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(TableItemList, 2);
            Grid.SetColumn(TableItemList, 0);
            Grid.SetColumnSpan(TableItemList, 2);
            TableItemList.FlowItemTapped += ItemTapped;
            TableItemList.FlowColumnTemplate = CreateTableItemTemplate();
            contentGrid.Children.Add(TableItemList);

            var faceCardLabelBackground = new Image {
                Source = "label_bg",
                Aspect = Aspect.Fill
            };
            Grid.SetRow(faceCardLabelBackground, 3);
            Grid.SetColumn(faceCardLabelBackground, 0);
            Grid.SetColumnSpan(faceCardLabelBackground, 2);
            contentGrid.Children.Add(faceCardLabelBackground);

            lblFacecard = new Label {
                StyleId = "lblFacecard",
                Text = (string)new TranslateExtension { Text = "lblFacecard" }.ProvideValue(null),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = App.DefaultFontSize14,
                TextColor = Color.White,
                Margin = new Thickness(10d, 0d, 0d, 0d)
            };
            Grid.SetRow(lblFacecard, 3);
            Grid.SetColumn(lblFacecard, 0);
            Grid.SetColumnSpan(lblFacecard, 2);
            contentGrid.Children.Add(lblFacecard);

            var faceCardResetImage = new Image {
                Source = "IconReset",
                WidthRequest = AnimationCLS.CommonIconWidth,
                HeightRequest = AnimationCLS.CommonIconHeight,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(18d, 0d, -18d, 0d)
            };
            Grid.SetRow(faceCardResetImage, 3);
            Grid.SetColumn(faceCardResetImage, 0);
            var faceCardResetTap = new TapGestureRecognizer();
            faceCardResetTap.Tapped += OnFaceCardResetClick;
            faceCardResetImage.GestureRecognizers.Add(faceCardResetTap);
            contentGrid.Children.Add(faceCardResetImage);

            FaceCardItemList = new FlowListView {
                StyleId = "FaceCardItemList",
                BackgroundColor = Color.Transparent,
                SeparatorVisibility = SeparatorVisibility.Default,
                HasUnevenRows = true,
                FlowColumnCount = 2,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(FaceCardItemList, 4);
            Grid.SetColumn(FaceCardItemList, 0);
            Grid.SetColumnSpan(FaceCardItemList, 2);
            FaceCardItemList.FlowItemTapped += FaceCardTapped;
            var faceCardTemplateLoader = new FaceCardItemTemplate { root = this };
            var faceCardTemplate = new DataTemplate(faceCardTemplateLoader.LoadDataTemplate);
            faceCardTemplateLoader.parentValues = new object[] { faceCardTemplate, FaceCardItemList, contentGrid, contentScroll, popupGrid, outerGrid, mainLayout, pageScroll, this };
            FaceCardItemList.FlowColumnTemplate = faceCardTemplate;
            contentGrid.Children.Add(FaceCardItemList);

            var backCardLabelBackground = new Image {
                Source = "label_bg",
                Aspect = Aspect.Fill
            };
            Grid.SetRow(backCardLabelBackground, 5);
            Grid.SetColumn(backCardLabelBackground, 0);
            Grid.SetColumnSpan(backCardLabelBackground, 2);
            contentGrid.Children.Add(backCardLabelBackground);

            lblBackcard = new Label {
                StyleId = "lblBackcard",
                Text = (string)new TranslateExtension { Text = "lblBackcard" }.ProvideValue(null),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = App.DefaultFontSize14,
                TextColor = Color.White,
                Margin = new Thickness(10d, 0d, 0d, 0d)
            };
            Grid.SetRow(lblBackcard, 5);
            Grid.SetColumn(lblBackcard, 0);
            Grid.SetColumnSpan(lblBackcard, 2);
            contentGrid.Children.Add(lblBackcard);

            var backCardResetImage = new Image {
                Source = "IconReset",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = AnimationCLS.CommonIconWidth,
                HeightRequest = AnimationCLS.CommonIconHeight,
                Margin = new Thickness(18d, 0d, -18d, 0d)
            };
            Grid.SetRow(backCardResetImage, 5);
            Grid.SetColumn(backCardResetImage, 0);
            var backCardResetTap = new TapGestureRecognizer();
            backCardResetTap.Tapped += OnBackCardResetClick;
            backCardResetImage.GestureRecognizers.Add(backCardResetTap);
            contentGrid.Children.Add(backCardResetImage);

            BackCardItemList = new FlowListView {
                StyleId = "BackCardItemList",
                BackgroundColor = Color.Transparent,
                SeparatorVisibility = SeparatorVisibility.Default,
                HasUnevenRows = true,
                FlowColumnCount = 2,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(BackCardItemList, 6);
            Grid.SetColumn(BackCardItemList, 0);
            Grid.SetColumnSpan(BackCardItemList, 2);
            BackCardItemList.FlowItemTapped += BackCardTapped;
            var backCardTemplateLoader = new BackCardItemTemplate { root = this };
            var backCardTemplate = new DataTemplate(backCardTemplateLoader.LoadDataTemplate);
            backCardTemplateLoader.parentValues = new object[] { backCardTemplate, BackCardItemList, contentGrid, contentScroll, popupGrid, outerGrid, mainLayout, pageScroll, this };
            BackCardItemList.FlowColumnTemplate = backCardTemplate;
            contentGrid.Children.Add(BackCardItemList);

            contentScroll.Content = contentGrid;
            popupGrid.Children.Add(contentScroll);

            ImgFooterBG = new Image {
                StyleId = "ImgFooterBG",
                Aspect = Aspect.Fill,
                Margin = new Thickness(1d)
            };
            Grid.SetRow(ImgFooterBG, 2);
            Grid.SetColumn(ImgFooterBG, 0);
            Grid.SetColumnSpan(ImgFooterBG, 4);
            ImgFooterBG.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupFooter));
            popupGrid.Children.Add(ImgFooterBG);

            LblBack = new SubmitImage {
                StyleId = "LblBack",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = AnimationCLS.BtnBlankWidth,
                HeightRequest = AnimationCLS.BtnBlankHeight
            };
            Grid.SetRow(LblBack, 2);
            Grid.SetColumn(LblBack, 1);
            LblBack.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            LblBack.SetValue(SubmitImage.LabelFontSizeProperty, "15");
            LblBack.LabelText = (string)new TranslateExtension { Text = "LblBack" }.ProvideValue(null);
            LblBack.SetValue(SubmitImage.RegularScaleProperty, 1d);
            LblBack.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            LblBack.Completed += CancelHandle_TouchCompleted;
            popupGrid.Children.Add(LblBack);

            lblSaveButton = new SubmitImage {
                StyleId = "lblSaveButton",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = AnimationCLS.BtnBlankWidth,
                HeightRequest = AnimationCLS.BtnBlankHeight
            };
            Grid.SetRow(lblSaveButton, 2);
            Grid.SetColumn(lblSaveButton, 2);
            lblSaveButton.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            lblSaveButton.SetValue(SubmitImage.LabelFontSizeProperty, "15");
            lblSaveButton.LabelText = (string)new TranslateExtension { Text = "lblSaveButton" }.ProvideValue(null);
            lblSaveButton.SetValue(SubmitImage.RegularScaleProperty, 1d);
            lblSaveButton.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            lblSaveButton.Completed += Handle_TouchCompleted;
            popupGrid.Children.Add(lblSaveButton);

            outerGrid.Children.Add(popupGrid);
            mainLayout.Children.Add(outerGrid,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height));
            pageScroll.Content = mainLayout;
            Content = pageScroll;
        }
    }
}
