using System.Collections;
using System.Collections.Generic;
using Xamarin.Forms;

namespace RalriBex.UtilityClasses
{
    /// <summary>
    /// Card codes as the hand history sends them: a rank (2-9, T or 10, J, Q, K, A) and a suit
    /// (c, d, h, s) in either case, e.g. "As", "Td", "10h". A list of cards is separated by commas,
    /// spaces, ';' or '|', or written together ("AsKd"). The image of a card is "card_" with the
    /// rank and suit in lower case ("card_as.png", "card_td.png").
    /// </summary>
    internal static class CardCodes
    {
        const string Ranks = "23456789TJQKA";
        const string Suits = "CDHS";

        internal static ImageSource Image(string card)
        {
            return card == null ? null : ImageSource.FromFile("card_" + card.ToLowerInvariant() + ".png");
        }

        /// <summary>One card in its short form ("AS", "TD"), or null when the text is not a card.</summary>
        internal static string Card(object value)
        {
            List<string> cards = Cards(value);
            return cards != null && cards.Count == 1 ? cards[0] : null;
        }

        /// <summary>The cards in the value (text or a list), or null when it holds anything else.</summary>
        internal static List<string> Cards(object value)
        {
            var cards = new List<string>();
            IEnumerable items = value is string || value == null ? new[] { value } : value as IEnumerable ?? new[] { value };
            foreach (object item in items)
            {
                string text = ConverterValues.Text(item).ToUpperInvariant();
                foreach (string token in text.Split(new[] { ',', ' ', ';', '|' }, System.StringSplitOptions.RemoveEmptyEntries))
                {
                    int i = 0;
                    while (i < token.Length)
                    {
                        bool ten = string.CompareOrdinal(token, i, "10", 0, 2) == 0;
                        char rank = ten ? 'T' : token[i];
                        i += ten ? 2 : 1;
                        if (Ranks.IndexOf(rank) < 0 || i >= token.Length || Suits.IndexOf(token[i]) < 0)
                            return null;
                        cards.Add(rank.ToString() + token[i]);
                        i++;
                    }
                }
            }
            return cards.Count > 0 ? cards : null;
        }
    }
}
