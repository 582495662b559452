using System.Threading.Tasks;

namespace CallaLio.Views.Lobby
{
    /// <summary>PasswordProtectedPanel's answer: whether the typed password was right.</summary>
    public delegate Task ProtectedTableCommandDelegate(bool isPasswordOk);
}
