// Stand-in for the Rg.Plugins.Popup package: the animation and navigation contracts.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Events;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupAnimation
    {
        void Preparing(View content, PopupPage page);
        void Disposing(View content, PopupPage page);
        Task Appearing(View content, PopupPage page);
        Task Disappearing(View content, PopupPage page);
    }

    public interface IPopupNavigation
    {
        event EventHandler<PopupNavigationEventArgs> Pushing;
        event EventHandler<PopupNavigationEventArgs> Pushed;
        event EventHandler<PopupNavigationEventArgs> Popping;
        event EventHandler<PopupNavigationEventArgs> Popped;

        IReadOnlyList<PopupPage> PopupStack { get; }

        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
        Task PopAllAsync(bool animate = true);
        Task RemovePageAsync(PopupPage page, bool animate = true);
        bool SendBackButtonPressed();
    }
}

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions
    {
        Center,
        Left,
        Right,
        Top,
        Bottom
    }
}

namespace Rg.Plugins.Popup.Events
{
    public class PopupNavigationEventArgs : EventArgs
    {
        public PopupNavigationEventArgs(PopupPage page, bool isAnimated)
        {
            Page = page;
            IsAnimated = isAnimated;
        }

        public PopupPage Page { get; }
        public bool IsAnimated { get; }
    }
}
