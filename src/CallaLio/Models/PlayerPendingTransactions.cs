/*
 * Wraps the sequence of pending withdrawal requests in one object.
 */
using System.Collections.Generic;

namespace CallaLio.Models
{
    public class PlayerPendingTransactions
    {
        public IEnumerable<PendingTransList> ObjPendingTransactions { get; set; }
    }
}
