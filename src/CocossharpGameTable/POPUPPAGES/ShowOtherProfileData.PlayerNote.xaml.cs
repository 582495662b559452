/*
 * Loads a saved note about the shown user into the popup's view model and builds the item template
 * for an emoji grid. GetPlayerCodeData looks up vm.lblUserId in the shared ObjPlayerNote
 * dictionary. When a note is found, it copies the note's colour, mute flag and tag into vm. When
 * none is found, it resets those fields to empty defaults. IsExists records which case happened.
 */
using CallaLio.Models;
using CallaLio.NativeControls;
using CallaLio.UtilityClasses;
using CallaLio.ViewModels;
using CallaLio.Views.GameTables.SubViews;
using DLToolkit.Forms.Controls;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Drawing;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Color = Xamarin.Forms.Color;

namespace CallaLio.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class ShowOtherProfileData: Rg.Plugins.Popup.Pages.PopupPage
    {
        bool IsExists = false;

        async Task GetPlayerCodeData()
        {
            try
            {
                if (SettingsImplementationChanges.ObjPlayerNote.ContainsKey(vm.lblUserId))
                {
                    IsExists = true;
                    var val = SettingsImplementationChanges.ObjPlayerNote[vm.lblUserId];
                    vm.NoteColorCode = val.PlayerColorCode;
                    // An empty code means no colour was chosen, so Color.FromHex only gets
                    // non-empty strings; otherwise the colour is Transparent.
                    if (vm.NoteColorCode != "")
                    {
                        vm.PlayerCodeColor= Color.FromHex(vm.NoteColorCode);
                    }
                    else
                    {
                        vm.PlayerCodeColor = Color.Transparent;
                    }
                    // The chained assignment puts the checkbox and vm.IsPlayerMute in the same
                    // state.
                    vm.IsPlayerMute = chkMutePlayer.IsChecked = val.IsMutePlayer;
                    if (val.PlayerTagText != "")
                    {
                        vm.TagText = val.PlayerTagText;
                    }
                    else
                    {
                        vm.TagText = "";
                    }
                }
                else
                {
                    // With no saved note, every field is cleared so values from a previously shown
                    // player do not remain.
                    IsExists = false;
                    vm.NoteColorCode = "";
                    vm.PlayerCodeColor = Color.Transparent;
                    vm.TagText = "";
                    vm.IsPlayerMute = false;
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged, and vm keeps any fields already set before the
                // exception.
                ModCommon.TraceLog("Error ShowOtherProfileData GetPlayerCodeData " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        DataTemplate CreateEmojiItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                // Each item is one 50-unit-high cell, and the image's 5-unit margin on all sides
                // leaves 40 units for the picture.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
                var image = new Xamarin.Forms.Image { Margin = new Thickness(5) };
                Grid.SetRow(image, 0);
                Grid.SetColumn(image, 0);
                image.SetBinding(Xamarin.Forms.Image.SourceProperty, "Value");
                grid.Children.Add(image);
                return grid;
            });
        }
    }
}
