/*
 * Extends the Forms Entry with seven boolean bindable properties, each false by default, which the
 * platform renderer reads to choose a look. Only IsOnlyNumbers has behaviour in this class. The
 * constructor hooks TextChanged, and the handler reverts any new text that holds a non-digit to
 * the text before the change, but only while that flag is on.
 */
using Xamarin.Forms;

namespace RalriBex.NativeControls
{
    /// <summary>An entry whose look the platform renderer picks from the flags below; IsOnlyNumbers keeps the text to digits.</summary>
    public class NativeEntry : Entry
    {
        /// <summary>
        /// Each flag defaults to false, so an entry that never sets one reads false and the
        /// renderer sees no request for that style.
        /// </summary>
        public static readonly BindableProperty IsPlaneTextBGProperty =
            BindableProperty.Create(nameof(IsPlaneTextBG), typeof(bool), typeof(NativeEntry), false);

        public static readonly BindableProperty IsCustomtPasswordProperty =
            BindableProperty.Create(nameof(IsCustomtPassword), typeof(bool), typeof(NativeEntry), false);

        public static readonly BindableProperty IsShowBGCProperty =
            BindableProperty.Create(nameof(IsShowBGC), typeof(bool), typeof(NativeEntry), false);

        public static readonly BindableProperty IsBorderlessProperty =
            BindableProperty.Create(nameof(IsBorderless), typeof(bool), typeof(NativeEntry), false);

        public static readonly BindableProperty IsLoginPassBGProperty =
            BindableProperty.Create(nameof(IsLoginPassBG), typeof(bool), typeof(NativeEntry), false);

        public static readonly BindableProperty IsPlayerEntryProperty =
            BindableProperty.Create(nameof(IsPlayerEntry), typeof(bool), typeof(NativeEntry), false);

        public static readonly BindableProperty IsOnlyNumbersProperty =
            BindableProperty.Create(nameof(IsOnlyNumbers), typeof(bool), typeof(NativeEntry), false);

        public NativeEntry()
        {
            // This is subscribed once for the entry's whole life. The handler checks IsOnlyNumbers
            // itself, so turning the flag on or off later takes effect without rewiring.
            TextChanged += OnOnlyNumbersTextChanged;
        }

        public bool IsPlaneTextBG
        {
            get => (bool)GetValue(IsPlaneTextBGProperty);
            set => SetValue(IsPlaneTextBGProperty, value);
        }

        public bool IsCustomtPassword
        {
            get => (bool)GetValue(IsCustomtPasswordProperty);
            set => SetValue(IsCustomtPasswordProperty, value);
        }

        public bool IsShowBGC
        {
            get => (bool)GetValue(IsShowBGCProperty);
            set => SetValue(IsShowBGCProperty, value);
        }

        public bool IsBorderless
        {
            get => (bool)GetValue(IsBorderlessProperty);
            set => SetValue(IsBorderlessProperty, value);
        }

        public bool IsLoginPassBG
        {
            get => (bool)GetValue(IsLoginPassBGProperty);
            set => SetValue(IsLoginPassBGProperty, value);
        }

        public bool IsPlayerEntry
        {
            get => (bool)GetValue(IsPlayerEntryProperty);
            set => SetValue(IsPlayerEntryProperty, value);
        }

        public bool IsOnlyNumbers
        {
            get => (bool)GetValue(IsOnlyNumbersProperty);
            set => SetValue(IsOnlyNumbersProperty, value);
        }

        // A number-only entry takes back any text that is not all digits.
        void OnOnlyNumbersTextChanged(object sender, TextChangedEventArgs e)
        {
            // Null or empty text always passes, so a number-only box can still be cleared. With
            // the flag off, the handler returns before looking at the text.
            if (!IsOnlyNumbers || string.IsNullOrEmpty(e.NewTextValue))
                return;

            foreach (char c in e.NewTextValue)
            {
                // Only ASCII '0' to '9' pass. A minus sign, a decimal point, a space or a
                // non-Latin digit all reject the change. For example, typing "a" after "12" gives
                // "12a", which goes back to "12".
                if (c < '0' || c > '9')
                {
                    // The whole new text is rejected, not filtered, so pasting "12a34" into "7"
                    // leaves "7" rather than "71234".
                    Text = e.OldTextValue;
                    return;
                }
            }
        }
    }
}
