using System;
using System.Globalization;
using Xamarin.Forms;

namespace RalriBex.UtilityClasses
{
    /// <summary>
    /// A UTC time from the server (DateTime or text) to the device's local date and time, as text
    /// "dd MMM yyyy hh:mm tt" (tournament start, withdraw date). Text that is not a date is shown as it is.
    /// Dates here are written in the device's format culture, like the StringFormat dates of the pages.
    /// </summary>
    public class UTCDateTimeToDeviceDateTimeConverterClubMTT : IValueConverter
    {
        const string Format = "dd MMM yyyy hh:mm tt";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime local;
            if (!ConverterValues.TryDate(value, true, out local))
                return ConverterValues.Text(value);
            return local.ToString(Format, CultureInfo.CurrentCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>A UTC time (DateTime or text) to the device's local DateTime, which the binding's StringFormat then formats.</summary>
    public class UtcDateTimeToDateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime local;
            return ConverterValues.TryDate(value, true, out local) ? local : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>A date and time (DateTime or text) to its date only, "dd MMM yyyy".</summary>
    public class DateTimeToDateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime date;
            if (!ConverterValues.TryDate(value, false, out date))
                return ConverterValues.Text(value);
            return date.ToString("dd MMM yyyy", CultureInfo.CurrentCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>A report's date and time to text: parameter "Date" gives the date only, "Time" the time only, anything else both.</summary>
    public class ReportDateAndTime : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime date;
            if (!ConverterValues.TryDate(value, false, out date))
                return ConverterValues.Text(value);
            string part = ConverterValues.Key(parameter);
            string format = part == "DATE" ? "dd MMM yyyy" : part == "TIME" ? "hh:mm tt" : "dd MMM yyyy hh:mm tt";
            return date.ToString(format, CultureInfo.CurrentCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
