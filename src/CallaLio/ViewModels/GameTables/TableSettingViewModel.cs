/*
 * Supplies table-setting choices. On construction it fills BetPotList with twelve bet-size labels
 * and RaiseList with seventeen raise-multiplier labels. Its public flags default so that only the
 * first of the three BetPotFrame flags and the first of the three RaiseFrame flags are true, and
 * the auto top-up and straddle options start off.
 */
using CallaLio.Models;
using System.Collections;

namespace CallaLio.ViewModels.GameTables
{
    class TableSettingViewModel : ChangePropertyClass
    {
        public bool isPokerTableSettings { get; set; }
        public ArrayList BetPotList = new ArrayList();
        public ArrayList RaiseList = new ArrayList();
        public bool IsAutoTopUpReload = false;
        public bool IsAutoStraddleStatus = false;
        public bool BetPotFrame1 = true;
        public bool BetPotFrame2 = false;
        public bool BetPotFrame3 = false;
        public bool RaiseFrame1 = true;
        public bool RaiseFrame2 = false;
        public bool RaiseFrame3 = false;
        public bool IsAutoStraddleOnOrOFF = false;
        /// <summary>
        /// Both lists are built here, so they are already populated when a caller first reads the
        /// fields.
        /// </summary>
        public TableSettingViewModel()
        {
            BetPotValues();
            RaiseValues();
        }

        /// <summary>
        /// Clears the list before adding, so calling it again rebuilds the same twelve labels in
        /// order instead of appending duplicates. It returns the BetPotList instance itself, not a
        /// copy.
        /// </summary>
        public ArrayList BetPotValues()
        {
            BetPotList.Clear();
            BetPotList.Add("1/5");
            BetPotList.Add("1/4");
            BetPotList.Add("1/3");
            BetPotList.Add("2/5");
            BetPotList.Add("1/2");
            BetPotList.Add("3/5");
            BetPotList.Add("2/3");
            BetPotList.Add("3/4");
            BetPotList.Add("4/5");
            BetPotList.Add("Pot");
            BetPotList.Add("1.5 Pot");
            BetPotList.Add("2 Pot");
            return BetPotList;
        }

        /// <summary>
        /// Uses the same clear-and-refill pattern with seventeen labels from 2X to 6X, and returns
        /// the RaiseList instance itself.
        /// </summary>
        public ArrayList RaiseValues()
        {
            RaiseList.Clear();
            RaiseList.Add("2X");
            RaiseList.Add("2.1X");
            RaiseList.Add("2.2X");
            RaiseList.Add("2.3X");
            RaiseList.Add("2.4X");
            RaiseList.Add("2.5X");
            RaiseList.Add("2.6X");
            RaiseList.Add("2.7X");
            RaiseList.Add("2.8X");
            RaiseList.Add("2.9X");
            RaiseList.Add("3X");
            RaiseList.Add("3.5X");
            RaiseList.Add("4X");
            RaiseList.Add("4.5X");
            RaiseList.Add("5X");
            RaiseList.Add("5.5X");
            RaiseList.Add("6X");
            return RaiseList;
        }
    }
}
