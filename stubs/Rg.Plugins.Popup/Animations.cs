// Stand-in for the Rg.Plugins.Popup package: popup animations, applied instantly (headless, nothing to animate).
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Animations
{
    /// <summary>
    /// Appearing and Disappearing set the end opacity, background, translation and scale at once
    /// and return a completed task. DurationIn, DurationOut, EasingIn and EasingOut are ignored.
    /// The real package animates these changes over the durations with the easings.
    /// </summary>
    public class FadeAnimation : IPopupAnimation
    {
        private Color _pageBackground;

        public uint DurationIn { get; set; } = 200;
        public uint DurationOut { get; set; } = 150;
        public Easing EasingIn { get; set; } = Easing.SinOut;
        public Easing EasingOut { get; set; } = Easing.SinIn;
        public bool HasBackgroundAnimation { get; set; } = true;

        private static Color Transparent(Color color)
        {
            return color.IsDefault ? Color.Transparent : color.MultiplyAlpha(0);
        }

        public virtual void Preparing(View content, PopupPage page)
        {
            if (HasBackgroundAnimation)
            {
                _pageBackground = page.BackgroundColor;
                page.BackgroundColor = Transparent(_pageBackground);
            }
            if (content != null)
                content.Opacity = 0;
        }

        public virtual void Disposing(View content, PopupPage page)
        {
            if (HasBackgroundAnimation)
                page.BackgroundColor = _pageBackground;
            if (content != null)
                content.Opacity = 1;
        }

        public virtual Task Appearing(View content, PopupPage page)
        {
            if (HasBackgroundAnimation)
                page.BackgroundColor = _pageBackground;
            if (content != null)
                content.Opacity = 1;
            return Task.CompletedTask;
        }

        public virtual Task Disappearing(View content, PopupPage page)
        {
            if (HasBackgroundAnimation)
                page.BackgroundColor = Transparent(_pageBackground);
            if (content != null)
                content.Opacity = 0;
            return Task.CompletedTask;
        }
    }

    public class MoveAnimation : FadeAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; } = MoveAnimationOptions.Bottom;
        public MoveAnimationOptions PositionOut { get; set; } = MoveAnimationOptions.Bottom;

        public override void Preparing(View content, PopupPage page)
        {
            base.Preparing(content, page);
            if (content != null)
                Translate(content, page, PositionIn);
        }

        public override void Disposing(View content, PopupPage page)
        {
            base.Disposing(content, page);
            if (content != null)
                Translate(content, page, MoveAnimationOptions.Center);
        }

        public override Task Appearing(View content, PopupPage page)
        {
            if (content != null)
                Translate(content, page, MoveAnimationOptions.Center);
            return base.Appearing(content, page);
        }

        public override Task Disappearing(View content, PopupPage page)
        {
            if (content != null)
                Translate(content, page, PositionOut);
            return base.Disappearing(content, page);
        }

        private static void Translate(View content, PopupPage page, MoveAnimationOptions position)
        {
            double width = page.Width > 0 ? page.Width : 0;
            double height = page.Height > 0 ? page.Height : 0;
            content.TranslationX = position == MoveAnimationOptions.Left ? -width
                : position == MoveAnimationOptions.Right ? width : 0;
            content.TranslationY = position == MoveAnimationOptions.Top ? -height
                : position == MoveAnimationOptions.Bottom ? height : 0;
        }
    }

    public class ScaleAnimation : MoveAnimation
    {
        public ScaleAnimation()
        {
            PositionIn = MoveAnimationOptions.Center;
            PositionOut = MoveAnimationOptions.Center;
        }

        public double ScaleIn { get; set; } = 0.8;
        public double ScaleOut { get; set; } = 0.8;

        public override void Preparing(View content, PopupPage page)
        {
            base.Preparing(content, page);
            if (content != null)
                content.Scale = ScaleIn;
        }

        public override void Disposing(View content, PopupPage page)
        {
            base.Disposing(content, page);
            if (content != null)
                content.Scale = 1;
        }

        public override Task Appearing(View content, PopupPage page)
        {
            if (content != null)
                content.Scale = 1;
            return base.Appearing(content, page);
        }

        public override Task Disappearing(View content, PopupPage page)
        {
            if (content != null)
                content.Scale = ScaleOut;
            return base.Disappearing(content, page);
        }
    }
}
