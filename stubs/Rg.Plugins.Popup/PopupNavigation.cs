// Stand-in for the Rg.Plugins.Popup package (not served here): the popup stack. It keeps the pages pushed,
// gives each one the application as parent while shown, and raises their appearing and disappearing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Events;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        event EventHandler<PopupNavigationEventArgs> Pushing;
        event EventHandler<PopupNavigationEventArgs> Pushed;
        event EventHandler<PopupNavigationEventArgs> Popping;
        event EventHandler<PopupNavigationEventArgs> Popped;

        /// <summary>The pages shown, oldest first; the last one is on top.</summary>
        IReadOnlyList<PopupPage> PopupStack { get; }

        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
        Task PopAllAsync(bool animate = true);
        Task RemovePageAsync(PopupPage page, bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    using Rg.Plugins.Popup.Contracts;

    public static class PopupNavigation
    {
        static readonly Lazy<PopupNavigationStack> _instance = new Lazy<PopupNavigationStack>(() => new PopupNavigationStack());

        public static IPopupNavigation Instance => _instance.Value;

        /// <summary>
        /// For a host: the hardware Back. The top popup gets OnBackButtonPressed and is popped
        /// when that returns false. Returns false when no popup is shown, so the host handles Back
        /// itself.
        /// </summary>
        public static Task<bool> SendBackPressed() => _instance.Value.SendBackPressed();
    }

    class PopupNavigationStack : IPopupNavigation
    {
        readonly object _lock = new object();
        readonly List<PopupPage> _stack = new List<PopupPage>();

        public event EventHandler<PopupNavigationEventArgs> Pushing;
        public event EventHandler<PopupNavigationEventArgs> Pushed;
        public event EventHandler<PopupNavigationEventArgs> Popping;
        public event EventHandler<PopupNavigationEventArgs> Popped;

        public IReadOnlyList<PopupPage> PopupStack
        {
            get { lock (_lock) return _stack.ToList(); }
        }

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
                throw new ArgumentNullException(nameof(page));
            lock (_lock)
            {
                if (_stack.Contains(page))
                    throw new InvalidOperationException("The page has been pushed already. Pop or remove the page before to push it again");
            }
            // Here the animate flag only travels in the event args and the returned task is
            // already complete, while the package's PushAsync finishes only after the appearing
            // animation has run.
            var args = new PopupNavigationEventArgs(page, animate);
            Pushing?.Invoke(this, args);
            lock (_lock)
                _stack.Add(page);
            if (page.Parent == null && Application.Current != null)
                page.Parent = Application.Current;
            page.SendAppearing();
            Pushed?.Invoke(this, args);
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            PopupPage top;
            lock (_lock)
            {
                if (_stack.Count == 0)
                    throw new IndexOutOfRangeException("No Page in PopupStack");
                top = _stack[_stack.Count - 1];
            }
            return RemovePageAsync(top, animate);
        }

        /// <summary>
        /// This stub closes the pages one after another, top first, whereas the package starts a
        /// removal for every page at once and awaits them together.
        /// </summary>
        public async Task PopAllAsync(bool animate = true)
        {
            List<PopupPage> pages;
            lock (_lock)
            {
                if (_stack.Count == 0)
                    throw new IndexOutOfRangeException("No Page in PopupStack");
                pages = _stack.ToList();
            }
            // Top first, as each would be closed by hand.
            for (int i = pages.Count - 1; i >= 0; i--)
                await RemovePageAsync(pages[i], animate);
        }

        public Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
                throw new ArgumentNullException(nameof(page));
            lock (_lock)
            {
                if (!_stack.Contains(page))
                    throw new InvalidOperationException("The page has not been pushed yet or has been removed already");
            }
            // As with a push, nothing is animated here, and the task is complete on return rather
            // than after a disappearing animation.
            var args = new PopupNavigationEventArgs(page, animate);
            Popping?.Invoke(this, args);
            lock (_lock)
                _stack.Remove(page);
            page.SendDisappearing();
            if (page.Parent == Application.Current)
                page.Parent = null;
            Popped?.Invoke(this, args);
            return Task.CompletedTask;
        }

        public async Task<bool> SendBackPressed()
        {
            PopupPage top;
            lock (_lock)
            {
                if (_stack.Count == 0)
                    return false;
                top = _stack[_stack.Count - 1];
            }
            if (!top.SendBackButtonPressed())
            {
                bool stillShown;
                lock (_lock)
                    stillShown = _stack.Contains(top);
                if (stillShown)
                    await RemovePageAsync(top);
            }
            return true;
        }
    }
}
