using CallaLio.Models;
using CallaLio.UtilityClasses;
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CallaLio.ViewModels.RummyGameTable
{
    /// <summary>
    /// The receive side of the table socket: each command is queued, then raised in order on the
    /// UI thread, each after the one before has been handled, unless an animation holds the queue.
    /// </summary>
    partial class RummyGameTableViewModel : CreateRummyTable
    {
        /// <summary>1 while a caller runs the queue; the others leave their commands to it.</summary>
        int Processing;
        /// <summary>The buy-in of the last CUSTOMCREDIT: the seat, the table's limits and the balance.</summary>
        public AskCreditData CreditRequest;

        async Task ObjAsyncSocketClient_CommandReceivedAsync(string command)
        {
            try
            {
                MessageQueue.Enqueue(command);
                if (!IsAnimating)
                    await ProcessAllCommands();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error RummyGameTableViewModel-CommandReceived " + ex.Message);
            }
        }

        /// <summary>
        /// Splits each queued command on "|" and raises it: RUMMY and SHOWWINNER as round results,
        /// ROUNDSTART, WINNERPOINT and GROUP both as results and to the table, the rest to the table.
        /// Each is raised once the one before has been handled; a command queued meanwhile by
        /// another caller is left to the caller that runs the queue.
        /// </summary>
        async Task ProcessAllCommands()
        {
            while (!IsAnimating && !MessageQueue.IsEmpty && Interlocked.Exchange(ref Processing, 1) == 0)
            {
                while (!IsAnimating && MessageQueue.TryDequeue(out string command))
                {
                    try
                    {
                        string[] cmd = command.Split('|');
                        int seat = 0;
                        switch (cmd[0])
                        {
                            case "SETDETAILS":
                            case "SETMYASEATNUMBER":
                            case "TURN":
                            case "RESPCARD":
                            case "THROWNCARD":
                                seat = Convert.ToInt32(cmd[1]);
                                break;
                            case "CHAT":
                                seat = Convert.ToInt32(cmd[2]);
                                break;
                        }
                        if (cmd[0] == "SETMYASEATNUMBER")
                            MySeatNo = seat;
                        if (cmd[0] == "ROUNDSTART" && cmd.Length > 2)
                            HandNumber = Convert.ToInt64(cmd[2]);
                        bool isResult = cmd[0] == "RUMMY" || cmd[0] == "SHOWWINNER" || cmd[0] == "ROUNDSTART" || cmd[0] == "WINNERPOINT" || cmd[0] == "GROUP";
                        bool isTable = cmd[0] != "RUMMY" && cmd[0] != "SHOWWINNER";
                        await Device.InvokeOnMainThreadAsync(async () =>
                        {
                            try
                            {
                                // CUSTOMCREDIT|{seat}|{min}|{max}|{balance}: GameServer's answer to a seat
                                // request at a table other than Points, the buy-in it asks for.
                                if (cmd[0] == "CUSTOMCREDIT")
                                {
                                    CreditRequest = new AskCreditData { SeatNo = Convert.ToInt32(cmd[1]), Min_Limit = Convert.ToDouble(cmd[2], CultureInfo.InvariantCulture), Max_Limit = Convert.ToDouble(cmd[3], CultureInfo.InvariantCulture), Credit = Convert.ToDouble(cmd[4], CultureInfo.InvariantCulture) };
                                    OpenCustomCreditPopup?.Invoke();
                                }
                                if (isResult && WINNEROperations != null)
                                    await WINNEROperations(cmd);
                                if (isTable && UpdateGameTablePlayerCommands != null)
                                    await UpdateGameTablePlayerCommands(new CmdEventArgs(seat, cmd[0], cmd));
                            }
                            catch (Exception ex)
                            {
                                ModCommon.TraceLog("Error RummyGameTableViewModel-ProcessAllCommands " + command + " " + ex.Message);
                            }
                        });
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error RummyGameTableViewModel-ProcessAllCommands " + command + " " + ex.Message);
                    }
                }
                Interlocked.Exchange(ref Processing, 0);
            }
        }

        void ObjAsyncSocketClient_Disconnected()
        {
            NoInternetConnection?.Invoke(true);
        }

        void ObjAsyncSocketClient_OnConnected()
        {
            NoInternetConnection?.Invoke(false);
        }
    }
}
