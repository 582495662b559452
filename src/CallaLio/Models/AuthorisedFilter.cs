namespace CallaLio.Models
{
    /// <summary>The request of GetAuthorisedPlayerList and AuthorisedBuyinPlayersStatus.</summary>
    public class AuthorisedFilter
    {
        public string TableId { get; set; }
        public string UserID { get; set; }
        /// <summary>true accepts the request, false rejects it.</summary>
        public bool Flag { get; set; }
    }
}
