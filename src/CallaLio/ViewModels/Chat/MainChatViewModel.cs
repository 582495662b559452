/*
 * Holds the table chat's state: two message collections, the outgoing text set through
 * SetProperty, and two plain string settings for font size and player colour.
 */
using System.Collections.ObjectModel;
using CallaLio.Models;

namespace CallaLio.ViewModels.Chat
{
    /// <summary>The table chat: the Player and Dealer tabs and the text being typed.</summary>
    public class MainChatViewModel : ChangePropertyClass
    {
        /// <summary>
        /// Get-only and created once, so bindings always see the same instance; messages are added
        /// to it rather than replacing it.
        /// </summary>
        public ObservableCollection<Message> Messages { get; } = new ObservableCollection<Message>();

        public ObservableCollection<AdminMessage> AdminMessages { get; } = new ObservableCollection<AdminMessage>();

        string _OutGoingText = string.Empty;
        public string OutGoingText
        {
            get => _OutGoingText;
            set => SetProperty(ref _OutGoingText, value);
        }

        public string ChatFontSize { get; set; }

        public string PlayerChatColor { get; set; }
    }
}
