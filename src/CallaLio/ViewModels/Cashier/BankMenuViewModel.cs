/*
 * Declares an empty view model class with no members or behaviour.
 */
namespace CallaLio.ViewModels.Cashier
{
    public class BankMenuViewModel
    {
    }
}
