using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;

namespace RalriBex.UtilityClasses
{
    /// <summary>The ReBuys / AddOns value of a tournament to the visibility of its R / A sign: shown when rebuys or add-ons are allowed (true, or a count above 0).</summary>
    public class ConvertTourmentRImage : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConverterValues.IsTrue(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>The late-registration value of a tournament to the visibility of its late-registration sign.</summary>
    public class ConvertTourmentLateImage : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConverterValues.IsTrue(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>IsSTT to the visibility of the start time: a sit-and-go starts when it fills, so only scheduled tournaments show one.</summary>
    public class StartTimeVisibility : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !ConverterValues.IsTrue(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>The header image address of a tournament card to its image; the default header when there is none.</summary>
    public class TourneyListHeaderImageFromURL : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConverterValues.Image(value, "TourneyHeaderDefault.png");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// The status text of a tournament to its status icon: registering, late registration, running,
    /// completed, cancelled or announced. Unknown statuses show no icon.
    /// </summary>
    public class TournamentsStatusConverterTournament : IValueConverter
    {
        // Checked in this order: "Late Registration" also holds "REGIST".
        static readonly KeyValuePair<string, string>[] Icons =
        {
            new KeyValuePair<string, string>("LATE", "TourneyStatusLateReg.png"),
            new KeyValuePair<string, string>("REGIST", "TourneyStatusRegistering.png"),
            new KeyValuePair<string, string>("RUNNING", "TourneyStatusRunning.png"),
            new KeyValuePair<string, string>("COMPLET", "TourneyStatusCompleted.png"),
            new KeyValuePair<string, string>("FINISH", "TourneyStatusCompleted.png"),
            new KeyValuePair<string, string>("CANCEL", "TourneyStatusCancelled.png"),
            new KeyValuePair<string, string>("ANNOUNCE", "TourneyStatusAnnounced.png")
        };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string status = ConverterValues.Key(value);
            foreach (var icon in Icons)
            {
                if (status.Contains(icon.Key))
                    return ImageSource.FromFile(icon.Value);
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>The chips of a player in the tournament details list to the colour of his name: gold while he holds chips, white once he is out.</summary>
    public class TournamentWinnerText : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double chips;
            return ConverterValues.TryNumber(value, out chips) && chips > 0 ? Color.Gold : Color.White;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
