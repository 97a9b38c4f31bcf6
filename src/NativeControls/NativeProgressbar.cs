using Xamarin.Forms;

namespace RalriBex.NativeControls
{
    /// <summary>A bar filled ProgressValue out of MaxValue (seats taken at a table), drawn by the platform renderer.</summary>
    public class NativeProgressbar : View
    {
        public static readonly BindableProperty MaxValueProperty =
            BindableProperty.Create(nameof(MaxValue), typeof(double), typeof(NativeProgressbar), 0d);

        public static readonly BindableProperty ProgressValueProperty =
            BindableProperty.Create(nameof(ProgressValue), typeof(double), typeof(NativeProgressbar), 0d);

        public double MaxValue
        {
            get => (double)GetValue(MaxValueProperty);
            set => SetValue(MaxValueProperty, value);
        }

        public double ProgressValue
        {
            get => (double)GetValue(ProgressValueProperty);
            set => SetValue(ProgressValueProperty, value);
        }
    }
}
