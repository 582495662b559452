/*
 * An empty class with no members, so instances carry no data.
 */
namespace CallaLio.Models
{
    public class BankDetails
    {
    }
}
