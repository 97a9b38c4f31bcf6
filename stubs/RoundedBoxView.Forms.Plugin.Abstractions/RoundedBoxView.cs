// Stand-in for the RoundedBoxView.Forms.Plugin package: a BoxView with a double corner radius and a border.
using Xamarin.Forms;

namespace RoundedBoxView.Forms.Plugin.Abstractions
{
    public class RoundedBoxView : BoxView
    {
        // Declared on a marker type: the runtime XAML loader looks "CornerRadius" up on the declaring type,
        // and on RoundedBoxView it finds two (this one and BoxView's), which it rejects as ambiguous.
        public static new readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(double), typeof(CornerRadiusDeclaration), 0.0,
                propertyChanged: (b, o, n) => ((BoxView)b).CornerRadius = new CornerRadius((double)n));

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(RoundedBoxView), Color.Default);

        public static readonly BindableProperty BorderThicknessProperty =
            BindableProperty.Create(nameof(BorderThickness), typeof(int), typeof(RoundedBoxView), 0);

        public new double CornerRadius
        {
            get => (double)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public int BorderThickness
        {
            get => (int)GetValue(BorderThicknessProperty);
            set => SetValue(BorderThicknessProperty, value);
        }

        private sealed class CornerRadiusDeclaration
        {
        }
    }
}
