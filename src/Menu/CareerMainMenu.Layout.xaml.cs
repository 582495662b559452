/*
 * Builds a collapsible menu in code, with a "Ring Game" header over ten cash-game variant rows and
 * a "Tournament" header over SNG and MTT rows. InitializeComponent puts nested Grids together
 * through small factory helpers, and each helper fixes its view's grid cell through Place. Each
 * row gets a transparent tap overlay wired to one of the class's click handlers. Every named
 * element is then registered in the view's NameScope before Content is set.
 */
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using System.Security.Cryptography.X509Certificates;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using RoundedBox = RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView;

namespace CallaLio.Views.Menu
{
    public partial class CareerMainMenu : ContentView
    {
        private static readonly Color PanelColor = Color.FromRgb(49, 49, 49);
        private static readonly Color DividerColor = Color.FromRgb(39, 39, 39);

        /// <summary>
        /// These fields are assigned only in InitializeComponent, and each one is registered in the
        /// NameScope under its own name.
        /// </summary>
        private Grid CareerAllMainMenu;
        private Image DownLG;
        private Image UpLG;
        private Grid LobbyMenu;
        private Image RB_TexasImageLB;
        private Image RB_TexasImageLB1;
        private Image RB_OmahaImageLB;
        private Image RB_OmahaImageLB1;
        private Image RB_TRIT;
        private Image RB_TRIT1;
        private Image RB_ORIT;
        private Image RB_ORIT1;
        private Image RB_O5Card;
        private Image RB_O5Card1;
        private Image RB_ORIT5Card;
        private Image RB_ORIT5Card1;
        private Image RB_O6Card;
        private Image RB_O6Card1;
        private Image RB_ORIT6Card;
        private Image RB_ORIT6Card1;
        private Image RB_O7Card;
        private Image RB_O7Card1;
        private Image RB_ORIT7Card;
        private Image RB_ORIT7Card1;
        private Image DownGT;
        private Image UpGT;
        private RoundedBox tornament;
        private Grid GlobalMenu;
        private Image RB_SNGGTImage;
        private Image RB_SNGGTImage1;
        private Image RB_MTTGTImage;
        private Image RB_MTTGTImage1;


        /// <summary>
        /// Outer columns use star weights 0.5, 15, 84 and 0.5, which sum to 100, so the arrow
        /// column gets 15% of the width and the label column gets 84%. Each arrow and radio comes
        /// as a pair of images stacked in one cell with opacities 1 and 0, so only one of them
        /// shows. The cash header starts with its down arrow shown, while the tournament header
        /// starts with its right arrow shown and its divider hidden. Texas Holdem is the only row
        /// that starts with its second radio image shown.
        /// </summary>
        private void InitializeComponent()
        {
            var root = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End,
                Spacing = 0
            };

            CareerAllMainMenu = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            for (int row = 0; row < 5; row++)
                CareerAllMainMenu.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            CareerAllMainMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            CareerAllMainMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
            CareerAllMainMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(84, GridUnitType.Star) });
            CareerAllMainMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

            var background = new RoundedBox
            {
                BackgroundColor = PanelColor,
                CornerRadius = 1,
                Margin = new Thickness(0, -5, 0, 13)
            };
            Place(background, 0, 0, 4);
            Grid.SetRowSpan(background, 5);
            CareerAllMainMenu.Children.Add(background);

            // Cash game header
            DownLG = CreateArrow(1, "IconDownArrow", 1, 30, new Thickness(5, 2, 0, -2));
            CareerAllMainMenu.Children.Add(DownLG);
            UpLG = CreateArrow(1, "IconrightArrow", 0, 20, new Thickness(5, 0, 0, 0));
            CareerAllMainMenu.Children.Add(UpLG);
            CareerAllMainMenu.Children.Add(CreateLabel(1, 2, "Ring Game", 15, LayoutOptions.Start, new Thickness(5, 2, 0, -2)));
            var lobbyDivider = CreateDivider(1, LayoutOptions.End);
            lobbyDivider.Margin = new Thickness(1, 0, 1, 10);
            CareerAllMainMenu.Children.Add(lobbyDivider);
            CareerAllMainMenu.Children.Add(CreateTapArea(1, 1, OnLobbyClick));

            // Cash game variants
            LobbyMenu = CreateSubMenu(2, 6);

            RB_TexasImageLB = CreateRadio(0, "RadioBtn1", 0, LayoutOptions.Center);
            RB_TexasImageLB1 = CreateRadio(0, "RadioBtn2", 1, LayoutOptions.Center);
            LobbyMenu.Children.Add(RB_TexasImageLB);
            LobbyMenu.Children.Add(RB_TexasImageLB1);
            LobbyMenu.Children.Add(CreateLabel(0, 1, "Texas Holdem", 14, LayoutOptions.Center, new Thickness(10, 0, -10, 0)));
            var texasDivider = CreateDivider(0, LayoutOptions.Center);
            Grid.SetRowSpan(texasDivider, 2);
            LobbyMenu.Children.Add(texasDivider);
            LobbyMenu.Children.Add(CreateTapArea(0, 0, OnCashGameTexasClick));

            RB_OmahaImageLB = CreateRadio(1, "RadioBtn1", 1, LayoutOptions.Center);
            RB_OmahaImageLB1 = CreateRadio(1, "RadioBtn2", 0, LayoutOptions.Center);
            AddVariantRow(LobbyMenu, 1, RB_OmahaImageLB, RB_OmahaImageLB1, "Omaha", OnCashGameOmahaClick);

            RB_TRIT = CreateRadio(2, "RadioBtn1", 1, LayoutOptions.Center);
            RB_TRIT1 = CreateRadio(2, "RadioBtn2", 0, LayoutOptions.Center);
            AddVariantRow(LobbyMenu, 2, RB_TRIT, RB_TRIT1, "Texas RIT", OnCashGameTexasRITClick);

            RB_ORIT = CreateRadio(3, "RadioBtn1", 1, LayoutOptions.Center);
            RB_ORIT1 = CreateRadio(3, "RadioBtn2", 0, LayoutOptions.Center);
            AddVariantRow(LobbyMenu, 3, RB_ORIT, RB_ORIT1, "Omaha RIT", OnCashGameOmahaRITClick);

            RB_O5Card = CreateRadio(4, "RadioBtn1", 1, LayoutOptions.Center);
            RB_O5Card1 = CreateRadio(4, "RadioBtn2", 0, LayoutOptions.Center);
            AddVariantRow(LobbyMenu, 4, RB_O5Card, RB_O5Card1, "PLO5", OnCashGameOmaha5CardClick);

            RB_ORIT5Card = CreateRadio(5, "RadioBtn1", 1, LayoutOptions.Center);
            RB_ORIT5Card1 = CreateRadio(5, "RadioBtn2", 0, LayoutOptions.Center);
            AddVariantRow(LobbyMenu, 5, RB_ORIT5Card, RB_ORIT5Card1, "PLO5 RIT", OnCashGameOmahaRIT5CardClick);

            RB_O6Card = CreateRadio(6, "RadioBtn1", 1, LayoutOptions.Center);
            RB_O6Card1 = CreateRadio(6, "RadioBtn2", 0, LayoutOptions.Center);
            AddVariantRow(LobbyMenu, 6, RB_O6Card, RB_O6Card1, "PLO6", OnCashGameOmaha6CardClick);

            RB_ORIT6Card = CreateRadio(7, "RadioBtn1", 1, LayoutOptions.Center);
            RB_ORIT6Card1 = CreateRadio(7, "RadioBtn2", 0, LayoutOptions.Center);
            AddVariantRow(LobbyMenu, 7, RB_ORIT6Card, RB_ORIT6Card1, "PLO6 RIT", OnCashGameOmahaRIT6CardClick);

            RB_O7Card = CreateRadio(8, "RadioBtn1", 1, LayoutOptions.Center);
            RB_O7Card1 = CreateRadio(8, "RadioBtn2", 0, LayoutOptions.Center);
            AddVariantRow(LobbyMenu, 8, RB_O7Card, RB_O7Card1, "PLO7", OnCashGameOmaha7CardClick);

            RB_ORIT7Card = CreateRadio(9, "RadioBtn1", 1, LayoutOptions.Center);
            RB_ORIT7Card1 = CreateRadio(9, "RadioBtn2", 0, LayoutOptions.Center);
            AddVariantRow(LobbyMenu, 9, RB_ORIT7Card, RB_ORIT7Card1, "PLO7 RIT", OnCashGameOmahaRIT7CardClick);

            CareerAllMainMenu.Children.Add(LobbyMenu);

            // Tournament header
            DownGT = CreateArrow(3, "IconDownArrow", 0, 30, new Thickness(5, -7, 0, -5));
            CareerAllMainMenu.Children.Add(DownGT);
            UpGT = CreateArrow(3, "IconrightArrow", 1, 20, new Thickness(5, -7, 0, -5));
            CareerAllMainMenu.Children.Add(UpGT);
            CareerAllMainMenu.Children.Add(CreateLabel(3, 2, "Tournament", 15, LayoutOptions.Start, new Thickness(5, 0, 0, 0)));
            tornament = CreateDivider(3, LayoutOptions.End);
            tornament.Margin = new Thickness(1, 0, 1, 10);
            tornament.IsVisible = false;
            CareerAllMainMenu.Children.Add(tornament);
            CareerAllMainMenu.Children.Add(CreateTapArea(3, 1, OnGlobalClick));

            // Tournament types
            GlobalMenu = CreateSubMenu(4, 2);

            RB_SNGGTImage = CreateRadio(0, "RadioBtn1", 1, LayoutOptions.CenterAndExpand);
            RB_SNGGTImage1 = CreateRadio(0, "RadioBtn2", 0, LayoutOptions.CenterAndExpand);
            GlobalMenu.Children.Add(RB_SNGGTImage);
            GlobalMenu.Children.Add(RB_SNGGTImage1);
            GlobalMenu.Children.Add(CreateLabel(0, 1, "SNG", 14, LayoutOptions.CenterAndExpand, new Thickness(10, 0, -10, 0)));
            var sngDivider = CreateDivider(0, LayoutOptions.Center);
            Grid.SetRowSpan(sngDivider, 2);
            GlobalMenu.Children.Add(sngDivider);
            GlobalMenu.Children.Add(CreateTapArea(0, 0, OnGlobalSNGClick));

            RB_MTTGTImage = CreateRadio(1, "RadioBtn1", 1, LayoutOptions.CenterAndExpand);
            RB_MTTGTImage1 = CreateRadio(1, "RadioBtn2", 0, LayoutOptions.CenterAndExpand);
            GlobalMenu.Children.Add(RB_MTTGTImage);
            GlobalMenu.Children.Add(RB_MTTGTImage1);
            GlobalMenu.Children.Add(CreateLabel(1, 1, "MTT", 14, LayoutOptions.CenterAndExpand, new Thickness(10, 0, -10, 0)));
            GlobalMenu.Children.Add(CreateTapArea(1, 0, OnGlobalMTTClick));

            CareerAllMainMenu.Children.Add(GlobalMenu);

            root.Children.Add(CareerAllMainMenu);

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            Register(nameScope, "CareerAllMainMenu", CareerAllMainMenu);
            Register(nameScope, "DownLG", DownLG);
            Register(nameScope, "UpLG", UpLG);
            Register(nameScope, "LobbyMenu", LobbyMenu);
            Register(nameScope, "RB_TexasImageLB", RB_TexasImageLB);
            Register(nameScope, "RB_TexasImageLB1", RB_TexasImageLB1);
            Register(nameScope, "RB_OmahaImageLB", RB_OmahaImageLB);
            Register(nameScope, "RB_OmahaImageLB1", RB_OmahaImageLB1);
            Register(nameScope, "RB_TRIT", RB_TRIT);
            Register(nameScope, "RB_TRIT1", RB_TRIT1);
            Register(nameScope, "RB_ORIT", RB_ORIT);
            Register(nameScope, "RB_ORIT1", RB_ORIT1);
            Register(nameScope, "RB_O5Card", RB_O5Card);
            Register(nameScope, "RB_O5Card1", RB_O5Card1);
            Register(nameScope, "RB_ORIT5Card", RB_ORIT5Card);
            Register(nameScope, "RB_ORIT5Card1", RB_ORIT5Card1);
            Register(nameScope, "RB_O6Card", RB_O6Card);
            Register(nameScope, "RB_O6Card1", RB_O6Card1);
            Register(nameScope, "RB_ORIT6Card", RB_ORIT6Card);
            Register(nameScope, "RB_ORIT6Card1", RB_ORIT6Card1);
            Register(nameScope, "RB_O7Card", RB_O7Card);
            Register(nameScope, "RB_O7Card1", RB_O7Card1);
            Register(nameScope, "RB_ORIT7Card", RB_ORIT7Card);
            Register(nameScope, "RB_ORIT7Card1", RB_ORIT7Card1);
            Register(nameScope, "DownGT", DownGT);
            Register(nameScope, "UpGT", UpGT);
            Register(nameScope, "tornament", tornament);
            Register(nameScope, "GlobalMenu", GlobalMenu);
            Register(nameScope, "RB_SNGGTImage", RB_SNGGTImage);
            Register(nameScope, "RB_SNGGTImage1", RB_SNGGTImage1);
            Register(nameScope, "RB_MTTGTImage", RB_MTTGTImage);
            Register(nameScope, "RB_MTTGTImage1", RB_MTTGTImage1);

            Content = root;
        }

        /// <summary>
        /// StyleId is filled in only when it is still null, so a StyleId set earlier is kept.
        /// </summary>
        private static void Register(INameScope nameScope, string name, Element element)
        {
            nameScope.RegisterName(name, element);
            if (element.StyleId == null)
                element.StyleId = name;
        }

        /// <summary>
        /// Sets only Grid attached properties, so it works before or after the view joins a grid. A
        /// columnSpan of 4 covers every column of the outer grid.
        /// </summary>
        private static void Place(View view, int row, int column, int columnSpan)
        {
            Grid.SetRow(view, row);
            Grid.SetColumn(view, column);
            Grid.SetColumnSpan(view, columnSpan);
        }

        /// <summary>
        /// Sits in outer column 1 and spans two columns, keeping the 0.5-star gutters free. The top
        /// margin of -10 pulls it up toward its header. Column 0 holds the radios and column 1
        /// holds the labels.
        /// </summary>
        private static Grid CreateSubMenu(int row, int rowCount)
        {
            var grid = new Grid
            {
                Padding = new Thickness(0),
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(0, -10, 0, 10)
            };
            Place(grid, row, 1, 2);
            for (int i = 0; i < rowCount; i++)
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            return grid;
        }

        /// <summary>
        /// The tap area is added last so it lies above the radio, label and divider in the same row
        /// and receives the taps.
        /// </summary>
        private void AddVariantRow(Grid grid, int row, Image radio, Image selectedRadio, string text, EventHandler onTapped)
        {
            grid.Children.Add(radio);
            grid.Children.Add(selectedRadio);
            grid.Children.Add(CreateLabel(row, 1, text, 14, LayoutOptions.CenterAndExpand, new Thickness(10, 0, -10, 0)));
            grid.Children.Add(CreateDivider(row, LayoutOptions.End));
            grid.Children.Add(CreateTapArea(row, 0, onTapped));
        }

        /// <summary>
        /// Always goes in column 1 with a height of 30. An opacity of 0 or 1 decides which arrow of
        /// a pair is visible.
        /// </summary>
        private static Image CreateArrow(int row, string source, double opacity, double width, Thickness margin)
        {
            var image = new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Source = source,
                Opacity = opacity,
                WidthRequest = width,
                HeightRequest = 30,
                Margin = margin
            };
            Place(image, row, 1, 1);
            return image;
        }

        /// <summary>
        /// Creates a 20x20 image in column 0. The pair of radios in a row shares this cell.
        /// </summary>
        private static Image CreateRadio(int row, string source, double opacity, LayoutOptions verticalOptions)
        {
            var image = new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = verticalOptions,
                Source = source,
                Opacity = opacity,
                WidthRequest = 20,
                HeightRequest = 20,
                Margin = new Thickness(5, 0, -5, 0)
            };
            Place(image, row, 0, 1);
            return image;
        }

        /// <summary>
        /// Text is always white, and the label is always left-aligned in its cell.
        /// </summary>
        private static Label CreateLabel(int row, int column, string text, double fontSize, LayoutOptions verticalOptions, Thickness margin)
        {
            var label = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = verticalOptions,
                TextColor = Color.White,
                Text = text,
                FontSize = fontSize,
                Margin = margin
            };
            Place(label, row, column, 1);
            return label;
        }

        /// <summary>
        /// Creates a line one unit high that spans four columns from column 0, so it crosses the
        /// full width of the outer grid.
        /// </summary>
        private static RoundedBox CreateDivider(int row, LayoutOptions verticalOptions)
        {
            var divider = new RoundedBox
            {
                HeightRequest = 1,
                VerticalOptions = verticalOptions,
                BackgroundColor = DividerColor,
                CornerRadius = 0
            };
            Place(divider, row, 0, 4);
            return divider;
        }

        /// <summary>
        /// The transparent BoxView catches taps across four columns from the given column. For the
        /// headers this starts at column 1, which leaves the left gutter out.
        /// </summary>
        private static BoxView CreateTapArea(int row, int column, EventHandler onTapped)
        {
            var area = new BoxView { BackgroundColor = Color.Transparent };
            Place(area, row, column, 4);
            var tap = new TapGestureRecognizer();
            tap.Tapped += onTapped;
            area.GestureRecognizers.Add(tap);
            return area;
        }
    }
}
