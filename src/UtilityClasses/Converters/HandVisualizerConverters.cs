using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;

namespace RalriBex.UtilityClasses
{
    /// <summary>The winning cards of a hand (e.g. "As,Kd,Qh,Jc,Ts") and an index parameter to the image of that card; nothing past the last card.</summary>
    public class HandVisualizerWinCards : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            List<string> cards = CardCodes.Cards(value);
            int index = ConverterValues.Index(parameter);
            return cards != null && index >= 0 && index < cards.Count ? CardCodes.Image(cards[index]) : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>The winning cards of a hand and an index parameter to whether a card is at that index.</summary>
    public class HandVisualizerWinCardsVisibility : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            List<string> cards = CardCodes.Cards(value);
            int index = ConverterValues.Index(parameter);
            return cards != null && index >= 0 && index < cards.Count;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
