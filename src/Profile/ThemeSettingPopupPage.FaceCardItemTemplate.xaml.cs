/*
 * Builds the visual content for one face-card entry in the theme settings popup. The content is a
 * five-row, four-column grid holding the card image, an overlay image marking the selected card,
 * and a bold name label. All three controls get their values through bindings, so one template can
 * serve every item.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CallaLio.UtilityClasses;

namespace CallaLio.Views.Profile
{
    public partial class ThemeSettingPopupPage : global::Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Each call to LoadDataTemplate constructs brand-new rows, columns and controls, so no
        /// item shares a view instance with another.
        /// </summary>
        private sealed class FaceCardItemTemplate
        {
            internal ThemeSettingPopupPage root;
            internal object[] parentValues;
            internal object LoadDataTemplate()
            {
                // The row heights come from AnimationCLS. Rows 0 and 4 are blank spacers, row 2
                // holds the images and row 3 holds the name label.
                RowDefinition __Row130__ = new RowDefinition { Height = AnimationCLS.TheameBlankRowSpacing };
                RowDefinition __Row131__ = new RowDefinition { Height = AnimationCLS.TheameSpacingRowHeight };
                RowDefinition __Row132__ = new RowDefinition { Height = AnimationCLS.TheameFacecardRowHeight };
                RowDefinition __Row133__ = new RowDefinition { Height = AnimationCLS.TheameHeaderRowHeight };
                RowDefinition __Row134__ = new RowDefinition { Height = AnimationCLS.TheameBlankRowSpacing };
                // The star widths 2.5, 75, 20 and 2.5 add up to 100, so each reads as a
                // percentage. Content spans columns 1 and 2, which is 95% of the width, leaving
                // 2.5% on each side.
                ColumnDefinition __Column137__ = new ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) };
                ColumnDefinition __Column138__ = new ColumnDefinition { Width = new GridLength(75, GridUnitType.Star) };
                ColumnDefinition __Column139__ = new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) };
                ColumnDefinition __Column140__ = new ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) };
                Image __Image142__ = new Image { HeightRequest = AnimationCLS.TheameFacecardRowHeight, VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.Center, Aspect = Aspect.AspectFit };
                Image __Image143__ = new Image { HeightRequest = AnimationCLS.TheameFacecardRowHeight, VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.Center, Aspect = Aspect.AspectFit, Source = ImageSource.FromFile("SelectedFacecard") };
                Label __Label144__ = new Label { FontAttributes = FontAttributes.Bold, FontSize = App.DefaultFontSize13, HorizontalOptions = LayoutOptions.CenterAndExpand, TextColor = Color.FromRgba(0.9686274528503418, 0.7764706015586853, 0.2235294133424759, 1.0), VerticalOptions = LayoutOptions.End };
                // These bindings name a Path but no Source, so they resolve against the
                // BindingContext the grid receives, which its children inherit.
                __Image142__.SetBinding(Image.SourceProperty, new Binding { Path = "FaceCardImage" });
                Grid.SetRow(__Image142__, 2);
                Grid.SetColumn(__Image142__, 1);
                Grid.SetColumnSpan(__Image142__, 2);
                // The overlay sits in exactly the same cell and span as the card image, so it
                // covers it.
                Grid.SetRow(__Image143__, 2);
                Grid.SetColumn(__Image143__, 1);
                Grid.SetColumnSpan(__Image143__, 2);
                // Despite its name, ImageOpacity2 drives IsVisible, not Opacity, so the selected
                // overlay is either fully shown or fully hidden.
                __Image143__.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "ImageOpacity2" });
                Grid.SetRow(__Label144__, 3);
                Grid.SetColumn(__Label144__, 1);
                Grid.SetColumnSpan(__Label144__, 2);
                __Label144__.SetBinding(Label.TextProperty, new Binding { Path = "FaceCardDisplayName" });
                // Children order sets the drawing order: the overlay is added after the card
                // image, so it is drawn on top of it.
                Grid __Content128__ = new Grid {
                    RowDefinitions = {
                        __Row130__,
                        __Row131__,
                        __Row132__,
                        __Row133__,
                        __Row134__
                    },
                    ColumnDefinitions = {
                        __Column137__,
                        __Column138__,
                        __Column139__,
                        __Column140__
                    },
                    Children = {
                        __Image142__,
                        __Image143__,
                        __Label144__
                    }
                };
                return __Content128__;
            }
        }
    }
}
