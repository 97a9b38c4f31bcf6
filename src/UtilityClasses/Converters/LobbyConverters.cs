using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace RalriBex.UtilityClasses
{
    /// <summary>
    /// Chips and blinds in short form: 1500 → "1.5K", 2000000 → "2M", 3000000000 → "3B", with up
    /// to two decimals. Below 1000 the value is returned as it is, so the binding's StringFormat
    /// still formats a number. Text such as "500/1000" (blinds, min/max buy-in) is shortened part
    /// by part: "500/1K". Numbers are written in the device's format culture, as the binding's
    /// StringFormat writes the small ones (Xamarin.Forms hands converters the UI culture instead).
    /// </summary>
    public class BigNumberToKMBConverter : IValueConverter
    {
        static readonly string[] Units = { "K", "M", "B" };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string text)
                return string.Join("/", text.Split('/').Select(part => Shorten(part, part, culture)));
            return Shorten(value, value, culture);
        }

        static object Shorten(object value, object unchanged, CultureInfo culture)
        {
            double number;
            if (!ConverterValues.TryNumber(value, out number) || Math.Abs(number) < 1000)
                return unchanged;
            int unit = Math.Abs(number) >= 1e9 ? 2 : Math.Abs(number) >= 1e6 ? 1 : 0;
            double shortNumber = Math.Round(number / Math.Pow(1000, unit + 1), 2, MidpointRounding.AwayFromZero);
            // 999999 rounds to 1000K; it is shown as 1M.
            if (Math.Abs(shortNumber) >= 1000 && unit < 2)
            {
                unit++;
                shortNumber = Math.Round(number / Math.Pow(1000, unit + 1), 2, MidpointRounding.AwayFromZero);
            }
            return shortNumber.ToString("0.##", CultureInfo.CurrentCulture) + Units[unit];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>The colour code of a table or tournament name ("#FF8800", "FF8800" or a colour name) to its Color; white when empty or unknown.</summary>
    public class GameLobbyColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Color color)
                return color;
            string code = ConverterValues.Text(value);
            if (code == "")
                return Color.White;
            try
            {
                return new ColorTypeConverter().ConvertFromInvariantString(code);
            }
            catch (Exception)
            {
                Color hex = Color.FromHex(code);
                return hex == Color.Default ? Color.White : hex;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// The game id of a lobby row to its game-type icon. The ids follow the lobby's game-type tabs:
    /// 1 Texas Hold'em, 2 Omaha, 3 Omaha Hi-Lo, 4 5-card, 5 6-card and 6 7-card Omaha; the tab
    /// codes (TX, OH, HILO, 5CARD, 6CARD, 7CARD) are taken as well.
    /// </summary>
    public class GameIDToGameTypeIconConverter : IValueConverter
    {
        static readonly Dictionary<string, string> Icons = new Dictionary<string, string>
        {
            { "1", "GameTypeTexas.png" }, { "TX", "GameTypeTexas.png" }, { "TEXAS", "GameTypeTexas.png" },
            { "2", "GameTypeOmaha.png" }, { "OH", "GameTypeOmaha.png" }, { "PLO", "GameTypeOmaha.png" },
            { "3", "GameTypeHiLo.png" }, { "HILO", "GameTypeHiLo.png" },
            { "4", "GameType5Card.png" }, { "5CARD", "GameType5Card.png" },
            { "5", "GameType6Card.png" }, { "6CARD", "GameType6Card.png" },
            { "6", "GameType7Card.png" }, { "7CARD", "GameType7Card.png" }
        };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConverterValues.Image(Icons, value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>A VIP level (1, 2, …) to its star image "VIPStar1.png", …; nothing for level 0.</summary>
    public class VIPStarImgConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double level;
            if (!ConverterValues.TryNumber(value, out level) || level < 1)
                return null;
            return ImageSource.FromFile("VIPStar" + (int)level + ".png");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// An entry of an image dictionary (such as AnimationCLS.ObjDefaultAvatar) to its image; with a
    /// dictionary and a key as parameter, the image under that key. Image names become file images.
    /// </summary>
    public class ConverterDict2Img : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object image = value;
            if (value is IDictionary dictionary)
                image = parameter != null && dictionary.Contains(parameter) ? dictionary[parameter] : null;
            else if (value is DictionaryEntry entry)
                image = entry.Value;
            else if (value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(KeyValuePair<,>))
                image = value.GetType().GetProperty("Value").GetValue(value);
            return ConverterValues.Image(image, null);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
