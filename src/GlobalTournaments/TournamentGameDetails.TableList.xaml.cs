/*
 * Builds, in the page constructor, the item template for the tournament's table list. Each item
 * becomes a two-row grid showing a table image with its ID and a seated marker, a player icon with
 * a count, chips over level, and a trailing arrow. The grid is wrapped in a ripple cell. Labels
 * and the marker bind by property name to each item.
 */
using CallaLio.NativeControls;
using CallaLio.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CallaLio.Views.GlobalTournaments
{
	public partial class TournamentGameDetails : ContentPage
	{
		public TournamentGameDetails()
		{
			// Must run first, because TourneyDetailsListView is created by the XAML it loads.
			InitializeComponent();

			// The factory runs whenever the list needs a new cell, and bindings resolve against
			// that cell's item.
			TourneyDetailsListView.ItemTemplate = new DataTemplate(
				  () =>
				  {
					  // The star widths sum to 105, so column 1 gets 25/105 of the row width,
					  // about 24%.
					  var grid = new Grid
					  {
						  ColumnSpacing = 0,
						  RowSpacing = 0,
						  BackgroundColor = Color.FromRgba(33, 33, 33, 255),
						  Margin = new Thickness(0, 4, 0, 4),
						  Padding = new Thickness(0),
						  ColumnDefinitions ={
						new ColumnDefinition {Width = new GridLength(2, GridUnitType.Star)},
						new ColumnDefinition {Width = new GridLength(25, GridUnitType.Star)},
						new ColumnDefinition {Width = new GridLength(5, GridUnitType.Star)},
						new ColumnDefinition {Width = new GridLength(8, GridUnitType.Star)},
						new ColumnDefinition {Width = new GridLength(8, GridUnitType.Star)},
						new ColumnDefinition {Width = new GridLength(5, GridUnitType.Star)},
						new ColumnDefinition {Width = new GridLength(25, GridUnitType.Star)},
						new ColumnDefinition {Width = new GridLength(20, GridUnitType.Star)},
						new ColumnDefinition {Width = new GridLength(5, GridUnitType.Star)},
						new ColumnDefinition {Width = new GridLength(2, GridUnitType.Star)}
						},
						RowDefinitions ={
						new RowDefinition {Height= new GridLength(AnimationCLS.RowHeight70PX)},
						new RowDefinition {Height= new GridLength(AnimationCLS.RowHeight70PX)}
						}
					  };

					  // Children.Add takes left, right, top and bottom, with right and bottom
					  // exclusive, so (1, 2, 0, 2) puts this in column 1 across both rows.
					  grid.Children.Add(new Image { VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand, Source = ImageSource.FromFile("Tournamenttable") }, 1, 2, 0, 2);

					  // Sits in the top-right corner of the table image cell and is shown only
					  // while IsPlayerSeated is true.
					  var seatedImage = new Image { HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Start, Source = ImageSource.FromFile("RunningTurney"), WidthRequest = AnimationCLS.Radiobtn1Width, HeightRequest = AnimationCLS.Radiobtn1Height };
					  seatedImage.SetBinding(VisualElement.IsVisibleProperty, "IsPlayerSeated");
					  grid.Children.Add(seatedImage, 1, 2, 0, 2);

					  // Added after the table image so it draws on top of it, centered in the same
					  // cell.
					  var tableIdLabel = new Label { FontSize = App.DefaultFontSize10, TextColor = Color.White, VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center, Margin = new Thickness(3, 0, 0, 5) };
					  tableIdLabel.SetBinding(Label.TextProperty, "TableID");
					  grid.Children.Add(tableIdLabel, 1, 2, 0, 2);

					  grid.Children.Add(new Image { Source = ImageSource.FromFile("ProfileTourney"), HeightRequest = AnimationCLS.TUserIconHeight, WidthRequest = AnimationCLS.TUserIconWidth, HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand }, 2, 3, 0, 2);

					  var countLabel = new Label { FontSize = App.DefaultFontSize14, TextColor = Color.White, VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Start, Margin = new Thickness(4, 0, 0, 0) };
					  countLabel.SetBinding(Label.TextProperty, "Cnt");
					  // Spans columns 3 and 4 across both rows.
					  grid.Children.Add(countLabel, 3, 5, 0, 2);

					  // The two-argument overload is (left, top): column 5, row 0. The top +2 and
					  // bottom −2 margins shift it down toward the level row.
					  grid.Children.Add(new Image { Source = ImageSource.FromFile("chip"), HeightRequest = AnimationCLS.CommonIconHeight, WidthRequest = AnimationCLS.CommonIconWidth, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, Margin = new Thickness(0, 2, 0, -2) }, 5, 0);

					  var chipsLabel = new Label { FontSize = App.DefaultFontSize14, TextColor = Color.White, VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Start, Margin = new Thickness(4, 2, 0, -2), LineBreakMode = LineBreakMode.NoWrap };
					  chipsLabel.SetBinding(Label.TextProperty, "TTChips");
					  // Columns 6 and 7, top row only, with the same downward shift as the chip
					  // icon.
					  grid.Children.Add(chipsLabel, 6, 8, 0, 1);

					  var levelLabel = new Label { FontSize = App.DefaultFontSize14, TextColor = Color.White, VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Start, Margin = new Thickness(4, -2, 0, 2), LineBreakMode = LineBreakMode.NoWrap };
					  levelLabel.SetBinding(Label.TextProperty, "CurrentLevel");
					  // Starts at column 5, under the chip icon. Its margins shift it up by 2,
					  // toward the chips row.
					  grid.Children.Add(levelLabel, 5, 8, 1, 2);

					  grid.Children.Add(new Image { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center, Source = ImageSource.FromFile("IconrightArrow"), HeightRequest = AnimationCLS.RArrowHeight, WidthRequest = AnimationCLS.RArrowWidth }, 8, 9, 0, 2);

					  var row = new RippleViewCell();

					  // Gives each cell a fresh name scope of its own, separate from the page's.
					  NameScope.SetNameScope(row, new NameScope());

					  row.View = grid;

					  return row;
				  }
			  );

		}
    }
}
