/*
 * Holds one pending withdrawal request in plain settable properties; PlayerPendingTransactions
 * carries a sequence of these for the list.
 */
using System;

namespace CallaLio.Models
{
    /// <summary>A pending withdrawal request.</summary>
    public class PendingTransList
    {
        public int RequestId { get; set; }
        public string TransId { get; set; }
        public DateTime WithdrawDate { get; set; }
        public double Amount { get; set; }
        public string Status { get; set; }
    }
}
