using System;
using System.Collections.Generic;
using System.Globalization;
using RalriBex.UtilityClasses;
using Xamarin.Forms;

namespace RalriBex.Models.Helper
{
    /// <summary>A table card code ("As", "Td", "10h") to its card image; nothing for an empty or unknown code.</summary>
    public class CardConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return CardCodes.Image(CardCodes.Card(value));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>A number to a flag: true when it is not 0.</summary>
    public class IntToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double number;
            return ConverterValues.TryNumber(value, out number) && number != 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>A player's action in a hand to whether he showed his cards: a show or a win at the showdown.</summary>
    public class ShowdownView : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string action = ConverterValues.Key(value);
            return action.StartsWith("SHOW") || HandHistoryWinnerText.IsWin(action);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// The streets of a hand, by the GameStatus the server sends: its number (0 preflop … 4
    /// showdown) or its name.
    /// </summary>
    internal static class HandStreets
    {
        static readonly string[] Names = { "Preflop", "Flop", "Turn", "River", "Showdown" };

        internal static int Index(object status)
        {
            double number;
            if (ConverterValues.TryNumber(status, out number))
                return (int)number;
            string key = ConverterValues.Key(status);
            return Array.FindIndex(Names, name => name.ToUpperInvariant() == key);
        }

        internal static string Name(object status)
        {
            int index = Index(status);
            return index >= 0 && index < Names.Length ? Names[index] : ConverterValues.Text(status);
        }
    }

    /// <summary>GameStatus to the street name shown above its actions: "Preflop", "Flop", "Turn", "River", "Showdown".</summary>
    public class HandHistoryGameStatus : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return HandStreets.Name(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>GameStatus to visibility: false on the street the parameter names ("0", preflop), true on the others.</summary>
    public class HandHistoryHidePreflop : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return HandStreets.Index(value) != HandStreets.Index(parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>ActionValues (the board cards of a street, e.g. "As,Kd,Qh") and an index parameter to the image of that card; nothing when there is no card there or the value is a hand-strength text.</summary>
    public class HandHistoryFaceCards : HandVisualizerWinCards
    {
    }

    /// <summary>ActionValues to whether it is a hand-strength text ("Two Pair, Aces and Kings"): not empty and not cards.</summary>
    public class HandHistoryHandStrength : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConverterValues.Text(value) != "" && CardCodes.Cards(value) == null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>A player's position in the hand to its marker: dealer button, small blind or big blind; nothing for other seats.</summary>
    public class HandHistoryPlayerPosition : IValueConverter
    {
        static readonly Dictionary<string, string> Icons = new Dictionary<string, string>
        {
            { "D", "HH_Dealer.png" }, { "DEALER", "HH_Dealer.png" }, { "BTN", "HH_Dealer.png" }, { "BUTTON", "HH_Dealer.png" },
            { "SB", "HH_SmallBlind.png" }, { "SMALLBLIND", "HH_SmallBlind.png" },
            { "BB", "HH_BigBlind.png" }, { "BIGBLIND", "HH_BigBlind.png" }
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

    /// <summary>A player's action (FOLD, CHECK, CALL, BET, RAISE, ALLIN, a win) to its icon; nothing for other entries.</summary>
    public class HandHistoryPlayerAction : IValueConverter
    {
        static readonly Dictionary<string, string> Icons = new Dictionary<string, string>
        {
            { "FOLD", "HH_Fold.png" }, { "CHECK", "HH_Check.png" }, { "CALL", "HH_Call.png" },
            { "BET", "HH_Bet.png" }, { "RAISE", "HH_Raise.png" }, { "ALLIN", "HH_AllIn.png" }
        };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (HandHistoryWinnerText.IsWin(ConverterValues.Key(value)))
                return ImageSource.FromFile("HH_Win.png");
            return ConverterValues.Image(Icons, value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>A player's action to the colour of his row: yellow for the winner of the pot, white otherwise.</summary>
    public class HandHistoryWinnerText : IValueConverter
    {
        internal static bool IsWin(string action)
        {
            return action.StartsWith("WIN") || action == "WON";
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return IsWin(ConverterValues.Key(value)) ? Color.FromRgb(240, 240, 30) : Color.White;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>The hand's start time from the server (UTC) to device-local text, as the other server times are shown.</summary>
    public class HandHistoryStartDate : UTCDateTimeToDeviceDateTimeConverterClubMTT
    {
    }
}
