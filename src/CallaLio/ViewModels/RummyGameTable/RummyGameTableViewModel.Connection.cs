/*
 * Builds the rummy table view model from a dynamic table description and keeps its game-server
 * socket joined to the table. The constructor copies table settings from tempObj, creates an
 * AsyncSocketClient for the given IP and port, and wires its command, connect and disconnect
 * events. It sends a JOINTBL command if the client is already connected. A five-second UI timer
 * then watches the socket and, while isCloseApplication is false, rebuilds a dropped or missing
 * client, flips the NoInternetConnection callback around each attempt and sends JOINTBL again on
 * the new connection. The fields declared here hold state shared with the rest of the partial
 * class.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading;
using CallaLio.Models;
using CallaLio.UtilityClasses;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CallaLio.ViewModels.RummyGameTable
{
    internal partial class RummyGameTableViewModel : CreateRummyTable
    {
        public System.Threading.CancellationTokenSource TokenSource = new System.Threading.CancellationTokenSource();
        /// <summary>
        /// ConcurrentQueue lets one thread enqueue raw messages while another dequeues them without
        /// extra locking.
        /// </summary>
        public ConcurrentQueue<string> MessageQueue = new ConcurrentQueue<string>();

        /// <summary>
        /// TournamentId stays empty unless the constructor takes the GameID "17" branch;
        /// PlayerCredit starts empty until set elsewhere in the class.
        /// </summary>
        public string PlayerCredit = string.Empty, TournamentId = string.Empty;
        List<string> cmdlist = new List<string>();
        private string LastPlayerAction = string.Empty;
        List<string> WinnerListData = new List<string>();

        private string _EntryFee = "0";
        private string _TableBackground = "RummyTablebg1";
        /// <summary>
        /// Deal and joker cards start as the card-back image name until real card values replace
        /// them.
        /// </summary>
        private string _TableDealCard = SettingsImplementationChanges.BACKCARDNAME, _TableJokerCard = SettingsImplementationChanges.BACKCARDNAME;
        /// <summary>
        /// All ten emoji mover slots start as the blank image.
        /// </summary>
        private string _EmojiMoverSrc1 = GameTableCard.BLANKIMAGE, _EmojiMoverSrc2 = GameTableCard.BLANKIMAGE, _EmojiMoverSrc3 = GameTableCard.BLANKIMAGE, _EmojiMoverSrc4 = GameTableCard.BLANKIMAGE, _EmojiMoverSrc5 = GameTableCard.BLANKIMAGE, _EmojiMoverSrc6 = GameTableCard.BLANKIMAGE, _EmojiMoverSrc7 = GameTableCard.BLANKIMAGE, _EmojiMoverSrc8 = GameTableCard.BLANKIMAGE, _EmojiMoverSrc9 = GameTableCard.BLANKIMAGE, _EmojiMoverSrc10 = GameTableCard.BLANKIMAGE;
        /// <summary>
        /// The rebuy count is held as text and starts as "NO" rather than a number.
        /// </summary>
        private string _RebuyCount = "NO";
        private string _SponserLogo = "RummyTableLogo", _SponserLink = string.Empty;

        private bool _IsVisibleGestureAnimation = true;
        private string _PopMassage = "";
        /// <summary>
        /// tempObj is dynamic, so each member read binds at run time. A missing member or an
        /// unconvertible value throws here, and the outer catch logs it. The view model is then
        /// returned partly filled and possibly with no socket or timer.
        /// </summary>
        public RummyGameTableViewModel(dynamic tempObj)
        {
            try
            {
                // Tournament tables (GameID "17") read the tournament id, name, prize and entry
                // fee. Every other game reads stake limits and chips instead.
                if (tempObj.GameID == "17")
                {

                    TableID = tempObj.TableID;
                    GameID = tempObj.GameID;
                    MoneyType = tempObj.MoneyType;
                    MaxPlayers = tempObj.MaxPlayers;
                    TournamentId = tempObj.TournamentId;
                    TableName = tempObj.TableName;
                    TournamentName = tempObj.TournamentName;
                    TournamentPrice = tempObj.TournamentPrice;
                    TournamentEntryFee = tempObj.TournamentEntryFee;
                    // MySeatNo starts at -1 in both branches, below any real seat index.
                    MySeatNo = -1;
                }
                else
                {
                    TableID = tempObj.TableID;
                    GameID = tempObj.GameID;
                    MoneyType = tempObj.MoneyType;
                    MaxPlayers = tempObj.MaxPlayers;
                    Minlimit = tempObj.Minlimit;
                    Maxlimit = tempObj.Maxlimit;
                    TableName = tempObj.TableName;
                    Chips = tempObj.Chips;
                    // Only GameID 15 reads Deck into NoOfDeals. For example, GameID "15" with Deck
                    // "2" gives 2, while GameID "12" gives 0. A non-numeric GameID makes
                    // Convert.ToInt32 throw, which ends construction in the outer catch.
                    NoOfDeals = Convert.ToInt32(GameID) == 15 ? Convert.ToInt32(tempObj.Deck) : 0;
                    MySeatNo = -1;
                }
                SetAnimationDuration(true);
                if (GameID == "17")
                {
                    // IPAddress.Parse throws on a malformed GameIP. Because the timer is scheduled
                    // below, a parse failure here means no reconnect timer is ever started.
                    objAsyncSocketClient = new AsyncSocketClient(System.Net.IPAddress.Parse(tempObj.GameIP), Convert.ToInt32(tempObj.GamePort), true);
                }
                else
                {
                    objAsyncSocketClient = new AsyncSocketClient(System.Net.IPAddress.Parse(tempObj.GameIP), Convert.ToInt32(tempObj.GamePort), true);
                }
                // Each received command is handed to ObjAsyncSocketClient_CommandReceivedAsync,
                // which the lambda awaits.
                objAsyncSocketClient.OnCommandReceived += async (obj) =>
                {
                    await ObjAsyncSocketClient_CommandReceivedAsync(obj);
                };
                objAsyncSocketClient.OnDisconnected += ObjAsyncSocketClient_Disconnected;
                objAsyncSocketClient.OnConnected += ObjAsyncSocketClient_OnConnected;
                try
                {

                    // The join is sent from the constructor only when the new client already
                    // reports Connected.
                    if (objAsyncSocketClient.Connected)
                    {

                        if (GameID == "17")
                        {
                            // JOINTBL is pipe-separated and ends with '!': user email, table,
                            // game, money type, then a last field. Tournament tables put the
                            // tournament id in that last field.
                            objAsyncSocketClient.SendCommand.Execute(string.Format("JOINTBL|{0}|{1}|{2}|{3}|{4}!", App.objMainUserViewModel.UserEmail, TableID, GameID, MoneyType, tempObj.TournamentId));
                        }
                        // Games 12, 15 and 16 put the device IP address in the last field instead.
                        // Any other GameID sends no join command.
                        if (GameID == "12" || GameID == "15" || GameID == "16")
                        {
                            objAsyncSocketClient.SendCommand.Execute(string.Format("JOINTBL|{0}|{1}|{2}|{3}|{4}!", App.objMainUserViewModel.UserEmail, TableID, GameID, MoneyType, ModCommon.MyIPAddress));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // This inner catch keeps a failed join send from skipping the timer setup that
                    // follows.
                    ModCommon.TraceLog("Error GameViewModel Create SocketEvents " + ex.Message.ToString());
                }
                try
                {
                    // Device.StartTimer runs this callback every five seconds on the UI thread.
                    // Both the normal path and the catch keep the timer firing until the table is
                    // left (isCloseApplication), which also suppresses the reconnect work inside
                    // it.
                    Device.StartTimer(TimeSpan.FromSeconds(5), () =>
                    {

                        // Catching inside the callback keeps one failed tick from throwing out of
                        // the timer. The catch returns the same continue flag as the normal path.
                        try
                        {
                            //Reconect if connecd is false and socket api not closed
                            if (objAsyncSocketClient != null && isCloseApplication == false)
                            {

                                // The tick handles three cases in turn: a client whose socket has
                                // dropped, a client whose socket is null, and no client at all.
                                if (objAsyncSocketClient.ObjSocket != null)
                                {
                                    if (!objAsyncSocketClient.ObjSocket.Connected)
                                    {
                                        // Disconnect gets its own try so that Close and the rest
                                        // of the teardown still run when the broken socket throws.
                                        try { objAsyncSocketClient.ObjSocket.Disconnect(false); } catch (Exception dex) { ModCommon.TraceLog("Error GameTablesViewModel Disconnect " + dex.Message.ToString()); }
                                        objAsyncSocketClient.ObjSocket.Close();
                                        objAsyncSocketClient.ObjSocket = null;
                                        objAsyncSocketClient.Connected = false;
                                        objAsyncSocketClient.OnCommandReceived -= async (obj) =>
                                        {
                                            await ObjAsyncSocketClient_CommandReceivedAsync(obj);
                                        };
                                        objAsyncSocketClient.OnDisconnected -= ObjAsyncSocketClient_Disconnected;
                                        objAsyncSocketClient.OnConnected -= ObjAsyncSocketClient_OnConnected;
                                        // Clearing the field first means that if the new client's
                                        // constructor throws, the field stays null. The next tick
                                        // then takes the client-is-null branch.
                                        objAsyncSocketClient = null;
                                        // The offline state is raised before the reconnect attempt
                                        // and cleared only after the new socket reports connected.
                                        NoInternetConnection.Invoke(true);
                                        objAsyncSocketClient = new AsyncSocketClient(System.Net.IPAddress.Parse(tempObj.GameIP), Convert.ToInt32(tempObj.GamePort), true);
                                        // If the new socket is not connected, handlers are not
                                        // attached and no join is sent. NoInternetConnection stays
                                        // true until a later tick succeeds.
                                        if (objAsyncSocketClient.ObjSocket.Connected)
                                        {
                                            // The client's Connected flag is set from the socket's
                                            // own state before handlers are attached and the join
                                            // is re-sent.
                                            objAsyncSocketClient.Connected = true;
                                            if (objAsyncSocketClient.Connected)
                                            {
                                                NoInternetConnection.Invoke(false);
                                                objAsyncSocketClient.OnCommandReceived += async (obj) =>
                                                {
                                                    await ObjAsyncSocketClient_CommandReceivedAsync(obj);
                                                };
                                                objAsyncSocketClient.OnDisconnected += ObjAsyncSocketClient_Disconnected;
                                                objAsyncSocketClient.OnConnected += ObjAsyncSocketClient_OnConnected;
                                                // The same JOINTBL the constructor sends is repeated
                                                // on each new connection, with the same last field
                                                // per game type.
                                                if (GameID == "17")
                                                {
                                                    objAsyncSocketClient.SendCommand.Execute(string.Format("JOINTBL|{0}|{1}|{2}|{3}|{4}!", App.objMainUserViewModel.UserEmail, TableID, GameID, MoneyType, tempObj.TournamentId));
                                                }

                                                if (GameID == "12" || GameID == "15" || GameID == "16")
                                                {
                                                    objAsyncSocketClient.SendCommand.Execute(string.Format("JOINTBL|{0}|{1}|{2}|{3}|{4}!", App.objMainUserViewModel.UserEmail, TableID, GameID, MoneyType, ModCommon.MyIPAddress));
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (objAsyncSocketClient.ObjSocket == null && isCloseApplication == false)
                                {
                                    NoInternetConnection.Invoke(true);
                                    objAsyncSocketClient = new AsyncSocketClient(System.Net.IPAddress.Parse(tempObj.GameIP), Convert.ToInt32(tempObj.GamePort), true);
                                    if (objAsyncSocketClient.ObjSocket.Connected)
                                    {
                                        objAsyncSocketClient.Connected = true;
                                        if (objAsyncSocketClient.Connected)
                                        {
                                            NoInternetConnection.Invoke(false);
                                            objAsyncSocketClient.OnCommandReceived += async (obj) =>
                                            {
                                                await ObjAsyncSocketClient_CommandReceivedAsync(obj);
                                            };
                                            objAsyncSocketClient.OnDisconnected += ObjAsyncSocketClient_Disconnected;
                                            objAsyncSocketClient.OnConnected += ObjAsyncSocketClient_OnConnected;
                                            if (GameID == "17")
                                            {
                                                objAsyncSocketClient.SendCommand.Execute(string.Format("JOINTBL|{0}|{1}|{2}|{3}|{4}!", App.objMainUserViewModel.UserEmail, TableID, GameID, MoneyType, tempObj.TournamentId));
                                            }

                                            if (GameID == "12" || GameID == "15" || GameID == "16")
                                            {
                                                objAsyncSocketClient.SendCommand.Execute(string.Format("JOINTBL|{0}|{1}|{2}|{3}|{4}!", App.objMainUserViewModel.UserEmail, TableID, GameID, MoneyType, ModCommon.MyIPAddress));
                                            }
                                        }
                                    }
                                }
                            }
                            else if (objAsyncSocketClient == null && isCloseApplication == false)
                            {
                                NoInternetConnection.Invoke(true);
                                objAsyncSocketClient = new AsyncSocketClient(System.Net.IPAddress.Parse(tempObj.GameIP), Convert.ToInt32(tempObj.GamePort), true);
                                if (objAsyncSocketClient.ObjSocket.Connected)
                                {
                                    objAsyncSocketClient.Connected = true;
                                    if (objAsyncSocketClient.Connected)
                                    {
                                        NoInternetConnection.Invoke(false);
                                        objAsyncSocketClient.OnCommandReceived += async (obj) =>
                                        {
                                            await ObjAsyncSocketClient_CommandReceivedAsync(obj);
                                        };
                                        objAsyncSocketClient.OnConnected += ObjAsyncSocketClient_OnConnected;
                                        if (GameID == "17")
                                        {
                                            objAsyncSocketClient.SendCommand.Execute(string.Format("JOINTBL|{0}|{1}|{2}|{3}|{4}!", App.objMainUserViewModel.UserEmail, TableID, GameID, MoneyType, tempObj.TournamentId));
                                        }

                                        if (GameID == "12" || GameID == "15" || GameID == "16")
                                        {
                                            objAsyncSocketClient.SendCommand.Execute(string.Format("JOINTBL|{0}|{1}|{2}|{3}|{4}!", App.objMainUserViewModel.UserEmail, TableID, GameID, MoneyType, ModCommon.MyIPAddress));
                                        }
                                    }
                                }
                            }
                            // Returning true keeps Device.StartTimer firing. Once
                            // isCloseApplication is true, the timer stops after the current tick.
                            return isCloseApplication == false;
                        }
                        catch (Exception ex)
                        {
                            ModCommon.TraceLog("Error GameTablesViewModel" + ex.Message.ToString());
                            // An exception inside a tick still returns the continue flag, so
                            // reconnection is retried five seconds later.
                            return isCloseApplication == false;
                        }

                    });
                }
                catch (Exception ex)
                {
                    // Guards only the scheduling call itself; failures inside ticks are handled by
                    // the callback's own catch.
                    ModCommon.TraceLog("Error GameTablesViewModel" + ex.Message.ToString());
                }
            }
            catch (Exception ex)
            {
                // Logs any failure while copying fields, parsing the address or creating the
                // client. Construction still completes without rethrowing.
                ModCommon.TraceLog("Error GameViewModel Create Socket " + ex.Message.ToString());
            }
        }
    }
}
