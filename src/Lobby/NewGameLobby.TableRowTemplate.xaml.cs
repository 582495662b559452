/*
 * Builds, in code, the row template for the new-game lobby's table list. The constructor installs
 * it, and the list calls LoadTableRow for each cell it needs. LoadTableRow lays out a two-row,
 * five-column Grid and binds each child to a property of the row's item. CreateInfoIcon and
 * CreateAmountText build the repeated icon and amount pieces. LookupResource supplies the
 * converters, checking this page's resources before the application's.
 */
using System;
using CallaLio.Models;
using CallaLio.NativeControls;
using CallaLio.UtilityClasses;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Settings.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.Lobby
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NewGameLobby : ContentPage, IDisposable
	{
		public NewGameLobby()
		{
			InitializeComponent();
			// Bindings in each row's controls that give only a path resolve against that row's
			// item, not against this page-level context.
			BindingContext = vm;
			// The second list gets its column template from CreateGameTableTemplate, a separate
			// builder from the row template used here.
			GameTableList.ItemTemplate = CreateTableRowTemplate();
			GameTableList2.FlowColumnTemplate = new DataTemplate(CreateGameTableTemplate);
		}

		private DataTemplate CreateTableRowTemplate()
		{
			// The DataTemplate stores the method rather than one built cell, so each realised cell
			// gets its own controls and bindings.
			return new DataTemplate(LoadTableRow);
		}

		private object LoadTableRow()
		{
			// A missing key yields null, and a null converter leaves the binding unconverted. A
			// resource that is not an IValueConverter makes this cast throw instead.
			var sizeConverter = (IValueConverter)LookupResource("DSFValueConvert");
			var tableNameColorConverter = (IValueConverter)LookupResource("TableNameColor");
			var gameTypeIconConverter = (IValueConverter)LookupResource("GameIDToGameTypeIconConverter");

			var rowGrid = new Grid
			{
				RowSpacing = 1d,
				ColumnSpacing = 0d,
				BackgroundColor = Color.Transparent,
				Margin = new Thickness(2d, 4d, 2d, 4d)
			};
			// Star widths are shares of 116 (37+14+27+20+18), so column 0 gets 37/116, about 32%
			// of the row width, and column 1 about 12%.
			rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(37d, GridUnitType.Star) });
			rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(14d, GridUnitType.Star) });
			rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(27d, GridUnitType.Star) });
			rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20d, GridUnitType.Star) });
			rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(18d, GridUnitType.Star) });

			var firstRow = new RowDefinition();
			// Row heights come from the bound item's values passed through the shared converter
			// with parameter "H", so rows can differ in height.
			firstRow.SetBinding(RowDefinition.HeightProperty, new Binding("GLListR1Height", converter: sizeConverter, converterParameter: "H"));
			rowGrid.RowDefinitions.Add(firstRow);
			var secondRow = new RowDefinition();
			secondRow.SetBinding(RowDefinition.HeightProperty, new Binding("GLListR2Height", converter: sizeConverter, converterParameter: "H"));
			rowGrid.RowDefinitions.Add(secondRow);

			var background = new Image
			{
				Aspect = Aspect.Fill,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetColumn(background, 0);
			Grid.SetRow(background, 0);
			// Binding path "." with an explicit source binds to that source object itself, so the
			// background ignores the row's item.
			background.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.newrowbg));
			// Spanning both rows and all five columns, and being added first, puts the background
			// beneath every later child.
			Grid.SetRowSpan(background, 2);
			Grid.SetColumnSpan(background, 5);
			rowGrid.Children.Add(background);

			var tableNameLabel = new Label
			{
				LineBreakMode = LineBreakMode.TailTruncation,
				FontSize = App.DefaultFontSize14,
				VerticalOptions = LayoutOptions.Center,
				Margin = new Thickness(10d, 5d, 0d, 0d)
			};
			Grid.SetRow(tableNameLabel, 0);
			Grid.SetColumn(tableNameLabel, 0);
			tableNameLabel.SetBinding(Label.TextProperty, "TableName");
			tableNameLabel.SetBinding(Label.TextColorProperty, new Binding("ColorCode", converter: tableNameColorConverter));
			rowGrid.Children.Add(tableNameLabel);

			var gameTypeImage = new Image
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetRow(gameTypeImage, 0);
			// Spans both rows so the icon is centred vertically across the whole row rather than
			// in one half.
			Grid.SetRowSpan(gameTypeImage, 2);
			Grid.SetColumn(gameTypeImage, 1);
			gameTypeImage.SetBinding(Image.SourceProperty, new Binding("GameID", converter: gameTypeIconConverter));
			gameTypeImage.SetBinding(VisualElement.WidthRequestProperty, new Binding("GTypeImgWidth", converter: sizeConverter, converterParameter: "W"));
			gameTypeImage.SetBinding(VisualElement.HeightRequestProperty, new Binding("GTypeImgHeight", converter: sizeConverter, converterParameter: "H"));
			rowGrid.Children.Add(gameTypeImage);

			var infoStack = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Spacing = 5d,
				Margin = new Thickness(10d, -5d, 0d, 5d),
				FlowDirection = FlowDirection.MatchParent
			};
			Grid.SetRow(infoStack, 1);
			Grid.SetColumn(infoStack, 0);
			infoStack.Children.Add(CreateInfoIcon(AnimationCLS.Image_Badbeat, "IsBadBeatJackpot", sizeConverter));
			infoStack.Children.Add(CreateInfoIcon(AnimationCLS.Image_Private, "IsPassword", sizeConverter));
			infoStack.Children.Add(CreateInfoIcon(AnimationCLS.Image_Anonymous, "IsAnonymous", sizeConverter));
			infoStack.Children.Add(CreateInfoIcon(AnimationCLS.Image_Runittwice, "IsRITTable", sizeConverter));
			infoStack.Children.Add(CreateInfoIcon(AnimationCLS.Image_Fast, "IsFast", sizeConverter));
			infoStack.Children.Add(CreateInfoIcon(AnimationCLS.Image_Turbo, "IsTourbo", sizeConverter));
			// A null visibility path binds no IsVisible, so this icon keeps its default visibility
			// and shows on every row, next to the waiting count below.
			infoStack.Children.Add(CreateInfoIcon(AnimationCLS.Image_Waiting, null, sizeConverter));

			var waitingLabel = new Label
			{
				TextColor = new Color(0.615686297416687, 0.7176470756530762, 0.843137264251709, 1d),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				FontSize = App.DefaultFontSize13
			};
			waitingLabel.SetBinding(Label.TextProperty, "WaitingPlrs");
			infoStack.Children.Add(waitingLabel);

			infoStack.Children.Add(CreateInfoIcon(AnimationCLS.Image_BombPot, "IsBombPot", sizeConverter));
			rowGrid.Children.Add(infoStack);

			var blindsGrid = new Grid
			{
				ColumnSpacing = 5d,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			Grid.SetRow(blindsGrid, 0);
			Grid.SetRowSpan(blindsGrid, 2);
			Grid.SetColumn(blindsGrid, 2);
			blindsGrid.ColumnDefinitions = new ColumnDefinitionCollection
			{
				new ColumnDefinition { Width = GridLength.Auto },
				new ColumnDefinition { Width = GridLength.Star }
			};
			// The format string is applied to the converter's output, since the binding carries
			// both.
			var blindsLabel = new Label { FormattedText = CreateAmountText("Blinds", "{0:F2}") };
			blindsGrid.Children.Add(blindsLabel);
			rowGrid.Children.Add(blindsGrid);

			var minMaxGrid = new Grid
			{
				ColumnSpacing = 5d,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			Grid.SetRow(minMaxGrid, 0);
			Grid.SetRowSpan(minMaxGrid, 2);
			Grid.SetColumn(minMaxGrid, 3);
			// A null format leaves the converted MinMax value unformatted.
			var minMaxLabel = new Label { FormattedText = CreateAmountText("MinMax", null) };
			minMaxGrid.Children.Add(minMaxLabel);
			rowGrid.Children.Add(minMaxGrid);

			// The progress bar and the players label both sit in column 4. The label is added
			// later, so it is drawn over the bar.
			var seatProgress = new NativeProgressbar();
			Grid.SetRow(seatProgress, 0);
			Grid.SetRowSpan(seatProgress, 2);
			Grid.SetColumn(seatProgress, 4);
			seatProgress.SetBinding(NativeProgressbar.MaxValueProperty, "Maxplayers");
			seatProgress.SetBinding(NativeProgressbar.ProgressValueProperty, "AvlPlayers");
			rowGrid.Children.Add(seatProgress);

			var playersLabel = new Label();
			Grid.SetRow(playersLabel, 0);
			Grid.SetRowSpan(playersLabel, 2);
			Grid.SetColumn(playersLabel, 4);
			// A dynamic resource reference re-applies the style if the keyed resource is replaced
			// at run time.
			playersLabel.SetDynamicResource(VisualElement.StyleProperty, "LobbyTableStatuslabelStyle");
			var playersSpan = new Span
			{
				FontFamily = "RobotoRegular",
				FontSize = App.DefaultFontSize12,
				FontAttributes = FontAttributes.Bold
			};
			playersSpan.SetBinding(Span.TextProperty, "TotalPlayers");
			var playersText = new FormattedString();
			playersText.Spans.Add(playersSpan);
			playersLabel.FormattedText = playersText;
			rowGrid.Children.Add(playersLabel);

			// The grid is wrapped in a cell because a list item template must produce a cell.
			var cell = new RippleViewCell();
			cell.View = rowGrid;
			return cell;
		}

		private Image CreateInfoIcon(ImageSource source, string visibilityPath, IValueConverter sizeConverter)
		{
			var icon = new Image
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			icon.SetBinding(Image.SourceProperty, new Binding(".", source: source));
			icon.SetBinding(VisualElement.WidthRequestProperty, new Binding("GTInfoImgWidth", converter: sizeConverter, converterParameter: "W"));
			icon.SetBinding(VisualElement.HeightRequestProperty, new Binding("GTInfoImgHeight", converter: sizeConverter, converterParameter: "H"));
			// Icons without a path stay visible on every row. The others show or hide with a flag
			// on the row's item.
			if (visibilityPath != null)
			{
				icon.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
			}
			return icon;
		}

		private FormattedString CreateAmountText(string path, string stringFormat)
		{
			// Looked up again on every call, so one row performs two extra resource lookups here.
			var amountConverter = (IValueConverter)LookupResource("BigNumberToKMBConverter");
			var span = new Span
			{
				FontFamily = "RobotoRegular",
				FontSize = App.DefaultFontSize13,
				TextColor = Color.White,
				FontAttributes = FontAttributes.None
			};
			span.SetBinding(Span.TextProperty, new Binding(path, converter: amountConverter, stringFormat: stringFormat));
			var text = new FormattedString();
			text.Spans.Add(span);
			return text;
		}

		private object LookupResource(string key)
		{
			object value;
			// Page resources are checked first, so a key defined both here and on the application
			// resolves to this page's value.
			if (Resources != null && Resources.TryGetValue(key, out value))
			{
				return value;
			}
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
			{
				return value;
			}
			// Returning null rather than throwing lets callers build bindings with no converter
			// when a key is absent.
			return null;
		}
	}
}
