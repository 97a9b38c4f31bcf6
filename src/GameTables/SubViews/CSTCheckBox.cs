/*
 * A horizontal row holding a 25x25 image and a white caption label. The label's text is bound to
 * CheckText on this view. The IsChecked property-changed callback swaps the image between
 * "CheckBox1" and "CheckBox2". A tap anywhere on the row flips IsChecked, which redraws the image
 * first, and then reports the new state.
 */
using System;
using Xamarin.Forms;

namespace RalriBex.Views.GameTables.SubViews
{
    /// <summary>A check box with a caption; a tap toggles it and raises OnCheckedChanged with CheckID and the new state.</summary>
    public class CSTCheckBox : StackLayout
    {
        public static readonly BindableProperty CheckTextProperty =
            BindableProperty.Create(nameof(CheckText), typeof(string), typeof(CSTCheckBox));

        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CSTCheckBox), false,
                propertyChanged: (b, o, n) => ((CSTCheckBox)b).checkImage.Source = (bool)n ? "CheckBox2" : "CheckBox1");

        readonly Image checkImage = new Image { Source = "CheckBox1", WidthRequest = 25, HeightRequest = 25, VerticalOptions = LayoutOptions.Center };

        public event Action<string, bool> OnCheckedChanged;

        public CSTCheckBox()
        {
            Orientation = StackOrientation.Horizontal;
            var caption = new Label { TextColor = Color.White, VerticalOptions = LayoutOptions.Center };
            caption.SetBinding(Label.TextProperty, new Binding(nameof(CheckText), source: this));
            Children.Add(checkImage);
            Children.Add(caption);
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) =>
            {
                // IsChecked is read again after the set, so the event receives the new state.
                IsChecked = !IsChecked;
                // Only a tap raises the event; setting IsChecked from code or a binding only
                // redraws. CheckID is passed as is, and is null if never set.
                OnCheckedChanged?.Invoke(CheckID, IsChecked);
            };
            GestureRecognizers.Add(tap);
        }

        public string CheckID { get; set; }

        public string CheckText
        {
            get => (string)GetValue(CheckTextProperty);
            set => SetValue(CheckTextProperty, value);
        }

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }
    }
}
