/*
 * Plain data types for a game hand's history. A root object holds a list of hand-level entries.
 * Each entry has a status, action text, amount, date and a per-player list of position, credit and
 * action.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class PlayerHandHistory : PopupPage, IDisposable
    {
    }

    public class HandHistoryDetails
    {
        public HandLevelDetails ObjGamestatus { get; set; }
        public HandHistoryDetails()
        {

        }
    }
    /// <summary>
    /// Derives from List, so the object is itself the list, and entries can be added, indexed and
    /// enumerated directly.
    /// </summary>
    public class HandLevelDetails : List<HandHDetails>
    {
        public HandLevelDetails()
        {
        }
    }
    public class HandHDetails
    {
        public string GameStatus { get; set; }
        public string ActionValues { get; set; }
        public double ActionAmount { get; set; }
        /// <summary>
        /// Stored as text rather than a DateTime, so no date parsing or format check happens here.
        /// </summary>
        public string TransDate { get; set; }
        /// <summary>
        /// No initializer, so this stays null until something assigns it.
        /// </summary>
        public List<HandPlayerDetails> GHH { get; set; }
    }

    public class HandPlayerDetails
    {
        public string Userid { get; set; }
        public string Nickname { get; set; }
        public string PlayerPosition { get; set; }
        public double PlayerCurrentCredit { get; set; }
        public string ActionType { get; set; }
        public double ActionAmount { get; set; }
    }
}
