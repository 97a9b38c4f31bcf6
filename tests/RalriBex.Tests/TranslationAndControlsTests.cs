using System;
using System.Globalization;
using System.IO;
using RalriBex.LanguageHelpers;
using RalriBex.NativeControls;
using RalriBex.Views.ActionButton;
using TouchEffect.Enums;
using Xamarin.Forms.Xaml;
using Xunit;

namespace RalriBex.Tests
{
    public class TranslationAndControlsTests
    {
        static TranslationAndControlsTests()
        {
            Environment.SetEnvironmentVariable("RALRIBEX_DATA", Path.Combine(Path.GetTempPath(), "ralribex-tests"));
        }

        static string Translate(string key) => (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);

        [Fact]
        public void A_culture_without_texts_falls_back_to_English_and_an_unknown_key_shows_itself()
        {
            Phone.Phone.Boot(() => new App());
            Phone.Phone.Run(() =>
            {
                CultureInfo before = CultureInfo.CurrentUICulture;
                try
                {
                    CultureInfo.CurrentUICulture = new CultureInfo("hi");
                    Assert.Equal("Close App", Translate("lblCloseAppHeader"));
                    Assert.Equal("lblNoSuchKey", Translate("lblNoSuchKey"));
                }
                finally
                {
                    CultureInfo.CurrentUICulture = before;
                }
            });
        }

        [Fact]
        public void SubmitImage_completes_only_while_enabled()
        {
            Phone.Phone.Boot(() => new App());
            Phone.Phone.Run(() =>
            {
                int completed = 0;
                var submitImage = new SubmitImage { IsEnabled = false };
                submitImage.Completed += (sender, args) => completed++;

                submitImage.HandleTouch(TouchStatus.Started);
                submitImage.HandleTouch(TouchStatus.Completed);
                Assert.Equal(0, completed);

                submitImage.IsEnabled = true;
                submitImage.HandleTouch(TouchStatus.Started);
                submitImage.HandleTouch(TouchStatus.Completed);
                Assert.Equal(1, completed);
            });
        }

        [Fact]
        public void A_number_only_entry_takes_back_text_that_is_not_digits()
        {
            Phone.Phone.Boot(() => new App());
            Phone.Phone.Run(() =>
            {
                var entry = new NativeEntry();
                entry.SetValue(NativeEntry.IsOnlyNumbersProperty, true);
                entry.Text = "1234";
                entry.Text = "1234a";
                Assert.Equal("1234", entry.Text);
            });
        }
    }
}
