using CallaLio.Models;

namespace CallaLio.ViewModels.CommanPages
{
    /// <summary>
    /// The view model of the shared popups.
    /// </summary>
    public class CommonPagesViewModel : ChangePropertyClass
    {
    }
}
