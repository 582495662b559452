/*
 * Holds the player in one seat. Every property except PlayerId goes through the inherited
 * SetProperty, so these details can change while the seat keeps the same object.
 */
namespace CallaLio.Models
{
    /// <summary>
    /// The player on a seat, as SETDETAILS gives it.
    /// </summary>
    public class PlayerModel : ChangePropertyClass
    {
        /// <summary>
        /// A plain auto-property, so it does not go through SetProperty like the properties below.
        /// </summary>
        public int PlayerId { get; set; }

        string _PlayerName;
        public string PlayerName
        {
            get => _PlayerName;
            set => SetProperty(ref _PlayerName, value);
        }

        string _PlayerDisplayName;
        public string PlayerDisplayName
        {
            get => _PlayerDisplayName;
            set => SetProperty(ref _PlayerDisplayName, value);
        }

        string _PlayerImageURL;
        public string PlayerImageURL
        {
            get => _PlayerImageURL;
            set => SetProperty(ref _PlayerImageURL, value);
        }

        /// <summary>
        /// A double, so chip amounts with fractions are kept exactly as they are sent.
        /// </summary>
        double _PlayerCredit;
        public double PlayerCredit
        {
            get => _PlayerCredit;
            set => SetProperty(ref _PlayerCredit, value);
        }

        bool _IsSitOut;
        public bool IsSitOut
        {
            get => _IsSitOut;
            set => SetProperty(ref _IsSitOut, value);
        }
    }
}
