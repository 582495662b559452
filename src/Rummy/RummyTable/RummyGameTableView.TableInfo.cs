/*
 * Builds the table's header strip: a chip image and four labels, all placed in row 0, column 0 of
 * MainGridLayout and kept apart only by their TranslationX/TranslationY offsets. Three labels take
 * their text from bindings to HandNumber, HeaderEntryFee or Minlimit, and TableID. The game-type
 * text and the header fee come from objTable.GameID. Any exception is logged and swallowed, so
 * controls added before the failure stay on the page.
 */
using System;
using Xamarin.Forms;
using CallaLio.UtilityClasses;
using TouchEffect;
using CallaLio.ViewModels.RummyGameTable;
using Xamarin.Essentials;
using System.Timers;
using DLToolkit.Forms.Controls;
using RoundedBoxView.Forms.Plugin.Abstractions;
using CallaLio.Views.Rummy.RummyTable;

namespace CallaLio.Views.Rummy.RummyTable
{
    public partial class RummyGameTableView : ContentPage, IDisposable
    {
        public void TableInfo()
        {
            try
            {
                // The negative offset shifts the hand number 260 converted pixels left, while
                // lblTableId shifts 230 right, so the two bracket the header.
                lblHandnumber = new Label() { HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.StartAndExpand, TextColor = Color.FromHex("#ADFF2F"), FontSize = 12, Opacity = 1, TranslationX = App.ConvertHeightPixelsToDp(260) * (-1) };
                lblHandnumber.SetBinding(Label.TextProperty, new Binding("HandNumber", BindingMode.Default, null, null, "{0}"));

                // The text is set below according to game type, and LineHeight 0.6 keeps two-line
                // text such as "Points\nRummy" compact.
                lblGameType = new Label() { MaxLines = 2, VerticalTextAlignment = TextAlignment.Start, LineHeight=0.6, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.StartAndExpand, TextColor = Color.White, FontSize = 10, TranslationX = App.ConvertHeightPixelsToDp(110) * (-1), TranslationY = App.ConvertWidthPixelsToDp(0) * (1) };


                // DisplayScaleX * 0 rounds to 0, so the chip is only raised by 18 converted pixels
                // and is not moved sideways.
                ImgPointChip = new Image { Scale = 0.6, Source = "GDBlindsIcon.png", HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.StartAndExpand, TranslationX = Math.Round(App.DisplayScaleX * 0, 1), TranslationY = App.ConvertWidthPixelsToDp(18) * (-1) };
                Grid.SetRow(ImgPointChip, 0);
                Grid.SetColumn(ImgPointChip, 0);
                MainGridLayout.Children.Add(ImgPointChip);

                lblPointValue = new Label() { HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.StartAndExpand, TextColor = Color.FromHex("#99CCFF"), FontSize = 12, Opacity = 1, TranslationX = App.ConvertHeightPixelsToDp(90) };
                lblPointValue.SetBinding(Label.TextProperty, new Binding("HeaderEntryFee", BindingMode.Default, null, null, "{0}"));

                lblTableId = new Label() { HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.StartAndExpand, TextColor = Color.FromHex("#99CCFF"), FontSize = 12, Opacity = 1, TranslationX = App.ConvertHeightPixelsToDp(230) };
                lblTableId.SetBinding(Label.TextProperty, new Binding("TableID", BindingMode.Default, null, null, "{0}"));

                // The four checks are independent, and a GameID matching none leaves lblGameType
                // empty and the HeaderEntryFee binding unchanged. Non-numeric IDs throw and are
                // caught below.
                if (Convert.ToInt32(objTable.GameID) == (int)GameType.Points)
                {
                    lblGameType.Text = "Points" + "\nRummy";
                    ObjGameTablesViewModel.HeaderEntryFee = Convert.ToString(objTable.PointValue);
                }
                if (Convert.ToInt32(objTable.GameID) == (int)GameType.Deals)
                {
                    lblGameType.Text = "Deals" + "\nRummy";
                    // The binding is replaced with Minlimit, and "0,0" groups thousands and forces
                    // at least two digits, so 1500 shows "1,500" and 5 shows "05".
                    lblPointValue.SetBinding(Label.TextProperty, new Binding("Minlimit", BindingMode.Default, null, null, "{0:0,0}"));
                }
                if (Convert.ToInt32(objTable.GameID) == (int)GameType.Pools)
                {
                    lblGameType.Text = "Pools" + "\nRummy";
                    lblPointValue.SetBinding(Label.TextProperty, new Binding("Minlimit", BindingMode.Default, null, null, "{0:0,0}"));
                }
                if (Convert.ToInt32(objTable.GameID) == (int)GameType.Multideal)
                {
                    lblGameType.Text = "TID :" + objTable.TournamentId;
                    // When the tournament has no entry fee, the fee falls back to the main user
                    // view model's HeaderEntryFee.
                    ObjGameTablesViewModel.HeaderEntryFee = objTable.TournamentEntryFee == null ? App.objMainUserViewModel.HeaderEntryFee : objTable.TournamentEntryFee;
                }

                // All controls share one cell, so the order in which they are added decides which
                // ones draw on top.
                Grid.SetRow(lblHandnumber, 0);
                Grid.SetColumn(lblHandnumber, 0);
                MainGridLayout.Children.Add(lblHandnumber);

                Grid.SetRow(lblGameType, 0);
                Grid.SetColumn(lblGameType, 0);
                MainGridLayout.Children.Add(lblGameType);

                Grid.SetRow(lblPointValue, 0);
                Grid.SetColumn(lblPointValue, 0);
                MainGridLayout.Children.Add(lblPointValue);

                Grid.SetRow(lblTableId, 0);
                Grid.SetColumn(lblTableId, 0);
                MainGridLayout.Children.Add(lblTableId);
            }
            catch (Exception ex)
            {

                ModCommon.TraceLog("Tableinfo Init : " + ex.Message);
            }

        }
    }
}
