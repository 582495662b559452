/*
 * Builds the top layer of the rummy table page. TableBackground creates a new MainGridLayout with
 * a background image. RummyChatAndSettingIcon then adds info, chat, menu and discarded-card icons
 * to that grid and wires their taps. TableBackground has to run first: the icons go into whatever
 * grid MainGridLayout holds at that moment, and calling TableBackground again would replace the
 * grid without them. Tapping the info icon fills one reused popup instance from the view model and
 * table data before pushing it. Failures are written to ModCommon.TraceLog instead of being thrown
 * to the caller.
 */
using System;
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.RummyGameTable;
using CallaLio.Views.Rummy.SubView;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace CallaLio.Views.Rummy.RummyTable
{
    public partial class RummyGameTableView : ContentPage
    {
        #region RummyChat & Setting 
        /// <summary>
        /// Handlers are registered before the images are created. The info handler reads the
        /// InfoIcon field when it is tapped, so it animates the image assigned below. If an
        /// exception is thrown, for example because there is no grid yet, the icons added before it
        /// stay in place and the rest are skipped.
        /// </summary>
        public void RummyChatAndSettingIcon()
        {
            try
            {
                // The outer try covers only registration, so this async handler needs its own
                // catch. Errors after the first await would otherwise never reach the outer block.
                InfoIconRecognizer.Tapped += async delegate
                {
                    try
                    {
                        // Scales the icon down and back at 50 ms each. The popup opens only after
                        // this pulse of about 100 ms.
                        await InfoIcon.ScaleTo(0.55, 50);
                        await InfoIcon.ScaleTo(1.0, 50);

                        // GameID is compared as a string. The "17" branch fixes Deck at 2 and uses
                        // the tournament entry fee as the point value. It leaves GameType,
                        // Min_Limit and Max_Limit unset, so the reused popup keeps whatever values
                        // it held before.
                        if (ObjGameTablesViewModel.GameID == "17")
                        {
                            ObjgameTableInfoPopup.IsPageOpen = true;
                            // Convert.ToInt32 turns "17" into 17. A non-numeric GameID throws
                            // here, so the catch logs the error and the popup is not shown.
                            ObjgameTableInfoPopup.GameId = Convert.ToInt32(ObjGameTablesViewModel.GameID);
                            ObjgameTableInfoPopup.Deck = 2;
                            ObjgameTableInfoPopup.HandNumber = Convert.ToString(ObjGameTablesViewModel.HandNumber);
                            ObjgameTableInfoPopup.tableid = ObjGameTablesViewModel.TableID.ToString();
                            ObjgameTableInfoPopup.TableName = ObjGameTablesViewModel.TableName;
                            ObjgameTableInfoPopup.PointValue = Convert.ToString(objTable.TournamentEntryFee);
                            ObjgameTableInfoPopup.FaceJoker = "1 Per deck";
                            ObjgameTableInfoPopup.IsVisibleContentGrid = true;
                            await PopupNavigation.Instance.PushAsync(ObjgameTableInfoPopup, true);
                        }
                        else
                        {
                            ObjgameTableInfoPopup.IsPageOpen = true;
                            ObjgameTableInfoPopup.GameId = Convert.ToInt32(ObjGameTablesViewModel.GameID);
                            // In this branch Deck takes the NoOfDeals value.
                            ObjgameTableInfoPopup.Deck = ObjGameTablesViewModel.NoOfDeals;
                            ObjgameTableInfoPopup.tableid = ObjGameTablesViewModel.TableID.ToString();
                            ObjgameTableInfoPopup.HandNumber = Convert.ToString(ObjGameTablesViewModel.HandNumber);
                            ObjgameTableInfoPopup.TableName = ObjGameTablesViewModel.TableName;
                            // For example, a MaxPlayers of 6 gives "6 Players".
                            ObjgameTableInfoPopup.GameType = ObjGameTablesViewModel.MaxPlayers + " Players";
                            ObjgameTableInfoPopup.Min_Limit = Convert.ToString(ObjGameTablesViewModel.Minlimit);
                            ObjgameTableInfoPopup.Max_Limit = Convert.ToString(ObjGameTablesViewModel.Maxlimit);
                            ObjgameTableInfoPopup.PointValue = Convert.ToString(objTable.PointValue);
                            ObjgameTableInfoPopup.FaceJoker = "1 Per deck";
                            ObjgameTableInfoPopup.IsVisibleContentGrid = true;
                            await PopupNavigation.Instance.PushAsync(ObjgameTableInfoPopup, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error GameTable GameTableInfoPopuppage : " + ex.Message);
                    }
                };

                InfoIcon = new Image
                {
                    Source = "icon_info.png",
                    HeightRequest = App.ConvertWidthPixelsToDp(90),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    TranslationX = App.ConvertHeightPixelsToDp(-200),
                    TranslationY = App.ConvertWidthPixelsToDp(20)
                };
                InfoIcon.GestureRecognizers.Add(InfoIconRecognizer);
                Grid.SetRow(InfoIcon, 0);
                Grid.SetRowSpan(InfoIcon, 3);
                Grid.SetColumn(InfoIcon, 0);
                MainGridLayout.Children.Add(InfoIcon);
         
                ChatIconRecognizer.Tapped += (sender, e) =>
                {
                    OnChatPopupClick();
                };

                IconChat = new Image
                {
                    Source = "icon_chat.png",
                    WidthRequest = App.ConvertHeightPixelsToDp(90),
                    HeightRequest = App.ConvertWidthPixelsToDp(90),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    TranslationX = App.ConvertHeightPixelsToDp(-305),
                    TranslationY = App.ConvertWidthPixelsToDp(20)
                };
                IconChat.GestureRecognizers.Add(ChatIconRecognizer);
                Grid.SetRow(IconChat, 0);
                Grid.SetRowSpan(IconChat, 3);
                Grid.SetColumn(IconChat, 0);
                MainGridLayout.Children.Add(IconChat);

                IconMenu = new Image
                {
                    Source = "menuontable.png",
                    WidthRequest = App.ConvertHeightPixelsToDp(90),
                    HeightRequest = App.ConvertWidthPixelsToDp(90),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    TranslationX = App.ConvertHeightPixelsToDp(-405),
                    TranslationY = App.ConvertWidthPixelsToDp(20)
                };
                // Unlike the other icons, the menu uses a Command on a new recognizer and passes
                // true to OnMenuPopupClick.
                IconMenu.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => OnMenuPopupClick(true)) });
                Grid.SetRow(IconMenu, 0);
                Grid.SetRowSpan(IconMenu, 3);
                Grid.SetColumn(IconMenu, 0);
                MainGridLayout.Children.Add(IconMenu);

                DiscardedCards = new Image
                {
                    Source = "slider_btn_2.png",
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start,
                    TranslationX = Math.Round(App.DisplayScaleX * 0, 1),
                    TranslationY = Math.Round(App.DisplayScaleY * 0, 1),
                    RotationY = 180,
                    HeightRequest = 50,
                    WidthRequest = 40,
                };

                // Passes the players' discards as they stand when tapped, not when this method
                // runs.
                OpenDeckIconRecognizer.Tapped += async (s, e) =>
                {
                    await PopupNavigation.Instance.PushAsync(new RummyDiscardedCardsPopup(ObjAllPlayersDiscardedCard));
                };

                DiscardedCards.GestureRecognizers.Add(OpenDeckIconRecognizer);
                Grid.SetRow(DiscardedCards, 0);
                Grid.SetRowSpan(DiscardedCards, 3);
                Grid.SetColumn(DiscardedCards, 0);
                MainGridLayout.Children.Add(DiscardedCards);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable ChatAndMenuIcon : " + ex.Message);
            }
        }
        #endregion RummyChat & Setting

        public void TableBackground()
        {
            MainGridLayout = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
            // Star heights of 92 and 8 split the height into 92% and 8%. The single column gets
            // the full width whatever its star value is.
            MainGridLayout.RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(92, GridUnitType.Star) });
            MainGridLayout.RowDefinitions.Insert(1, new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });
            MainGridLayout.ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(140, GridUnitType.Star) });
            TableBackgroundImage = new Image
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.Fill
            };
            // The path "TableBackground" is resolved against the grid's inherited BindingContext,
            // so the image source follows that property.
            TableBackgroundImage.SetBinding(Image.SourceProperty, new Binding("TableBackground", BindingMode.Default, null, null, "{0}"));
            Grid.SetRow(TableBackgroundImage, 0);
            // Spanning both rows lets the image cover the full height. It is the first child
            // added, so icons added later are drawn on top of it.
            Grid.SetRowSpan(TableBackgroundImage, 2);
            Grid.SetColumn(TableBackgroundImage, 0);
            MainGridLayout.Children.Add(TableBackgroundImage);
        }

    }
}
