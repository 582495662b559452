/*
 * Builds, in code, the visual template for one tournament entry in the lobby list. The entry is a
 * seven-row, four-column grid whose children bind to properties of the entry's binding context.
 * LoadTourneyItemTemplate creates and places every element. CreateFeatureIcon makes the small
 * feature icons whose visibility follows one property each. FindConverter resolves named value
 * converters when the template is built, so the resource dictionaries must already hold them by
 * then. A key that is not found gives a null converter, and that binding then passes the raw value
 * through.
 */
using System;
using CallaLio.UtilityClasses;
using CallaLio.ViewModels;
using CallaLio.Views;
using RoundedBoxView.Forms.Plugin.Abstractions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace CallaLio.Views.Lobby
{
    public partial class NewTourneyLobby : ContentPage, IDisposable
    {
        // Builds one tournament entry of the lobby list.
        private View LoadTourneyItemTemplate()
        {
            // Zero padding and zero column spacing leave the two 3-unit edge columns as the only
            // horizontal inset.
            var itemGrid = new Grid
            {
                Padding = new Thickness(0),
                RowSpacing = 4,
                ColumnSpacing = 0
            };
            // Row 0 (height 6) is a spacer above the tile. Rows 1 to 6 hold the header image,
            // name, start time, players, feature icons and status. GridLengthTypeConverter turns
            // each string into a GridLength, so "90" becomes an absolute height of 90.
            foreach (var height in new[] { "6", "90", "95", "65", "65", "60", "65" })
            {
                var row = new RowDefinition();
                row.SetValue(BiDi.RowHeightProperty, new GridLengthTypeConverter().ConvertFromInvariantString(height));
                itemGrid.RowDefinitions.Add(row);
            }
            // Two 3-unit gutters surround two equal star columns that share the remaining width.
            // For example, a width of 400 gives 3 + 197 + 197 + 3.
            itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3) });
            itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3) });

            // The type is written in full because the namespace RoundedBoxView also contains a
            // type named RoundedBoxView.
            var background = new global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
            {
                BackgroundColor = Color.FromHex("#131313"),
                CornerRadius = 0,
                BorderColor = Color.FromHex("#181617"),
                BorderThickness = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The background spans rows 1 to 6 and columns 1 to 2, leaving the spacer row and the
            // gutters uncovered. It is added first, so it is drawn beneath every later child.
            Grid.SetRow(background, 1);
            Grid.SetRowSpan(background, 6);
            Grid.SetColumn(background, 1);
            Grid.SetColumnSpan(background, 2);
            itemGrid.Children.Add(background);

            var headerImage = new Image
            {
                Aspect = Aspect.Fill,
                HeightRequest = 75,
                WidthRequest = 245,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(headerImage, 1);
            Grid.SetColumn(headerImage, 1);
            Grid.SetColumnSpan(headerImage, 2);
            // The header image source comes from HeaderImageURL through the SetTourneyHeaderImage
            // converter. Aspect.Fill stretches the image to fill the whole row-1 cell across both
            // columns.
            headerImage.SetBinding(Image.SourceProperty, new Binding("HeaderImageURL", converter: FindConverter("SetTourneyHeaderImage")));
            itemGrid.Children.Add(headerImage);

            var nameLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = App.DefaultFontSize25,
                Margin = new Thickness(7, 0, 0, 0)
            };
            Grid.SetRow(nameLabel, 2);
            Grid.SetColumn(nameLabel, 1);
            Grid.SetColumnSpan(nameLabel, 2);
            // The name colour is derived from ColorCode through the TourneyNameColor converter.
            // The text itself binds straight to TourName.
            nameLabel.SetBinding(Label.TextColorProperty, new Binding("ColorCode", converter: FindConverter("TourneyNameColor")));
            nameLabel.SetBinding(Label.TextProperty, new Binding("TourName"));
            itemGrid.Children.Add(nameLabel);

            var clockImage = new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(5, 0, -5, 0)
            };
            Grid.SetRow(clockImage, 3);
            Grid.SetColumn(clockImage, 1);
            // Binding "." with an explicit source binds to the shared ImageSource object rather
            // than to the entry. Every entry therefore shows the same icon, while visibility still
            // follows the entry's own IsSTT.
            clockImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_Clock));
            clockImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSTT", converter: FindConverter("StartTimeVisibility")));
            clockImage.SetValue(BiDi.WidthProperty, 36d);
            clockImage.SetValue(BiDi.HeightProperty, 36d);
            itemGrid.Children.Add(clockImage);

            var startLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(28, 0, 0, 0),
                TextColor = Color.White,
                FontSize = App.DefaultFontSize12
            };
            // The 28-unit left margin keeps the start text clear of the clock icon in the same
            // cell. Spanning both columns lets long time text run past the midpoint.
            Grid.SetRow(startLabel, 3);
            Grid.SetColumn(startLabel, 1);
            Grid.SetColumnSpan(startLabel, 2);
            // StartAndTime is shown through UTCTimeConverter. It shares the StartTimeVisibility
            // condition with the clock icon, so the two appear and disappear together.
            startLabel.SetBinding(Label.TextProperty, new Binding("StartAndTime", converter: FindConverter("UTCTimeConverter")));
            startLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSTT", converter: FindConverter("StartTimeVisibility")));
            itemGrid.Children.Add(startLabel);

            var userImage = new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(5, 0, -5, 0)
            };
            Grid.SetRow(userImage, 4);
            Grid.SetColumn(userImage, 1);
            userImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_User1));
            userImage.SetValue(BiDi.WidthProperty, 36d);
            userImage.SetValue(BiDi.HeightProperty, 36d);
            itemGrid.Children.Add(userImage);

            var playersLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                FontSize = App.DefaultFontSize12,
                Margin = new Thickness(28, 2, 0, 0)
            };
            // Unlike the other labels, the player count stays in column 1 only, so its text is
            // limited to the left half.
            Grid.SetRow(playersLabel, 4);
            Grid.SetColumn(playersLabel, 1);
            playersLabel.SetBinding(Label.TextProperty, new Binding("Players"));
            itemGrid.Children.Add(playersLabel);

            var featureStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(5, 0, 0, 2),
                Spacing = 3,
                HorizontalOptions = LayoutOptions.Start
            };
            // The feature stack sits in column 1 and lays its icons out in a single horizontal
            // line.
            Grid.SetRow(featureStack, 5);
            Grid.SetColumn(featureStack, 1);

            var singleTableImage = new Image { VerticalOptions = LayoutOptions.Center };
            singleTableImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_SNG));
            singleTableImage.SetValue(BiDi.WidthProperty, 130d);
            singleTableImage.SetValue(BiDi.HeightProperty, 43d);
            // This image binds IsSTT with no converter, whereas the clock and start label pass
            // IsSTT through StartTimeVisibility. Its visibility can therefore differ from theirs.
            singleTableImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSTT"));
            featureStack.Children.Add(singleTableImage);

            var gameTypeImage = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start
            };
            // The game-type image source binds to ShowGameType on the entry, not to a shared
            // AnimationCLS image.
            gameTypeImage.SetBinding(Image.SourceProperty, new Binding("ShowGameType"));
            gameTypeImage.SetValue(BiDi.WidthProperty, 130d);
            gameTypeImage.SetValue(BiDi.HeightProperty, 43d);
            featureStack.Children.Add(gameTypeImage);

            // One AssignRImage converter instance turns ReBuys and AddOns into visibility. The
            // remaining flags bind with a null converter, so they must already produce bool values
            // for IsVisible.
            var assignImageConverter = FindConverter("AssignRImage");
            featureStack.Children.Add(CreateFeatureIcon(AnimationCLS.Image_TourneyR, "ReBuys", assignImageConverter));
            featureStack.Children.Add(CreateFeatureIcon(AnimationCLS.Image_TourneyA, "AddOns", assignImageConverter));
            featureStack.Children.Add(CreateFeatureIcon(AnimationCLS.Image_Fast, "IsFast", null));
            featureStack.Children.Add(CreateFeatureIcon(AnimationCLS.Image_Turbo, "IsTourbo", null));
            featureStack.Children.Add(CreateFeatureIcon(AnimationCLS.Image_Private, "IsPassword", null));
            featureStack.Children.Add(CreateFeatureIcon(AnimationCLS.Image_Reentry, "IsReEntry", null));
            featureStack.Children.Add(CreateFeatureIcon(AnimationCLS.Image_LateReg, "IsLateReg", null));
            featureStack.Children.Add(CreateFeatureIcon(AnimationCLS.Image_Bounty, "IsBounty", null));
            featureStack.Children.Add(CreateFeatureIcon(AnimationCLS.Image_DoubleUp, "IsDoubleUp", null));
            itemGrid.Children.Add(featureStack);

            // The negative top margin of -5 pulls the status text up toward the feature-icon row.
            // The 5-unit bottom margin keeps it off the tile's lower border.
            var statusLabel = new Label
            {
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Start,
                FontSize = App.DefaultFontSize14,
                Margin = new Thickness(7, -5, 0, 5)
            };
            Grid.SetRow(statusLabel, 6);
            Grid.SetColumn(statusLabel, 1);
            Grid.SetColumnSpan(statusLabel, 2);
            statusLabel.SetBinding(Label.TextProperty, new Binding("Status"));
            itemGrid.Children.Add(statusLabel);

            return itemGrid;
        }

        /// <summary>
        /// Returns a 36×36 icon whose source is the fixed, shared icon and whose visibility binds
        /// to visibilityPath on the entry. Passing null as the converter binds that property's
        /// value directly.
        /// </summary>
        private Image CreateFeatureIcon(ImageSource icon, string visibilityPath, IValueConverter converter)
        {
            var iconImage = new Image();
            iconImage.SetBinding(Image.SourceProperty, new Binding(".", source: icon));
            iconImage.SetBinding(VisualElement.IsVisibleProperty, new Binding(visibilityPath, converter: converter));
            iconImage.HorizontalOptions = LayoutOptions.Start;
            iconImage.VerticalOptions = LayoutOptions.Center;
            iconImage.SetValue(BiDi.WidthProperty, 36d);
            iconImage.SetValue(BiDi.HeightProperty, 36d);
            return iconImage;
        }

        /// <summary>
        /// Page resources are checked first, so a page entry overrides an application entry with
        /// the same key. If the key exists but holds something other than an IValueConverter, the
        /// `as` cast returns null and the application resources are not consulted.
        /// </summary>
        private IValueConverter FindConverter(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            // The application is searched only when the page has no such key. Null checks cover
            // the cases where there is no current application or it has no resource dictionary.
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            return null;
        }
    }
}
