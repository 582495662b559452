using System.Threading.Tasks;

namespace CallaLio.Views.CocossharpGameTable.POPUPPAGES
{
    /// <summary>
    /// Raised by a popup with a command for its table (["SEATONTABLE", email, amount, seat], ...);
    /// the table turns it into socket text.
    /// </summary>
    public delegate Task PopupCommandDelegate(params string[] objCommandParameter);
}
