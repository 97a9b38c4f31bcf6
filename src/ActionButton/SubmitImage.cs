/*
 * Builds a button from two children that fill the whole control: a stretched image bound to this
 * control's own RegularSource and a centred caption bound to its LabelText, so setting either
 * property updates the child. Both children are input-transparent, so touches reach the control
 * itself.
 */
using TouchEffect;
using Xamarin.Forms;

namespace RalriBex.Views.ActionButton
{
    /// <summary>An image button with a centred caption: shrinks to PressedScale while pressed and raises Completed when released.</summary>
    public class SubmitImage : TouchView
    {
        public static readonly BindableProperty RegularSourceProperty =
            BindableProperty.Create(nameof(RegularSource), typeof(ImageSource), typeof(SubmitImage));

        public static readonly BindableProperty LabelTextProperty =
            BindableProperty.Create(nameof(LabelText), typeof(string), typeof(SubmitImage));

        public SubmitImage()
        {
            var image = new Image { Aspect = Aspect.Fill, InputTransparent = true };
            image.SetBinding(Image.SourceProperty, new Binding(nameof(RegularSource), source: this));
            // With AbsoluteLayoutFlags.All the bounds (0, 0, 1, 1) are proportions: the image
            // starts at the top-left corner and spans the full width and height.
            SetLayoutFlags(image, AbsoluteLayoutFlags.All);
            SetLayoutBounds(image, new Rectangle(0, 0, 1, 1));
            Children.Add(image);

            var label = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                InputTransparent = true
            };
            // A dynamic resource, so the caption's style follows the SubmitButtonStyle entry if
            // the resources change later.
            label.SetDynamicResource(VisualElement.StyleProperty, "SubmitButtonStyle");
            label.SetBinding(Label.TextProperty, new Binding(nameof(LabelText), source: this));
            SetLayoutFlags(label, AbsoluteLayoutFlags.All);
            SetLayoutBounds(label, new Rectangle(0, 0, 1, 1));
            // Added after the image, so the caption is drawn over it.
            Children.Add(label);
        }

        public ImageSource RegularSource
        {
            get => (ImageSource)GetValue(RegularSourceProperty);
            set => SetValue(RegularSourceProperty, value);
        }

        public string LabelText
        {
            get => (string)GetValue(LabelTextProperty);
            set => SetValue(LabelTextProperty, value);
        }
    }
}
