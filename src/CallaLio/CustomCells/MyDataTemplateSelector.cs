/*
 * Builds two row templates once and picks one for each chat item by IsIncoming. Both rows share
 * one layout and differ only in horizontal alignment.
 */
using CallaLio.Models;
using Xamarin.Forms;

namespace CallaLio.CustomCells
{
    /// <summary>
    /// The chat's rows: another player's message on the left with the name and time, the
    /// player's own on the right.
    /// </summary>
    public class MyDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Kept in fields so that every call returns one of the same two instances instead of a new
        /// template.
        /// </summary>
        readonly DataTemplate incoming = Row(LayoutOptions.Start);
        readonly DataTemplate outgoing = Row(LayoutOptions.End);

        /// <summary>
        /// Any item that is not a Message, null included, gets the outgoing, right-aligned row.
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container) =>
            item is Message message && message.IsIncoming ? incoming : outgoing;

        static DataTemplate Row(LayoutOptions side) => new DataTemplate(() =>
        {
            // The time-and-name line sits above the text, and side aligns both labels.
            var time = new Label { TextColor = Color.Gray, FontSize = 10, HorizontalOptions = side };
            time.SetBinding(Label.TextProperty, nameof(Message.TimeNPlayerName));
            var text = new Label { TextColor = Color.White, HorizontalOptions = side };
            text.SetBinding(Label.TextProperty, nameof(Message.Text));
            text.SetBinding(Label.TextColorProperty, nameof(Message.PlayerChatColor));
            return new ViewCell { View = new StackLayout { Padding = new Thickness(5, 2), Spacing = 0, Children = { time, text } } };
        });
    }
}
