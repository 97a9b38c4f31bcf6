/*
 * Checks the app's value converters by applying each through a real Xamarin.Forms binding on a
 * fresh Label or Image, so converter parameters and StringFormat run as they do on the pages. The
 * constructor boots the App first, because several converters are fetched by key from
 * Application.Current.Resources. Every binding is evaluated inside Phone.Phone.Run. Text and
 * ImageFile narrow the bound result to a string or an image file name. Local turns the expected
 * decimal strings into the current culture's form.
 */
using System;
using System.Globalization;
using RalriBex.Models.Helper;
using RalriBex.UtilityClasses;
using Xamarin.Forms;
using Xunit;

namespace RalriBex.Tests
{
    /// <summary>The value converters, bound the way the pages bind them.</summary>
    public class ConverterTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test method, so Boot runs before every fact.
        /// </summary>
        public ConverterTests()
        {
            Phone.Phone.Boot(() => new App());
        }

        /// <summary>
        /// The cast fails if the resource under that key is not an IValueConverter.
        /// </summary>
        static IValueConverter AppConverter(string key)
        {
            return (IValueConverter)Application.Current.Resources[key];
        }

        /// <summary>
        /// Goes through SetBinding and GetValue rather than calling Convert directly, so the
        /// binding's StringFormat step runs after the converter. The anonymous object supplies the
        /// "Value" path.
        /// </summary>
        static object Bound(BindableProperty property, object value, IValueConverter converter, object parameter = null, string format = null)
        {
            return Phone.Phone.Run(() =>
            {
                // Text and text-colour bindings need a Label. Every other property, including
                // IsVisible and Source, is hosted on an Image.
                BindableObject view = property == Label.TextProperty || property == Label.TextColorProperty ? new Label() : (BindableObject)new Image();
                view.BindingContext = new { Value = value };
                // StringFormat is applied to the converter's output. A number output can still be
                // rounded by "{0:0.##}", while a string output is only placed into {0}.
                view.SetBinding(property, new Binding("Value", converter: converter, converterParameter: parameter, stringFormat: format));
                return view.GetValue(property);
            });
        }

        static string Text(object value, IValueConverter converter, string format = null, object parameter = null)
        {
            return (string)Bound(Label.TextProperty, value, converter, parameter, format);
        }

        /// <summary>Numbers and dates are written in the device's format culture.</summary>
        static string Local(string invariantNumber)
        {
            // Expected values are written with '.', which is swapped for the culture's separator.
            // For example, "1.5K" becomes "1,5K" under a comma culture. Values without a dot, such
            // as "1M", need no call.
            return invariantNumber.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
        }

        static string ImageFile(object value, IValueConverter converter, object parameter = null)
        {
            // A null source, or a non-file source such as UriImageSource, becomes null through the
            // 'as' cast. This is how the tests assert that no image is shown.
            return (Bound(Image.SourceProperty, value, converter, parameter) as FileImageSource)?.File;
        }

        [Fact]
        public void Big_numbers_are_shortened_to_K_M_B()
        {
            var kmb = AppConverter("BigNumberToKMBConverter");
            // Below 1000 the number stays a number, so the hand history's "{0:0.##}" still applies.
            Assert.Equal(Local("250.46"), Text(250.456, kmb, "{0:0.##}"));
            // Each side of the slash-separated string is shortened on its own: 500 stays, while
            // 1000 becomes 1K.
            Assert.Equal("Blinds : 500/1K", Text("500/1000", kmb, "Blinds : {0}"));
            Assert.Equal(Local("1.5K"), Text(1500, kmb));
            Assert.Equal(Local("1.23M"), Text("1234567", kmb));
            // 999999 is expected as "1M", not "1000K". The value rounds up into the next unit.
            Assert.Equal("1M", Text(999999d, kmb));
            Assert.Equal("3B", Text(3000000000L, kmb));
        }

        [Fact]
        public void Server_times_in_UTC_are_shown_in_device_time()
        {
            // The expected text is derived from the same instant through ToLocalTime and the
            // current culture, so the assertions hold in any device time zone.
            DateTime local = new DateTime(2024, 3, 15, 18, 30, 0, DateTimeKind.Utc).ToLocalTime();
            CultureInfo culture = CultureInfo.CurrentCulture;

            // The string form of the time is read as UTC and shown in the device's time.
            Assert.Equal(local.ToString("dd MMM yyyy hh:mm tt", culture), Text("2024-03-15 18:30:00", AppConverter("UTCTimeConverter")));
            // This converter takes a DateTime of unspecified kind and still treats it as UTC. Its
            // text then goes through the "Start time:{0}" format.
            Assert.Equal("Start time:" + local.ToString("dd MMM yyyy hh:mm tt", culture),
                Text(new DateTime(2024, 3, 15, 18, 30, 0), new UTCDateTimeToDeviceDateTimeConverterClubMTT(), "Start time:{0}"));
            // The cashier history formats the local DateTime itself.
            Assert.Equal(local.ToString("MMM dd, yyyy - hh\\:mm tt", culture),
                Text("2024-03-15T18:30:00Z", AppConverter("utcdateTimeToDateConverter"), "{0:MMM dd, yyyy - hh\\:mm tt}"));
            // Career reports show the date only.
            Assert.Equal(new DateTime(2024, 3, 15).ToString("dd MMM yyyy", culture), Text("2024-03-15 18:30:00", AppConverter("ReportDateAndTime"), parameter: "Date"));
        }

        [Fact]
        public void Card_codes_become_card_images()
        {
            var card = new CardConverter();
            // Codes map to lowercase file names. "10" is written as 't', so "10h" gives
            // card_th.png.
            Assert.Equal("card_as.png", ImageFile("As", card));
            Assert.Equal("card_th.png", ImageFile("10h", card));
            // An empty code produces no file image.
            Assert.Null(ImageFile("", card));

            // A street's board cards, one image per index; a hand-strength text shows no cards but the text.
            var faceCards = new HandHistoryFaceCards();
            // The parameter is a zero-based index into the comma-separated list. Index 2 is "Qh",
            // and index 3 is past the end, so it gives no image.
            Assert.Equal("card_qh.png", ImageFile("As,Kd,Qh", faceCards, "2"));
            Assert.Null(ImageFile("As,Kd,Qh", faceCards, "3"));
            Assert.Null(ImageFile("Two Pair", faceCards, "0"));
            // The strength converter is the visibility counterpart: it shows hand-strength text
            // and hides a card string.
            Assert.Equal(true, Bound(VisualElement.IsVisibleProperty, "Two Pair", new HandHistoryHandStrength()));
            Assert.Equal(false, Bound(VisualElement.IsVisibleProperty, "AsKd", new HandHistoryHandStrength()));

            // The hand visualizer's winning cards, with a card shown only where there is one.
            Assert.Equal("card_2c.png", ImageFile("Ah Kh 2c", AppConverter("HHFaceCards"), "2"));
            // A space-separated list of three cards has nothing at index 3, so the slot is hidden.
            Assert.Equal(false, Bound(VisualElement.IsVisibleProperty, "Ah Kh 2c", AppConverter("HHFaceCardsVisibility"), "3"));
        }

        [Fact]
        public void Game_id_gives_the_game_type_icon()
        {
            var icon = new GameIDToGameTypeIconConverter();
            // Both a numeric id and a short game code resolve to an icon. An unknown id gives no
            // image.
            Assert.Equal("GameTypeTexas.png", ImageFile(1, icon));
            Assert.Equal("GameTypeOmaha.png", ImageFile("OH", icon));
            Assert.Null(ImageFile(99, icon));
        }

        [Fact]
        public void Tournament_status_gives_the_status_icon()
        {
            var status = new TournamentsStatusConverterTournament();
            Assert.Equal("TourneyStatusLateReg.png", ImageFile("Late Registration", status));
            Assert.Equal("TourneyStatusRegistering.png", ImageFile("Registering", status));
            Assert.Equal("TourneyStatusRunning.png", ImageFile("Running", status));
            // An empty status gives no icon.
            Assert.Null(ImageFile("", status));
        }

        [Fact]
        public void Profile_picture_comes_from_its_address_or_the_default()
        {
            var profile = AppConverter("SetProfileImage");
            // An http address becomes a UriImageSource. A bare name stays a file image exactly as
            // given, without ".png" added. An empty value falls back to DefaultAvatar.png.
            var web = Bound(Image.SourceProperty, "http://127.0.0.1:5080/avatars/101.png", profile) as UriImageSource;
            Assert.Equal("http://127.0.0.1:5080/avatars/101.png", web.Uri.ToString());
            Assert.Equal("avatar3", ImageFile("avatar3", profile));
            Assert.Equal("DefaultAvatar.png", ImageFile("", profile));
        }

        [Fact]
        public void Hand_history_streets_and_colours()
        {
            // The numeric street "1" is named Flop, while a street already given as a name passes
            // through unchanged.
            Assert.Equal("Flop", Text("1", new HandHistoryGameStatus()));
            Assert.Equal("River", Text("River", new HandHistoryGameStatus()));
            // With parameter "0", the preflop street "0" hides the row, and a named later street
            // shows it.
            Assert.Equal(false, Bound(VisualElement.IsVisibleProperty, "0", new HandHistoryHidePreflop(), "0"));
            Assert.Equal(true, Bound(VisualElement.IsVisibleProperty, "TURN", new HandHistoryHidePreflop(), "0"));

            // Winner text gets a yellow tone, and any other action stays white.
            Assert.Equal(Color.FromRgb(240, 240, 30), Bound(Label.TextColorProperty, "WIN", new HandHistoryWinnerText()));
            Assert.Equal(Color.White, Bound(Label.TextColorProperty, "FOLD", new HandHistoryWinnerText()));
            // A negative report amount is coloured with the red tone. The tournament-name
            // converter parses a hex colour string.
            Assert.Equal(Color.FromRgb(245, 99, 96), Bound(Label.TextColorProperty, -12.5, AppConverter("ReportChipsColor")));
            Assert.Equal(Color.Red, Bound(Label.TextColorProperty, "#FF0000", AppConverter("TourneyNameColor")));
        }
    }
}
