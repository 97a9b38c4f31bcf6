using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;

namespace RalriBex.UtilityClasses
{
    /// <summary>Reading of bound values shared by the converters.</summary>
    internal static class ConverterValues
    {
        internal static string Text(object value)
        {
            return value == null ? "" : Convert.ToString(value, CultureInfo.InvariantCulture).Trim();
        }

        /// <summary>Upper-case text without spaces, '-' and '_': "All-In" and "ALL_IN" both give "ALLIN".</summary>
        internal static string Key(object value)
        {
            return Text(value).Replace(" ", "").Replace("-", "").Replace("_", "").ToUpperInvariant();
        }

        internal static bool TryNumber(object value, out double number)
        {
            number = 0;
            if (value == null || value is bool)
                return false;
            if (value is string text)
                return double.TryParse(text.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out number);
            if (value is IConvertible)
            {
                try { number = Convert.ToDouble(value, CultureInfo.InvariantCulture); return true; }
                catch (Exception) { return false; }
            }
            return false;
        }

        /// <summary>A flag from a bool, a count (non-zero is true) or text ("true", "yes", "y", "1").</summary>
        internal static bool IsTrue(object value)
        {
            if (value is bool flag)
                return flag;
            double number;
            if (TryNumber(value, out number))
                return number != 0;
            string key = Key(value);
            return key == "TRUE" || key == "YES" || key == "Y";
        }

        internal static int Index(object parameter)
        {
            double number;
            return TryNumber(parameter, out number) ? (int)number : 0;
        }

        /// <summary>A date from a DateTime, DateTimeOffset or text. With fromUtc, a time without a zone is taken as UTC and turned into device time.</summary>
        internal static bool TryDate(object value, bool fromUtc, out DateTime date)
        {
            date = default(DateTime);
            if (value is DateTime dateTime)
                date = dateTime;
            else if (value is DateTimeOffset offset)
                date = fromUtc ? offset.UtcDateTime : offset.DateTime;
            else
            {
                string text = Text(value);
                DateTimeStyles styles = fromUtc ? DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal : DateTimeStyles.None;
                if (text == "" || !(DateTime.TryParse(text, CultureInfo.InvariantCulture, styles, out date)
                    || DateTime.TryParse(text, CultureInfo.CurrentCulture, styles, out date)))
                    return false;
            }
            if (fromUtc && date.Kind != DateTimeKind.Local)
                date = DateTime.SpecifyKind(date, DateTimeKind.Utc).ToLocalTime();
            return true;
        }

        /// <summary>An image from a web address, or from the file name the text holds; the default image when empty.</summary>
        internal static ImageSource Image(object value, string defaultImage)
        {
            if (value is ImageSource source)
                return source;
            string text = Text(value);
            if (text == "")
                return defaultImage == null ? null : ImageSource.FromFile(defaultImage);
            Uri uri;
            if (Uri.TryCreate(text, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                return new UriImageSource { Uri = uri, CachingEnabled = true };
            return ImageSource.FromFile(text);
        }

        internal static ImageSource Image(IDictionary<string, string> images, object value)
        {
            string file;
            return images.TryGetValue(Key(value), out file) ? ImageSource.FromFile(file) : null;
        }
    }
}
