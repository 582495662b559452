/*
 * Flies emoji between seats on the rummy table, slides the dealer chip to a seat, plays table
 * sound effects, and maps seat numbers 1 to 10 to the player controls or their player models.
 * PlayOtherPlayerEmoji reads a command array and picks one of ten emoji mover views by sender
 * seat. It fades that mover in, moves it to the target seat's location, and after 1200 ms resets
 * it back to the sender seat on the main thread. SetDealerChip looks up a per-seat coordinate and
 * animates the dealer button there, scheduling a retry when the lookup throws. Every public method
 * here returns an already completed Task, so callers that await them do not wait for any animation
 * to end.
 */
using Rg.Plugins.Popup.Extensions;
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.RummyGameTable;
using CallaLio.Views.GameTables;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.Rummy.RummyTable
{
    public partial class RummyGameTableView : ContentPage, IDisposable
    {
        /// <summary>
        /// Reads the sender seat from cmdArray[4], the target seat from cmdArray[2] and the emoji
        /// key from cmdArray[3]. For example, with cmdArray[4] = "3" and cmdArray[2] = "7",
        /// EmojiMover3 gets the sprite for cmdArray[3], flies from its current translation to seat
        /// 7's location, and is then hidden and parked at seat 3's location. Any exception, such as
        /// a non-numeric seat or an array shorter than five entries, is swallowed by the empty
        /// catch, so nothing animates and the method still returns normally.
        /// </summary>
        public Task PlayOtherPlayerEmoji(string[] cmdArray)
        {
            try
            {
                // The sender's location is captured before the switch because the delayed reset
                // uses it as the mover's resting spot, ready for that seat's next emoji.
                var SenderLocation = GetPlayerLocation(Convert.ToInt32(cmdArray[4]));
                var TargetLocation = GetPlayerLocation(Convert.ToInt32(cmdArray[2]));
                // Switches on the trimmed sender seat text, so a sender outside "1" to "10"
                // matches no case and nothing is shown. The sender seat also picks which mover
                // view and which view-model source property are used, so each seat owns one mover.
                switch (cmdArray[4]?.ToString().Trim())
                {

                    case "1":

                        // Sets the emoji image for mover 1 on the view model, using cmdArray[3] as
                        // the key into the sprite lookup; a key that is not present throws into
                        // the outer catch before any animation starts.
                        ObjGameTablesViewModel.EmojiMoverSrc1 = AnimationCLS.objEmojiSpriteBtn[cmdArray[3]];
                        // Runs opacity from 0 to 1 with a rate of 1 and a length of 1 ms, so the
                        // mover becomes visible almost at once instead of fading in gradually.
                        EmojiMover1.Animate("EMOJIMOVERANIM1", (v) =>
                        {
                            EmojiMover1.Opacity = v;
                        }, 0.0, 1, 1, 1);
                        // Moves X from the mover's current translation to the target seat over
                        // 1000 ms with 16 ms frames and SpringIn easing. X and Y use separate
                        // animation names so both run at the same time. Starting an animation
                        // whose name is already running on the same view aborts the running one,
                        // so a second emoji from this seat restarts from wherever the mover
                        // currently is.
                        EmojiMover1.Animate("EMOJIMOVERTRANLATERX1", (v) =>
                        {
                            EmojiMover1.TranslationX = v;
                        }, EmojiMover1.TranslationX, TargetLocation.X, 16, 1000, Easing.SpringIn);
                        // Y moves on the same 1000 ms timing and easing as X, so the mover follows
                        // a straight path from its start to the target.
                        EmojiMover1.Animate("EMOJIMOVERTRANLATERY1", (v) =>
                        {
                            EmojiMover1.TranslationY = v;
                        }, EmojiMover1.TranslationY, TargetLocation.Y, 16, 1000, Easing.SpringIn);
                        // The reset fires 1200 ms after the start, 200 ms after the 1000 ms flight
                        // ends, so the emoji rests briefly on the target before it vanishes.
                        // ContinueWith runs off the UI thread, so the view changes are marshalled
                        // back with Device.BeginInvokeOnMainThread.
                        Task.Delay(1200).ContinueWith(ta => Device.BeginInvokeOnMainThread(() =>
                        {
                            // Clearing the source and zeroing opacity hides the mover; the
                            // translation is then set back to the sender seat so the next flight
                            // from this seat starts there.
                            ObjGameTablesViewModel.EmojiMoverSrc1 = null;
                            EmojiMover1.Opacity = 0.0;
                            EmojiMover1.TranslationX = SenderLocation.X;
                            EmojiMover1.TranslationY = SenderLocation.Y;
                        }));
                        break;
                    // Cases 2 to 10 repeat case 1 for the matching mover view and view-model
                    // source property. Each case's animation names end in its seat number, so
                    // movers on different seats never abort one another.
                    case "2":

                        ObjGameTablesViewModel.EmojiMoverSrc2 = AnimationCLS.objEmojiSpriteBtn[cmdArray[3]];
                        EmojiMover2.Animate("EMOJIMOVERANIM2", (v) =>
                        {
                            EmojiMover2.Opacity = v;
                        }, 0.0, 1, 1, 1);
                        EmojiMover2.Animate("EMOJIMOVERTRANLATERX2", (v) =>
                        {
                            EmojiMover2.TranslationX = v;
                        }, EmojiMover2.TranslationX, TargetLocation.X, 16, 1000, Easing.SpringIn);
                        EmojiMover2.Animate("EMOJIMOVERTRANLATERY2", (v) =>
                        {
                            EmojiMover2.TranslationY = v;
                        }, EmojiMover2.TranslationY, TargetLocation.Y, 16, 1000, Easing.SpringIn);
                        Task.Delay(1200).ContinueWith(ta => Device.BeginInvokeOnMainThread(() =>
                        {
                            ObjGameTablesViewModel.EmojiMoverSrc2 = null;
                            EmojiMover2.Opacity = 0.0;
                            EmojiMover2.TranslationX = SenderLocation.X;
                            EmojiMover2.TranslationY = SenderLocation.Y;
                        }));
                        break;
                    case "3":

                        ObjGameTablesViewModel.EmojiMoverSrc3 = AnimationCLS.objEmojiSpriteBtn[cmdArray[3]];
                        EmojiMover3.Animate("EMOJIMOVERANIM3", (v) =>
                        {
                            EmojiMover3.Opacity = v;
                        }, 0.0, 1, 1, 1);
                        EmojiMover3.Animate("EMOJIMOVERTRANLATERX3", (v) =>
                        {
                            EmojiMover3.TranslationX = v;
                        }, EmojiMover3.TranslationX, TargetLocation.X, 16, 1000, Easing.SpringIn);
                        EmojiMover3.Animate("EMOJIMOVERTRANLATERY3", (v) =>
                        {
                            EmojiMover3.TranslationY = v;
                        }, EmojiMover3.TranslationY, TargetLocation.Y, 16, 1000, Easing.SpringIn);
                        Task.Delay(1200).ContinueWith(ta => Device.BeginInvokeOnMainThread(() =>
                        {
                            ObjGameTablesViewModel.EmojiMoverSrc3 = null;
                            EmojiMover3.Opacity = 0.0;
                            EmojiMover3.TranslationX = SenderLocation.X;
                            EmojiMover3.TranslationY = SenderLocation.Y;
                        }));
                        break;
                    case "4":

                        ObjGameTablesViewModel.EmojiMoverSrc4 = AnimationCLS.objEmojiSpriteBtn[cmdArray[3]];
                        EmojiMover4.Animate("EMOJIMOVERANIM4", (v) =>
                        {
                            EmojiMover4.Opacity = v;
                        }, 0.0, 1, 1, 1);
                        EmojiMover4.Animate("EMOJIMOVERTRANLATERX4", (v) =>
                        {
                            EmojiMover4.TranslationX = v;
                        }, EmojiMover4.TranslationX, TargetLocation.X, 16, 1000, Easing.SpringIn);
                        EmojiMover4.Animate("EMOJIMOVERTRANLATERY4", (v) =>
                        {
                            EmojiMover4.TranslationY = v;
                        }, EmojiMover4.TranslationY, TargetLocation.Y, 16, 1000, Easing.SpringIn);
                        Task.Delay(1200).ContinueWith(ta => Device.BeginInvokeOnMainThread(() =>
                        {
                            ObjGameTablesViewModel.EmojiMoverSrc4 = null;
                            EmojiMover4.Opacity = 0.0;
                            EmojiMover4.TranslationX = SenderLocation.X;
                            EmojiMover4.TranslationY = SenderLocation.Y;
                        }));
                        break;
                    case "5":

                        ObjGameTablesViewModel.EmojiMoverSrc5 = AnimationCLS.objEmojiSpriteBtn[cmdArray[3]];
                        EmojiMover5.Animate("EMOJIMOVERANIM5", (v) =>
                        {
                            EmojiMover5.Opacity = v;
                        }, 0.0, 1, 1, 1);
                        EmojiMover5.Animate("EMOJIMOVERTRANLATERX5", (v) =>
                        {
                            EmojiMover5.TranslationX = v;
                        }, EmojiMover5.TranslationX, TargetLocation.X, 16, 1000, Easing.SpringIn);
                        EmojiMover5.Animate("EMOJIMOVERTRANLATERY5", (v) =>
                        {
                            EmojiMover5.TranslationY = v;
                        }, EmojiMover5.TranslationY, TargetLocation.Y, 16, 1000, Easing.SpringIn);
                        Task.Delay(1200).ContinueWith(ta => Device.BeginInvokeOnMainThread(() =>
                        {
                            ObjGameTablesViewModel.EmojiMoverSrc5 = null;
                            EmojiMover5.Opacity = 0.0;
                            EmojiMover5.TranslationX = SenderLocation.X;
                            EmojiMover5.TranslationY = SenderLocation.Y;
                        }));
                        break;
                    case "6":

                        ObjGameTablesViewModel.EmojiMoverSrc6 = AnimationCLS.objEmojiSpriteBtn[cmdArray[3]];
                        EmojiMover6.Animate("EMOJIMOVERANIM6", (v) =>
                        {
                            EmojiMover6.Opacity = v;
                        }, 0.0, 1, 1, 1);
                        EmojiMover6.Animate("EMOJIMOVERTRANLATERX6", (v) =>
                        {
                            EmojiMover6.TranslationX = v;
                        }, EmojiMover6.TranslationX, TargetLocation.X, 16, 1000, Easing.SpringIn);
                        EmojiMover6.Animate("EMOJIMOVERTRANLATERY6", (v) =>
                        {
                            EmojiMover6.TranslationY = v;
                        }, EmojiMover6.TranslationY, TargetLocation.Y, 16, 1000, Easing.SpringIn);
                        Task.Delay(1200).ContinueWith(ta => Device.BeginInvokeOnMainThread(() =>
                        {
                            ObjGameTablesViewModel.EmojiMoverSrc6 = null;
                            EmojiMover6.Opacity = 0.0;
                            EmojiMover6.TranslationX = SenderLocation.X;
                            EmojiMover6.TranslationY = SenderLocation.Y;
                        }));
                        break;
                    case "7":

                        ObjGameTablesViewModel.EmojiMoverSrc7 = AnimationCLS.objEmojiSpriteBtn[cmdArray[3]];
                        EmojiMover7.Animate("EMOJIMOVERANIM7", (v) =>
                        {
                            EmojiMover7.Opacity = v;
                        }, 0.0, 1, 1, 1);
                        EmojiMover7.Animate("EMOJIMOVERTRANLATERX7", (v) =>
                        {
                            EmojiMover7.TranslationX = v;
                        }, EmojiMover7.TranslationX, TargetLocation.X, 16, 1000, Easing.SpringIn);
                        EmojiMover7.Animate("EMOJIMOVERTRANLATERY7", (v) =>
                        {
                            EmojiMover7.TranslationY = v;
                        }, EmojiMover7.TranslationY, TargetLocation.Y, 16, 1000, Easing.SpringIn);
                        Task.Delay(1200).ContinueWith(ta => Device.BeginInvokeOnMainThread(() =>
                        {
                            ObjGameTablesViewModel.EmojiMoverSrc7 = null;
                            EmojiMover7.Opacity = 0.0;
                            EmojiMover7.TranslationX = SenderLocation.X;
                            EmojiMover7.TranslationY = SenderLocation.Y;
                        }));
                        break;
                    case "8":

                        ObjGameTablesViewModel.EmojiMoverSrc8 = AnimationCLS.objEmojiSpriteBtn[cmdArray[3]];
                        EmojiMover8.Animate("EMOJIMOVERANIM8", (v) =>
                        {
                            EmojiMover8.Opacity = v;
                        }, 0.0, 1, 1, 1);
                        EmojiMover8.Animate("EMOJIMOVERTRANLATERX8", (v) =>
                        {
                            EmojiMover8.TranslationX = v;
                        }, EmojiMover8.TranslationX, TargetLocation.X, 16, 1000, Easing.SpringIn);
                        EmojiMover8.Animate("EMOJIMOVERTRANLATERY8", (v) =>
                        {
                            EmojiMover8.TranslationY = v;
                        }, EmojiMover8.TranslationY, TargetLocation.Y, 16, 1000, Easing.SpringIn);
                        Task.Delay(1200).ContinueWith(ta => Device.BeginInvokeOnMainThread(() =>
                        {
                            ObjGameTablesViewModel.EmojiMoverSrc8 = null;
                            EmojiMover8.Opacity = 0.0;
                            EmojiMover8.TranslationX = SenderLocation.X;
                            EmojiMover8.TranslationY = SenderLocation.Y;
                        }));
                        break;
                    case "9":

                        ObjGameTablesViewModel.EmojiMoverSrc9 = AnimationCLS.objEmojiSpriteBtn[cmdArray[3]];
                        EmojiMover9.Animate("EMOJIMOVERANIM9", (v) =>
                        {
                            EmojiMover9.Opacity = v;
                        }, 0.0, 1, 1, 1);
                        EmojiMover9.Animate("EMOJIMOVERTRANLATERX9", (v) =>
                        {
                            EmojiMover9.TranslationX = v;
                        }, EmojiMover9.TranslationX, TargetLocation.X, 16, 1000, Easing.SpringIn);
                        EmojiMover9.Animate("EMOJIMOVERTRANLATERY9", (v) =>
                        {
                            EmojiMover9.TranslationY = v;
                        }, EmojiMover9.TranslationY, TargetLocation.Y, 16, 1000, Easing.SpringIn);
                        Task.Delay(1200).ContinueWith(ta => Device.BeginInvokeOnMainThread(() =>
                        {
                            ObjGameTablesViewModel.EmojiMoverSrc9 = null;
                            EmojiMover9.Opacity = 0.0;
                            EmojiMover9.TranslationX = SenderLocation.X;
                            EmojiMover9.TranslationY = SenderLocation.Y;
                        }));
                        break;
                    case "10":

                        ObjGameTablesViewModel.EmojiMoverSrc10 = AnimationCLS.objEmojiSpriteBtn[cmdArray[3]];
                        EmojiMover10.Animate("EMOJIMOVERANIM10", (v) =>
                        {
                            EmojiMover10.Opacity = v;
                        }, 0.0, 1, 1, 1);
                        EmojiMover10.Animate("EMOJIMOVERTRANLATERX10", (v) =>
                        {
                            EmojiMover10.TranslationX = v;
                        }, EmojiMover10.TranslationX, TargetLocation.X, 16, 1000, Easing.SpringIn);
                        EmojiMover10.Animate("EMOJIMOVERTRANLATERY10", (v) =>
                        {
                            EmojiMover10.TranslationY = v;
                        }, EmojiMover10.TranslationY, TargetLocation.Y, 16, 1000, Easing.SpringIn);
                        Task.Delay(1200).ContinueWith(ta => Device.BeginInvokeOnMainThread(() =>
                        {
                            ObjGameTablesViewModel.EmojiMoverSrc10 = null;
                            EmojiMover10.Opacity = 0.0;
                            EmojiMover10.TranslationX = SenderLocation.X;
                            EmojiMover10.TranslationY = SenderLocation.Y;
                        }));
                        // Seat 10 is the highest case, so a sender seat above 10 matches no case
                        // and shows nothing.
                        break;
                }
            }
            catch (Exception)
            {
            }
            // Returned immediately, while the animations and the delayed reset go on running after
            // the method has returned.
            return Task.CompletedTask;
        }
        /// <summary>
        /// Maps a seat number 1 to 10 to the OBJPlayerModel of the matching player control. Any
        /// other seat returns null, and so does a seat whose control holds no model. Any exception
        /// is written to the trace log and null is returned, so callers must check for null.
        /// </summary>
        private PlayerModel GetPlayerComponent(int SeatPosition)
        {
            PlayerModel Player = null;
            try
            {
                // The seat numbers match those used by PlayOtherPlayerEmoji and
                // GetPlayerComponent2, so seat N always refers to the PlayerN control.
                switch (SeatPosition)
                {
                    case 1:
                        Player = Player1.OBJPlayerModel;
                        break;
                    case 2:
                        Player = Player2.OBJPlayerModel;
                        break;
                    case 3:
                        Player = Player3.OBJPlayerModel;
                        break;
                    case 4:
                        Player = Player4.OBJPlayerModel;
                        break;
                    case 5:
                        Player = Player5.OBJPlayerModel;
                        break;
                    case 6:
                        Player = Player6.OBJPlayerModel;
                        break;
                    case 7:
                        Player = Player7.OBJPlayerModel;
                        break;
                    case 8:
                        Player = Player8.OBJPlayerModel;
                        break;
                    case 9:
                        Player = Player9.OBJPlayerModel;
                        break;
                    case 10:
                        Player = Player10.OBJPlayerModel;
                        break;
                }
            }
            catch (Exception er)
            {
                ModCommon.TraceLog("Error GameTableLayer -  GetPlayerComponent " + er.Message.ToString() + er.StackTrace);
            }
            // Still null here when the seat matched no case or an exception was logged.
            return Player;
        }
        /// <summary>
        /// Same seat mapping as GetPlayerComponent but returns the CSTRummyPlayerControl itself,
        /// for callers that need the view rather than its model. Seats outside 1 to 10 return null.
        /// </summary>
        private CSTRummyPlayerControl GetPlayerComponent2(int SeatPosition)
        {
            CSTRummyPlayerControl Player = null;
            try
            {
                switch (SeatPosition)
                {
                    case 1:
                        Player = Player1;
                        break;
                    case 2:
                        Player = Player2;
                        break;
                    case 3:
                        Player = Player3;
                        break;
                    case 4:
                        Player = Player4;
                        break;
                    case 5:
                        Player = Player5;
                        break;
                    case 6:
                        Player = Player6;
                        break;
                    case 7:
                        Player = Player7;
                        break;
                    case 8:
                        Player = Player8;
                        break;
                    case 9:
                        Player = Player9;
                        break;
                    case 10:
                        Player = Player10;
                        break;
                }
            }
            catch (Exception er)
            {
                // The trace text ends in "2" so it can be told apart from the GetPlayerComponent
                // entry in the log.
                ModCommon.TraceLog("Error GameTableLayer -  GetPlayerComponent 2 " + er.Message.ToString() + er.StackTrace);
            }
            return Player;
        }
        /// <summary>
        /// Slides the dealer button to the coordinate stored for PlayerSeatNo in
        /// PlayerDealerCoordinate. If the lookup or any later step throws, another attempt is
        /// scheduled 2 seconds later, and each failing attempt schedules the next, so retries go on
        /// until one succeeds. The method returns before the chip reaches its spot.
        /// </summary>
        public Task SetDealerChip(int PlayerSeatNo)
        {
            try
            {
                // A parent Animation holds the X and Y moves so a single Commit drives both with
                // one timing and easing.
                var dealerTranslateAnim = new Animation();

                var Data = PlayerDealerCoordinate[PlayerSeatNo];

                // Both child animations cover the full 0 to 1 span of the parent, so X and Y start
                // and end together. Each starts from the button's current translation, so the chip
                // glides from wherever it sits rather than jumping to a fixed start.
                dealerTranslateAnim.Add(0, 1, new Animation((v) => DealerBtn.TranslationX = v, DealerBtn.TranslationX, Data.X));
                dealerTranslateAnim.Add(0, 1, new Animation((v) => DealerBtn.TranslationY = v, DealerBtn.TranslationY, Data.Y));
               
                // Commits under the name "MoveDealerBtn" with 16 ms frames (16 / 1 is 16) over 300
                // ms with SinOut easing, which slows toward the end. A new commit under the same
                // name aborts a move still running, so a quick dealer change redirects the chip
                // from its current position.
                dealerTranslateAnim.Commit(DealerBtn, "MoveDealerBtn", 16 / 1, 300, Easing.SinOut);

            }
            catch (Exception)
            {
                // The retry is not awaited and runs on a continuation thread; the 2 second delay
                // gives the coordinate data time to be filled in before the next attempt.
                Task.Delay(2000).ContinueWith(t => SetDealerChip(PlayerSeatNo));
            }
            return Task.CompletedTask;
        }
        /// <summary>
        /// Plays the named effect through AnimationCLS only when game sound is not muted, the game
        /// table is open and the game tab is active. Otherwise the call does nothing. Errors are
        /// logged, and the method always returns a completed task.
        /// </summary>
        public Task PlayGameTableSound(string SoundName)
        {
            try
            {
                // The mute setting is checked first, so a muted game never reads the table state
                // at all.
                if (!SettingsImplementationChanges.IsMuteGameSound)
                {
                    // Both flags must hold; for example, with the table open but its tab inactive,
                    // the sound is skipped.
                    if (ModCommon.IsGameTableOpen && ObjGameTablesViewModel.IsGameTabActive)
                    {
                        AnimationCLS.PlayGameSoundEffect(SoundName);
                    }
                }
            }
            catch (Exception er)
            {
                // A failure in playback is only logged, so a missing or broken sound never
                // interrupts the game flow.
                ModCommon.TraceLog("Error PlayGameTableSound " + er.Message.ToString() + er.StackTrace);
            }
            return Task.CompletedTask;
        }

        private Task ObjGameTablesViewModel_UpdateGameTableMove(CmdEventArgs e)
        {
            try
            {
                return Task.CompletedTask;
            }
            catch (Exception er)
            {
                ModCommon.TraceLog("Error GameTable -  No Action buttons " + String.Join(",", e.objCommandDetails) + er.Message.ToString() + er.StackTrace);
            }
            return Task.CompletedTask;

        }
        private async Task ObjGameTablesViewModel_UpdateGameTable(CmdEventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(
                      async () =>
                      {



                      });
              
            }
            catch (Exception er)
            {
                ModCommon.TraceLog($"GameTable - ObjGameTablesViewModel_UpdateGameTable() {er.Message} {er.StackTrace}");
            }
        }

    }
}
