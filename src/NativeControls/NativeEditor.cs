using Xamarin.Forms;

namespace RalriBex.NativeControls
{
    /// <summary>An editor whose chat background the platform renderer draws when IsShowBGChat is set.</summary>
    public class NativeEditor : Editor
    {
        public static readonly BindableProperty IsShowBGChatProperty =
            BindableProperty.Create(nameof(IsShowBGChat), typeof(bool), typeof(NativeEditor), false);

        public bool IsShowBGChat
        {
            get => (bool)GetValue(IsShowBGChatProperty);
            set => SetValue(IsShowBGChatProperty, value);
        }
    }
}
