using CallaLio.NativeControls;
using CallaLio.UtilityClasses;
using Xamarin.Forms;

namespace CallaLio.Views.CocossharpGameTable.POPUPPAGES
{
    /// <summary>
    /// The two row templates the code-built page (PlayerHandHistory.Layout) names. The first commit's
    /// PlayerHandHistory.xaml holds the step row as a page's content; it is built here instead.
    /// </summary>
    public partial class PlayerHandHistory
    {
        /// <summary>
        /// A step of the shown hand (a HandHDetails), laid out as PlayerHandHistory.xaml:101-131:
        /// its street, its cards or the winner's strength, the pot, and below them its players'
        /// rows (GHH) from GetLoadDataTemplate.
        /// </summary>
        private object LoadLastHandDetailsItemTemplate()
        {
            var grid = new Grid { Padding = 0, ColumnSpacing = 0, RowSpacing = 0 };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            foreach (var width in new[] { 1, 24, 10, 10, 10, 1, 10, 1, 10, 12, 10, 1 })
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Star) });

            var header = new BoxView { BackgroundColor = Color.FromHex("#262632") };
            header.SetBinding(IsVisibleProperty, new Binding("GameStatus", converter: GetConverter("HHHidePreflop"), converterParameter: "0"));
            grid.Children.Add(header, 1, 12, 0, 1);

            var gameStatus = new Label { HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, TextColor = Color.White, FontSize = App.DefaultFontSize13, Margin = new Thickness(5, 0, 0, 0) };
            gameStatus.SetBinding(Label.TextProperty, new Binding("GameStatus", converter: GetConverter("HHGameStatus")));
            grid.Children.Add(gameStatus, 1, 4, 0, 1);

            int[] cardColumns = { 2, 3, 4, 6, 8 };
            for (int card = 0; card < cardColumns.Length; card++)
            {
                var cardImage = new Image { HeightRequest = AnimationCLS.CardHeight, WidthRequest = AnimationCLS.CardWidth, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = card < 3 ? LayoutOptions.Center : LayoutOptions.Start };
                cardImage.SetBinding(Image.SourceProperty, new Binding("ActionValues", converter: GetConverter("HHFaceCards"), converterParameter: card.ToString()));
                grid.Children.Add(cardImage, cardColumns[card], 0);
            }

            var strength = new Label { HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, TextColor = Color.FromHex("#F0F01E"), FontSize = App.DefaultFontSize10, Margin = new Thickness(5, 0, 0, 0), LineBreakMode = LineBreakMode.CharacterWrap };
            strength.SetBinding(Label.TextProperty, "ActionValues");
            strength.SetBinding(IsVisibleProperty, new Binding("ActionValues", converter: GetConverter("HHHandStrength")));
            grid.Children.Add(strength, 3, 9, 0, 1);

            var amount = new Label { Margin = new Thickness(0, 0, 5, 0), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.EndAndExpand, TextColor = Color.White, FontSize = App.DefaultFontSize12 };
            amount.SetBinding(Label.TextProperty, new Binding("ActionAmount", stringFormat: "{0:0.##}"));
            amount.SetBinding(IsVisibleProperty, new Binding("GameStatus", converter: GetConverter("HHHidePreflop"), converterParameter: "0"));
            grid.Children.Add(amount, 9, 11, 0, 1);

            var players = new StackLayout { Spacing = 0 };
            BindableLayout.SetItemTemplate(players, GetLoadDataTemplate());
            players.SetBinding(BindableLayout.ItemsSourceProperty, "GHH");
            grid.Children.Add(players, 1, 12, 1, 2);

            return new NativeViewCell { View = grid };
        }

        /// <summary>A row of the hand list: the generated-style HandHistoryDataTemplate, finding its converters on this page.</summary>
        private object LoadHandHistoryItemTemplate()
        {
            return new HandHistoryDataTemplate { parentValues = new object[] { this } }.LoadDataTemplate();
        }

        private sealed partial class HandHistoryDataTemplate
        {
            /// <summary>The elements whose resources FindResource searches, nearest first.</summary>
            internal object[] parentValues;
        }
    }
}
