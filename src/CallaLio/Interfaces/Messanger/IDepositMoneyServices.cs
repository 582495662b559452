/*
 * Declares no members, so implementing it needs no code.
 */
namespace CallaLio.Interfaces.Messanger
{
    public interface IDepositMoneyServices
    {
    }
}
