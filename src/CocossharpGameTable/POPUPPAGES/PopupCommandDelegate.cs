using System.Threading.Tasks;

namespace CallaLio.Views.CocossharpGameTable.POPUPPAGES
{
    /// <summary>
    /// A popup's command for its table: the command name, then its values.
    /// </summary>
    public delegate Task PopupCommandDelegate(params string[] objCommandParameter);
}
