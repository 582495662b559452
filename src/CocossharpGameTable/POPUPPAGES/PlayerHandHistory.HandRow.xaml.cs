/*
 * Builds, in code, the view for one row of a hand history list: a NativeViewCell whose Grid holds
 * a background image, seven hand card images, five open card images and four labels in its first
 * row. Every card and filled label gets its value through bindings on the row's binding context,
 * so the same method serves every row. LoadDataTemplate calls FindResource for two value
 * converters, which are looked up first in parentValues and then in the application resources. A
 * missing key stops the row from being built.
 */
using System.Collections.Generic;
using CallaLio.NativeControls;
using CallaLio.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CallaLio.Views.CocossharpGameTable.POPUPPAGES
{
	public partial class PlayerHandHistory : global::Rg.Plugins.Popup.Pages.PopupPage, global::System.IDisposable
	{
		private sealed partial class HandHistoryDataTemplate
		{
			internal object LoadDataTemplate()
			{
				var clubGrid = new Grid
				{
					StyleId = "ClubGrid",
					ColumnSpacing = 0d,
					RowSpacing = 0d,
					Padding = new Thickness(0d),
				};

				// The ten star widths add up to 100 (2 + 18.2 + 18.2 + 4 + 5 × 11.12 + 2), so each
				// is a percentage of the row width. Columns 1 and 2 together take 36.4 percent for
				// the hand cards.
				clubGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
				clubGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(18.2, GridUnitType.Star) });
				clubGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(18.2, GridUnitType.Star) });
				clubGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
				clubGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(11.12, GridUnitType.Star) });
				clubGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(11.12, GridUnitType.Star) });
				clubGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(11.12, GridUnitType.Star) });
				clubGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(11.12, GridUnitType.Star) });
				clubGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(11.12, GridUnitType.Star) });
				clubGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

				// Nothing is placed in the second row, so it only adds empty height below each
				// row's content.
				clubGrid.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.RowHeight300PX });
				clubGrid.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.RowHeight12PX });

				var background = new Image
				{
					Aspect = Aspect.Fill,
					Source = "HandCardsBG",
					VerticalOptions = LayoutOptions.StartAndExpand,
					HorizontalOptions = LayoutOptions.StartAndExpand,
				};
				Grid.SetRow(background, 0);
				Grid.SetColumn(background, 0);
				Grid.SetColumnSpan(background, 10);
				clubGrid.Children.Add(background);

				var cardPositionConverter = (IValueConverter)FindResource("HHCardPOSX");
				// Children added later are drawn over earlier ones, so this list sets which hand
				// card overlaps which. The position itself comes from the card number passed to
				// the converter, not from the loop order.
				foreach (var cardNumber in new[] { 1, 4, 2, 3, 5, 6, 7 })
				{
					var handCard = new Image
					{
						VerticalOptions = LayoutOptions.Center,
						HorizontalOptions = LayoutOptions.Start,
						HeightRequest = AnimationCLS.CardHeight,
						WidthRequest = AnimationCLS.CardWidth,
					};
					Grid.SetRow(handCard, 0);
					Grid.SetColumn(handCard, 1);
					Grid.SetColumnSpan(handCard, 2);
					// Appending the number binds to MyCard1 through MyCard7. The horizontal offset
					// is recomputed whenever HHCurentHandGameID changes, with the card number as a
					// string converter parameter.
					handCard.SetBinding(Image.SourceProperty, "MyCard" + cardNumber);
					handCard.SetBinding(VisualElement.TranslationXProperty,
						new Binding("HHCurentHandGameID", converter: cardPositionConverter, converterParameter: cardNumber.ToString()));
					clubGrid.Children.Add(handCard);
				}

				var cardConverter = (IValueConverter)FindResource("cardConverter");
				for (var openCard = 1; openCard <= 5; openCard++)
				{
					var openCardImage = new Image
					{
						VerticalOptions = LayoutOptions.Center,
						HorizontalOptions = LayoutOptions.Center,
						HeightRequest = AnimationCLS.CardHeight,
						WidthRequest = AnimationCLS.CardWidth,
					};
					Grid.SetRow(openCardImage, 0);
					// openCard runs from 1 to 5, so the open cards land in columns 4 through 8,
					// the five equal 11.12 columns, one card per column.
					Grid.SetColumn(openCardImage, openCard + 3);
					openCardImage.SetBinding(Image.SourceProperty, new Binding("OpenCard" + openCard, converter: cardConverter));
					clubGrid.Children.Add(openCardImage);
				}

				var handNumberLabel = new Label
				{
					TextColor = Color.White,
					FontSize = App.DefaultFontSize8,
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.Start,
					Margin = new Thickness(10d, 5d, 0d, 0d),
				};
				Grid.SetRow(handNumberLabel, 0);
				Grid.SetColumn(handNumberLabel, 0);
				Grid.SetColumnSpan(handNumberLabel, 10);
				// With a HandNumber of 42, the label shows "Hands ID: 42".
				handNumberLabel.SetBinding(Label.TextProperty, new Binding("HandNumber", stringFormat: "Hands ID: {0}"));
				clubGrid.Children.Add(handNumberLabel);

				var playerNameLabel = new Label
				{
					TextColor = Color.White,
					FontSize = App.DefaultFontSize8,
					VerticalOptions = LayoutOptions.End,
					HorizontalOptions = LayoutOptions.Start,
					Margin = new Thickness(10d, 0d, 0d, 6d),
				};
				Grid.SetRow(playerNameLabel, 0);
				Grid.SetColumn(playerNameLabel, 0);
				Grid.SetColumnSpan(playerNameLabel, 6);
				playerNameLabel.SetBinding(Label.TextProperty, "PlayerName");
				clubGrid.Children.Add(playerNameLabel);

				// The center and right captions start empty and get no binding here, so as built
				// they show no text.
				var centerCaption = new Label
				{
					Text = "",
					TextColor = Color.White,
					FontSize = App.DefaultFontSize8,
					VerticalOptions = LayoutOptions.End,
					HorizontalOptions = LayoutOptions.Center,
					Margin = new Thickness(0d, 0d, 0d, 5d),
				};
				Grid.SetRow(centerCaption, 0);
				Grid.SetColumn(centerCaption, 0);
				Grid.SetColumnSpan(centerCaption, 10);
				clubGrid.Children.Add(centerCaption);

				var rightCaption = new Label
				{
					Text = "",
					TextColor = Color.FromRgb(245, 99, 96),
					FontSize = App.DefaultFontSize8,
					VerticalOptions = LayoutOptions.End,
					HorizontalOptions = LayoutOptions.End,
					Margin = new Thickness(0d, 0d, 10d, 5d),
				};
				Grid.SetRow(rightCaption, 0);
				Grid.SetColumn(rightCaption, 0);
				Grid.SetColumnSpan(rightCaption, 10);
				clubGrid.Children.Add(rightCaption);

				// The name scope is set on the cell, so the name ClubGrid resolves to this row's
				// own grid. Each row built from the template gets its own lookup instead of
				// clashing with other rows.
				var cell = new NativeViewCell();
				var nameScope = new NameScope();
				NameScope.SetNameScope(cell, nameScope);
				((INameScope)nameScope).RegisterName("ClubGrid", clubGrid);
				cell.View = clubGrid;
				return cell;
			}

			/// <summary>
			/// Returns the first match for key. Entries of parentValues are checked in order,
			/// skipping any that are not VisualElements or have no resources, and then the
			/// application's resources are checked. A null parentValues goes straight to the
			/// application.
			/// </summary>
			private object FindResource(string key)
			{
				if (parentValues != null)
				{
					foreach (var parent in parentValues)
					{
						if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
							return value;
					}
				}
				if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
					return appValue;
				// Throwing here makes a missing key fail at template creation, rather than leaving
				// bindings with no converter.
				throw new KeyNotFoundException($"StaticResource not found for key {key}");
			}
		}
	}
}
