/*
 * Builds in code the visual tree for one back-card item of the theme settings popup. Each call
 * returns a new grid holding a card image, an overlay image and a name label, all bound by path to
 * whatever object becomes the item's binding context.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CallaLio.UtilityClasses;
namespace CallaLio.Views.Profile
{
    public partial class ThemeSettingPopupPage : PopupPage
    {
        private sealed partial class BackCardItemTemplate
        {
            internal ThemeSettingPopupPage root;
            internal object[] parentValues;
            internal object LoadDataTemplate()
            {
                var backCardImage = new Image { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center, Aspect = Aspect.Fill, HeightRequest = AnimationCLS.TheameHeaderRowHeight };
                backCardImage.SetBinding(Image.SourceProperty, new Binding { Path = "BackCardImage" });
                // Row 2 is the card row, and spanning columns 1 and 2 gives the image the 56 and
                // 15 star columns, leaving only the thin outer columns as side margins.
                Grid.SetRow(backCardImage, 2);
                Grid.SetColumn(backCardImage, 1);
                Grid.SetColumnSpan(backCardImage, 2);

                // Shares the card image's cell and comes after it in Children, so it draws on top
                // of the card as an overlay.
                var selectedImage = new Image { Source = "SelectedBackcard", VerticalOptions = LayoutOptions.Center, HeightRequest = AnimationCLS.TheameBackcardRowHeight, HorizontalOptions = LayoutOptions.Center, Aspect = Aspect.Fill, Margin = new Thickness(0, 0, 0, 0) };
                // The overlay shows or hides with the bound ImageOpacity2 value; its opacity is
                // never changed.
                selectedImage.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "ImageOpacity2" });
                Grid.SetRow(selectedImage, 2);
                Grid.SetColumn(selectedImage, 1);
                Grid.SetColumnSpan(selectedImage, 2);

                var nameLabel = new Label { HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.Start, TextColor = Color.FromHex("#F7C639"), FontAttributes = FontAttributes.Bold, FontSize = App.DefaultFontSize13 };
                nameLabel.SetBinding(Label.TextProperty, new Binding { Path = "BackCardDisplayName" });
                // Row 3 puts the name directly under the card, using the same column span so the
                // text centres under it.
                Grid.SetRow(nameLabel, 3);
                Grid.SetColumn(nameLabel, 1);
                Grid.SetColumnSpan(nameLabel, 2);

                // Row heights are cast from doubles, so they are absolute sizes. The columns split
                // width 2:56:15:2; at 750 units wide that gives 20, 560, 150 and 20.
                return new Grid
                {
                    RowDefinitions =
                        {
                    new RowDefinition { Height = (GridLength)AnimationCLS.TheameBlankRowSpacing},
                    new RowDefinition { Height = (GridLength)AnimationCLS.TheameSpacingRowHeight},
                    new RowDefinition { Height = (GridLength)AnimationCLS.TheameBackcardRowHeight},
                    new RowDefinition { Height = (GridLength)AnimationCLS.TheameHeaderRowHeight},
                    new RowDefinition { Height = (GridLength)AnimationCLS.TheameBlankRowSpacing},
                        },
                    ColumnDefinitions =
                        {
                        new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(56, GridUnitType.Star) },
                          new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) },
                          new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) }
                    },
                    Children = {
                    backCardImage,
                    selectedImage,
                    nameLabel
                }
                };
            }
        }
    }
}
