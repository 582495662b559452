using System.Threading.Tasks;
using CallaLio.Models;

namespace CallaLio.Views.Chat
{
    /// <summary>A chat box command for its table: {"SENDCHAT", text}.</summary>
    public delegate void ChatCommandDelegate(string[] cmdArray);

    /// <summary>A line for the chat's Dealer tab.</summary>
    public delegate Task ChatAddDelegate(AdminMessage aMessage);
}
