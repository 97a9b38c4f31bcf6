/*
 * Chooses one of two cached templates for each chat Message by IsIncoming, and builds both from
 * one factory: a horizontal row holding an avatar and a bubble, where the bubble shows the
 * time-and-name line over the wrapped text. Incoming rows align left and show the avatar; outgoing
 * rows align right, with the avatar hidden but still in the row.
 */
using RalriBex.Models;
using RalriBex.UtilityClasses;
using Xamarin.Forms;

namespace RalriBex.CustomCells
{
    /// <summary>The chat bubble of a Message: another player's on the left with the avatar, one's own on the right.</summary>
    public class MyDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Created once per selector, so every message of a kind gets the same template instance
        /// rather than a new one per call.
        /// </summary>
        readonly DataTemplate incomingTemplate = new DataTemplate(() => Bubble(true));
        readonly DataTemplate outgoingTemplate = new DataTemplate(() => Bubble(false));

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            return ((Message)item).IsIncoming ? incomingTemplate : outgoingTemplate;
        }

        static ViewCell Bubble(bool incoming)
        {
            var avatar = new Image { WidthRequest = 35, HeightRequest = 35, VerticalOptions = LayoutOptions.Start, IsVisible = incoming };
            // The avatar URL goes through ProfileImageFromURL to become the image source.
            avatar.SetBinding(Image.SourceProperty, new Binding(nameof(Message.PlayerAvatar), converter: new ProfileImageFromURL()));

            var time = new Label { FontSize = 10, TextColor = Color.FromHex("#B9B9B9") };
            time.SetBinding(Label.TextProperty, nameof(Message.TimeNPlayerName));
            var text = new Label { LineBreakMode = LineBreakMode.WordWrap };
            text.SetBinding(Label.TextProperty, nameof(Message.Text));
            // Font size and colour come from the message itself, so each message can carry its
            // own.
            text.SetBinding(Label.FontSizeProperty, nameof(Message.ChatFontSize));
            text.SetBinding(Label.TextColorProperty, nameof(Message.PlayerChatColor));

            var bubble = new StackLayout
            {
                Spacing = 2,
                Padding = new Thickness(8, 4),
                BackgroundColor = Color.FromHex(incoming ? "#2E2E2E" : "#1E4E79"),
                HorizontalOptions = incoming ? LayoutOptions.Start : LayoutOptions.End,
                Children = { time, text }
            };
            var row = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(5, 3),
                HorizontalOptions = incoming ? LayoutOptions.Start : LayoutOptions.End,
                Children = { avatar, bubble }
            };
            return new ViewCell { View = row };
        }
    }
}
