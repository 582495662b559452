/*
 * Builds the row template for a list of tournament players. Each row is a dark grid with an avatar
 * in its second column and labels for the player, payout, ranking, table, chips and bounty, all
 * bound to properties of the row's data item. The template's factory lambda runs for every cell
 * the list creates, so each row gets its own grid, controls and name scope. Two converters are
 * looked up by key in the application resources when a cell is built, so those keys must already
 * be registered by then.
 */
using CallaLio.NativeControls;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using System.Net.Http;
using CallaLio.Models;
using CallaLio.UtilityClasses;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.GlobalTournaments
{
    public partial class TournamentGameDetails : ContentPage
    {
        

        /// <summary>
        /// The DataTemplate only stores the lambda; nothing inside it runs until the list asks the
        /// template for a new cell.
        /// </summary>
        DataTemplate LoadDataTemplate()
        {


            DataTemplate dataTemplate = new DataTemplate(() =>
            {
                // The columns are star-sized 2:15:38:44:1 out of 100 units, so the avatar column
                // takes 15% of the width and the two label columns take 38% and 44%. The four row
                // heights come from AnimationCLS, and the avatar spans all four rows.
                Grid grid = new Grid()
                {
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    BackgroundColor = Color.FromRgba(33, 33, 33, 255),
                    Margin = new Thickness(0, 4, 0, 4),
                    Padding = new Thickness(0),
                    ColumnDefinitions =
                    {
                        new ColumnDefinition
                        {
                            Width = new GridLength(2, GridUnitType.Star)
                        },
                        new ColumnDefinition
                        {
                            Width = new GridLength(15, GridUnitType.Star)
                        },
                        new ColumnDefinition
                        {
                            Width = new GridLength(38, GridUnitType.Star)
                        },
                        new ColumnDefinition
                        {
                            Width = new GridLength(44, GridUnitType.Star)
                        },
                        new ColumnDefinition
                        {
                            Width = new GridLength(1, GridUnitType.Star)
                        },
                    },
                    RowDefinitions =
                    {
                        new RowDefinition
                        {
                            Height = AnimationCLS.RowHeight70PX
                        },
                        new RowDefinition
                        {
                            Height = AnimationCLS.RowHeight40PX
                        },
                        new RowDefinition
                        {
                            Height = AnimationCLS.RowHeight40PX
                        },
                        new RowDefinition
                        {
                            Height = AnimationCLS.RowHeight12PX
                        },

                    }
                };

                Image avatarBg = new Image
                {
                    Source = "AvatarBg",
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };

                // The arguments are left, right, top and bottom, with right and bottom exclusive,
                // so the background fills column 1 across rows 0 to 3.
                grid.Children.Add(avatarBg, 1, 2, 0, 4);
                // Each cell gets its own scope, so every row can register the same name without
                // clashing. The scope is attached to the finished cell near the end of the
                // factory.
                NameScope nameScope = new NameScope();
                ((INameScope)nameScope).RegisterName("BG_PlayerAvatar", avatarBg);
                // StyleId is set to the registered name only when it has no value yet, and any
                // existing id is kept.
                if (avatarBg.StyleId == null)
                {
                    avatarBg.StyleId = "BG_PlayerAvatar";
                }

                // The profile image takes the same cell span as the background. Because it is
                // added after the background, the grid draws it on top.
                NativeProfileImage img = new NativeProfileImage();
                Grid.SetRow(img, 0);
                Grid.SetRowSpan(img, 4);
                Grid.SetColumn(img, 1);
                // The image URL passes through the "SetProfileImage" resource converter. If that
                // key is absent from the resources, the lookup fails when the cell is built.
                img.SetBinding(Image.SourceProperty, "ProfileImageURL", converter: (IValueConverter)Application.Current.Resources["SetProfileImage"]);

                grid.Children.Add(img);

                Label labelPlayer = new Label();
                Grid.SetRow(labelPlayer, 0);
                Grid.SetColumn(labelPlayer, 2);
                // The name spans columns 2 and 3 of the top row, and the payout label added next
                // sits in column 3 of that same row. NoWrap keeps the name on a single line.
                Grid.SetColumnSpan(labelPlayer, 2);
                labelPlayer.SetBinding(Label.TextProperty, "Players");
                // The name's colour is derived from the row's Chips value through the
                // "WinnerTextColor" converter, so the colour follows the chip count rather than
                // the name.
                labelPlayer.SetBinding(Label.TextColorProperty, "Chips", converter: (IValueConverter)Application.Current.Resources["WinnerTextColor"]);
                labelPlayer.HorizontalTextAlignment = TextAlignment.Start;
                labelPlayer.VerticalTextAlignment = TextAlignment.End;
                labelPlayer.FontSize = App.DefaultFontSize15;
                labelPlayer.Margin = new Thickness(5, 0, 0, 0);
                labelPlayer.LineBreakMode = LineBreakMode.NoWrap;
                grid.Children.Add(labelPlayer);

                Label ticketPayout = new Label();
                Grid.SetRow(ticketPayout, 0);
                Grid.SetColumn(ticketPayout, 3);
                // The format wraps the bound value, so a TicketPayout of 250 shows as "Payout :
                // 250".
                ticketPayout.SetBinding(Label.TextProperty, new Binding("TicketPayout", stringFormat: "Payout : {0}"));
                ticketPayout.TextColor = Color.FromRgba(173, 175, 174, 255);
                ticketPayout.FontSize = App.DefaultFontSize11;
                ticketPayout.VerticalTextAlignment = TextAlignment.End;
                ticketPayout.Margin = new Thickness(5, 0, 0, 0);
                ticketPayout.HorizontalTextAlignment = TextAlignment.Start;
                grid.Children.Add(ticketPayout);

                Label rank = new Label();
                Grid.SetRow(rank, 1);
                Grid.SetColumn(rank, 2);
                // An Sr of 3 shows as "Ranking: 3".
                rank.SetBinding(Label.TextProperty, new Binding("Sr", stringFormat: "Ranking: {0}"));
                rank.TextColor = Color.FromRgba(173, 175, 174, 255);
                rank.FontSize = App.DefaultFontSize11;
                rank.HorizontalTextAlignment = TextAlignment.Start;
                rank.VerticalTextAlignment = TextAlignment.Center;
                rank.Margin = new Thickness(5, 0, 0, 0);
                grid.Children.Add(rank);

                Label roundId = new Label();
                Grid.SetRow(roundId, 1);
                Grid.SetColumn(roundId, 3);
                // The table id is shown in the second row, next to the ranking.
                roundId.SetBinding(Label.TextProperty, new Binding("ShowTableId", stringFormat: "Table ID : {0}"));
                roundId.TextColor = Color.FromRgba(173, 175, 174, 255);
                roundId.FontSize = App.DefaultFontSize11;
                roundId.HorizontalTextAlignment = TextAlignment.Start;
                roundId.VerticalTextAlignment = TextAlignment.Center;
                roundId.Margin = new Thickness(5, 0, 0, 0);
                grid.Children.Add(roundId);

                Label bootValue = new Label();
                Grid.SetRow(bootValue, 2);
                Grid.SetColumn(bootValue, 2);
                // Chips is bound twice: here as text, and above as the input for the name's
                // colour.
                bootValue.SetBinding(Label.TextProperty, new Binding("Chips", stringFormat: "Chips: {0}"));
                bootValue.TextColor = Color.FromRgba(173, 175, 174, 255);
                bootValue.FontSize = App.DefaultFontSize11;
                bootValue.VerticalTextAlignment = TextAlignment.Center;
                bootValue.Margin = new Thickness(5, 0, 0, 0);
                grid.Children.Add(bootValue);

                Label bounty = new Label();
                Grid.SetRow(bounty, 2);
                Grid.SetColumn(bounty, 3);
                bounty.SetBinding(Label.TextProperty, new Binding("Bounty", stringFormat: "Bounty: {0}"));
                bounty.TextColor = Color.FromRgba(173, 175, 174, 255);
                bounty.FontSize = App.DefaultFontSize11;
                bounty.HorizontalTextAlignment = TextAlignment.Start;
                bounty.VerticalTextAlignment = TextAlignment.Center;
                bounty.Margin = new Thickness(5, 0, 0, 0);
                // Visibility follows IsBounty, so when it is false, column 3 of the third row
                // stays empty.
                bounty.SetBinding(Label.IsVisibleProperty, "IsBounty");
                grid.Children.Add(bounty);

                NativeViewCell nativeViewCell = new NativeViewCell()
                {
                    View = grid
                };
                // Attaching the scope makes names registered during the build resolvable from this
                // cell.
                NameScope.SetNameScope(nativeViewCell, nameScope);
                return nativeViewCell;

            });

            return dataTemplate;
        }

    }
}
