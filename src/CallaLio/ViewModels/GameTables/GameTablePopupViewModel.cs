using CallaLio.Models;

namespace CallaLio.ViewModels.GameTables
{
    /// <summary>
    /// The table popups' view model (profile, complaint, hand history, hand rankings, replayer
    /// picker); its members are in the partial files beside this one.
    /// </summary>
    public partial class GameTablePopupViewModel : ChangePropertyClass
    {
    }
}
