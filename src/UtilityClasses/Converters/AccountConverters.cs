using System;
using System.Globalization;
using Xamarin.Forms;

namespace RalriBex.UtilityClasses
{
    /// <summary>A profile picture address (or avatar image name) to its image; the default avatar when there is none.</summary>
    public class ProfileImageFromURL : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConverterValues.Image(value, "DefaultAvatar.png");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>A bank account number masked to its last four characters: "123456789" → "XXXXX6789".</summary>
    public class AccountNumberConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string number = ConverterValues.Text(value);
            return number.Length <= 4 ? number : new string('X', number.Length - 4) + number.Substring(number.Length - 4);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>A bool to its opposite, both ways.</summary>
    public class InverseBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool flag && flag);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool flag && flag);
        }
    }

    /// <summary>A session balance to its colour: green for a win, red for a loss, white when even.</summary>
    public class ReportChipsColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double balance;
            if (!ConverterValues.TryNumber(value, out balance) || balance == 0)
                return Color.White;
            return balance > 0 ? Color.FromRgb(97, 255, 0) : Color.FromRgb(245, 99, 96);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
