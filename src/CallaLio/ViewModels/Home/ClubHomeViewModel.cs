using System.Collections.ObjectModel;
using CallaLio.Models;

namespace CallaLio.ViewModels.Home
{
    /// <summary>A club's tables (rows with tableid and ShowActivePlayers), as the club's lobby lists them.</summary>
    public class ClubHomeViewModel : ChangePropertyClass
    {
        public ObservableCollection<dynamic> Items { get; set; } = new ObservableCollection<dynamic>();
    }
}
