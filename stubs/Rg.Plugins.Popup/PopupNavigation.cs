// Stand-in for the Rg.Plugins.Popup package: the popup navigation stack.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupNavigationStack();
    }

    internal sealed class PopupNavigationStack : IPopupNavigation
    {
        private readonly List<PopupPage> _stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack => _stack.AsReadOnly();

        public async Task PushAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
                throw new ArgumentNullException(nameof(page));
            if (_stack.Contains(page))
                throw new InvalidOperationException("The page has been pushed already. Pop or remove the page before pushing it again");

            // As the library does on the phone: the popup hangs under the main page, so its Navigation reaches the app's.
            page.Parent = Application.Current.MainPage;
            _stack.Add(page);
            var animation = animate ? page.Animation : null;
            if (animation != null)
            {
                animation.Preparing(page.Content, page);
                await animation.Appearing(page.Content, page);
            }
            ((IPageController)page).SendAppearing();
        }

        public Task PopAsync(bool animate = true)
        {
            if (_stack.Count == 0)
                throw new InvalidOperationException("No Page in PopupStack");
            return RemovePageAsync(_stack[_stack.Count - 1], animate);
        }

        public async Task PopAllAsync(bool animate = true)
        {
            while (_stack.Count > 0)
                await RemovePageAsync(_stack[_stack.Count - 1], animate);
        }

        public async Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
                throw new ArgumentNullException(nameof(page));
            if (!_stack.Contains(page))
                throw new InvalidOperationException("The page has not been pushed yet or has been removed already");

            var animation = animate ? page.Animation : null;
            if (animation != null)
            {
                // The phone animates the popup out over some frames: work already queued on the main thread runs first.
                await Task.Yield();
                await animation.Disappearing(page.Content, page);
            }
            _stack.Remove(page);
            ((IPageController)page).SendDisappearing();
            if (animation != null)
                animation.Disposing(page.Content, page);
            page.Parent = null;
        }

        public bool SendBackButtonPressed()
        {
            if (_stack.Count == 0)
                return false;
            var top = _stack[_stack.Count - 1];
            if (!top.SendBackButtonPressed() && _stack.Contains(top))
            {
                // Animations here finish synchronously, so a failure surfaces to the caller.
                var removal = RemovePageAsync(top);
                if (removal.IsFaulted)
                    removal.GetAwaiter().GetResult();
            }
            return true;
        }
    }
}
