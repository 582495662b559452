/*
 * Turns the command array raised by a table popup into text commands sent over the table's socket
 * client, and moves incoming table command batches onto the main thread. All_PopupCommand picks a
 * case from element 0 and reads its arguments from later elements. It then formats a
 * pipe-separated message ending in '!' and runs the client's SendCommand. Some cases also clear or
 * leave the table. Credit and seating cases also send CREDITINFO through the app-wide user view
 * model's client rather than the table's. Exceptions in both methods are logged through
 * ModCommon.TraceLog and not rethrown.
 */
#region Usings

using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.ViewModels;
using CallaLio.Views.GameTables;
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Timers;
using TouchEffect;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;
using Point = Xamarin.Forms.Point;
using Image = Xamarin.Forms.Image;

#endregion

namespace CallaLio.Views.Rummy.RummyTable
{
    public partial class RummyGameTableView : ContentPage, IDisposable
    {
        #region Methods

        #region Private Methods

        /// <summary>
        /// Which array elements must exist depends on the case: CREDIT reads only [2], EMOJI reads
        /// [1] and [2], and AUTHORISEPLAYER reads [1] to [3]. If the array is too short, an
        /// IndexOutOfRangeException is thrown before anything is sent, and the outer catch logs it.
        /// A name that matches no case does nothing.
        /// </summary>
        private async Task All_PopupCommand(string[] objCommandParameter)
        {
            try
            {
                switch (objCommandParameter[0])
                {
                    #region CREDIT

                    case "CREDIT":
                        // The format uses {0} (email) and {2} (table id) twice each. For user U,
                        // parameter 2 of 500 and table 7, the text is
                        // RELOADCREDIT|U|500|7|BACK|U|7!.
                        ObjGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("RELOADCREDIT|{0}|{1}|{2}|BACK|{0}|{2}!",
                                                                                                  App.objMainUserViewModel.UserEmail,
                                                                                                  objCommandParameter[2],
                                                                                                  objTable.TableID));
                        // This goes through the app-wide user view model's client, not the
                        // table's, and is issued after the reload request.
                        App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("CREDITINFO!"));
                        break;
                    #endregion

                    #region EMOJI

                    case "EMOJI":
                        // The setting is read on every tap. When emoticons are disabled, nothing
                        // goes to the server and the user only sees a short toast.
                        if (!CallaLio.UtilityClasses.SettingsImplementationChanges.DisableEmoticons)
                        {
                            // Parameters 1 and 2 follow the user's email in the order given.
                            ObjGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("EMOJI|{0}|{1}|{2}!", App.objMainUserViewModel.UserEmail, objCommandParameter[1],
                                                                                            objCommandParameter[2]));
                        }
                        else
                        {
                            UtilityClasses.CustomToast.ShortMessage("Emoticons Disable.");
                        }


                        break;
                    #endregion

                    #region REBUYBREAK

                    case "REBUYBREAK":
                        // This sends the same REBUYOK text as REBUYBREAK1, but it leaves the table
                        // as it is.
                        ObjGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("REBUYOK|Y|1!"));

                        break;

                    #endregion

                    #region REBUYBREAK1

                    case "REBUYBREAK1":
                        ObjGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("REBUYOK|Y|1!"));
                        // The table is cleared only after the rebuy acceptance has been handed to
                        // SendCommand. REBUYBREAK2 does the same but ends the text with 2 instead
                        // of 1.
                        OnSetClearTableAction();
                        break;

                    #endregion

                    #region REBUYBREAK2

                    case "REBUYBREAK2":
                        // The text uses the same separators as the other two rebuy cases.
                        ObjGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("REBUYOK|Y|2!"));
                        OnSetClearTableAction();
                        break;

                    #endregion

                    #region AUTHORISEPLAYER

                    case "AUTHORISEPLAYER":
                        // Parameters 1 to 3 are forwarded unchanged, and the user's email is not
                        // added here.
                        ObjGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("AUTHORISEPLAYER|{0}|{1}|{2}!", objCommandParameter[1],
                                                                                            objCommandParameter[2],
                                                                                            objCommandParameter[3]));
                        break;
                    #endregion

                    #region ISAUTHORISED

                    case "ISAUTHORISED":
                        ObjGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("ISAUTHORISED!"));
                        break;
                    #endregion

                    #region AUTHORISETABLE

                    case "AUTHORISETABLE":
                        ObjGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("AUTHORISETABLE|{0}!",
                                                                                            objCommandParameter[1]));
                        break;
                    #endregion

                    #region ISHOSTACCEPT

                    case "ISHOSTACCEPT":
                        // After the host accepts or rejects, AUTHCOUNT is sent through the same
                        // client, so these two texts go out in that order.
                        ObjGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("ISHOSTACCEPT|{0}!",
                                                                                           objCommandParameter[1]));
                        ObjGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("AUTHCOUNT!"));

                        break;
                    #endregion 

                    #region ISHOSTREJECT

                    case "ISHOSTREJECT":
                        ObjGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("ISHOSTREJECT|{0}!",
                                                                                            objCommandParameter[1]));
                        ObjGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("AUTHCOUNT!"));

                        break;
                    #endregion

                    #region SEATONTABLE

                    case "SEATONTABLE":
                        // This inner catch handles formatting or send failures for seating alone.
                        // IsBack is still reset, and the log entry is tagged SEATONTABLE instead
                        // of reaching the outer handler.
                        try
                        {
                            // The arguments are email, parameter 3 (the seat), game id, table id,
                            // parameter 2 (the amount) and money type.
                            ObjGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("LOGIN|{0}|{1}|{2}|{3}|{4}|{5}!",
                                                                                            App.objMainUserViewModel.UserEmail,
                                                                                            objCommandParameter[3],
                                                                                            ObjGameTablesViewModel.GameID,
                                                                                            ObjGameTablesViewModel.TableID,
                                                                                            objCommandParameter[2],
                                                                                            ObjGameTablesViewModel.MoneyType));
                            App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("CREDITINFO!"));
                            // IsBack is set to false on both success and failure, so a failed seat
                            // request cannot leave it true.
                            IsBack = false;
                        }
                        catch (Exception ex)
                        {
                            IsBack = false;
                            ModCommon.TraceLog(string.Format("ERROR CMD SEATONTABLE : {0} STACK STRACE : {1} ",
                                                              ex.Message,
                                                              ex.StackTrace));
                        }

                        break;

                    #endregion

                    #region CLOSECREDITPOPUP

                    case "CLOSECREDITPOPUP":
                        // Only a user with no seat (MySeatNo zero or below) releases the
                        // reservation. A seated user who closes the credit popup sends nothing.
                        if (ObjGameTablesViewModel.MySeatNo <= 0)
                        {
                            // Parameter 2 is used as the seat or table identifier for UNRESERVE,
                            // following the user's email.
                            ObjGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("UNRESERVE|{0}|{1}!", App.objMainUserViewModel.UserEmail,
                                                                                                                   objCommandParameter[2]));
                            // The reservation is released, so a seat may be tapped again.
                            ObjGameTablesViewModel.SeatNoForReserve = -1;
                        }
                        break;

                    #endregion

                    #region EXITTABLE

                    case "EXITTABLE":
                        // EXITTABLE, CLOSETABLE and REJOINNO all end in the same OnExitTable(true)
                        // call.
                        OnExitTable(true);
                        break;

                    #endregion

                    #region CLOSETABLE

                    case "CLOSETABLE":
                        OnExitTable(true);
                        break;

                    #endregion

                    #region ICMACCEPT

                    case "ICMACCEPT":
                        // Accepting sends one flag. Declining, below, sends a longer text with two
                        // false flags around an ICM tag.
                        ObjGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("ICMACCEPT|true!"));
                        break;

                    #endregion

                    #region ICMDECLINED

                    case "ICMDECLINED":
                        ObjGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("ICMDECLINED|false|ICM|false!"));
                        break;

                    #endregion

                    #region REJOINYES

                    case "REJOINYES":
                        // The request asks again for the seat stored in PrevSeatNoForReserve, not
                        // the current SeatNoForReserve, together with the user's email and the
                        // table id.
                        ObjGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("SEATRESERVEDREQ|{0}|{1}|{2}!", App.objMainUserViewModel.UserEmail,
                                                                                              ObjGameTablesViewModel.PrevSeatNoForReserve, ObjGameTablesViewModel.TableID));
                        break;

                    #endregion

                    #region REJOINNO

                    case "REJOINNO":
                        OnExitTable(true);
                        break;

                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Any exception not caught inside a case ends here, including a missing array
                // element. The popup command is then dropped after logging, and the exception is
                // not passed to the caller.
                ModCommon.TraceLog(string.Format("ERROR AT All_PopupCommand MESSAGE : {0} STACK STRACE : {1} ",
                                                          ex.Message,
                                                          ex.StackTrace));
            }

        }
        /// <summary>
        /// This handles the view model's UpdateGameTable event. Device.BeginInvokeOnMainThread
        /// posts the body to the UI thread, so the raising thread returns without waiting for it.
        /// </summary>
        void ObjGameTablesViewModel_UpdateGameTable(object sender, CmdEventArgs e)
        {
            Device.BeginInvokeOnMainThread(
                async () =>
                {
                    try
                    {
                        // ToList copies the command details when the posted delegate runs on the
                        // main thread, not when the event was raised. A null sequence makes ToList
                        // throw ArgumentNullException, which the catch below logs.
                        var _tGameCmds = e.objCommandDetails.ToList();
                    }
                    catch (Exception Ex)
                    {
                        // Because this runs inside the posted delegate, an exception here is
                        // logged on the UI thread and never reaches the code that raised the
                        // event.
                        ModCommon.TraceLog("Error GameTable - ObjGameTablesViewModel_UpdateGameTable (Inner) " + Ex.Message.ToString() + Ex.StackTrace);
                    }
                });
        }

        #endregion

        #endregion
    }
}
