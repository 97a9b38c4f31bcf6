using System.Threading.Tasks;
using RalriBex.Models;

namespace RalriBex.Views.Chat
{
    /// <summary>A chat command for the game table: { "SENDCHAT", text }.</summary>
    public delegate void ChatCommandDelegate(string[] command);

    /// <summary>Adds a line to the dealer chat list.</summary>
    public delegate Task ChatAddDelegate(AdminMessage msg);
}
