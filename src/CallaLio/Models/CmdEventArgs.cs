using System;

namespace CallaLio.Models
{
    /// <summary>
    /// One command from the table socket: the seat it concerns (0 for the whole table), its name,
    /// and all its "|"-separated fields, the name first.
    /// </summary>
    public class CmdEventArgs : EventArgs
    {
        public int playerSeatNo;
        public string command;
        public string[] objCommandDetails { get; set; }

        public CmdEventArgs(int seatNo, string cmd)
        {
            playerSeatNo = seatNo;
            command = cmd;
        }

        public CmdEventArgs(int seatNo, string cmd, string[] details) : this(seatNo, cmd)
        {
            objCommandDetails = details;
        }
    }
}
