// Stand-in for the Rg.Plugins.Popup package (served by no registry here): the popup stack
// (the host's text screen shows its top) and the push/pop calls the app makes. Called members only.
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public interface IPopupNavigation
    {
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
    }

    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupNavigationImpl();
    }

    internal class PopupNavigationImpl : IPopupNavigation
    {
        private readonly List<PopupPage> _stack = new List<PopupPage>();
        private readonly object _lock = new object();

        /// <summary>The host's text screen shows the top popup and closes it on "back".</summary>
        public PopupNavigationImpl()
        {
            FormsHost.Host.PopupTop = () =>
            {
                lock (_lock)
                    return _stack.Count == 0 ? null : _stack[_stack.Count - 1];
            };
            FormsHost.Host.PopPopup = () => PopAsync();
        }

        public async Task PushAsync(PopupPage page, bool animate = true)
        {
            lock (_lock)
            {
                // A page already on the stack is ignored here, while the package throws
                // InvalidOperationException.
                if (_stack.Contains(page))
                    return;
                _stack.Add(page);
            }
            if (page.Parent == null && Application.Current != null)
                page.Parent = Application.Current;
            page.SendAppearing();
            await page.AppearingAnimationEnd();
        }

        public Task PopAsync(bool animate = true)
        {
            PopupPage top;
            lock (_lock)
                top = _stack.Count == 0 ? null : _stack[_stack.Count - 1];
            // An empty stack gives a finished task here, while the package throws
            // IndexOutOfRangeException.
            return top == null ? Task.CompletedTask : RemovePageAsync(top);
        }

        private async Task RemovePageAsync(PopupPage page)
        {
            lock (_lock)
            {
                if (!_stack.Remove(page))
                    return;
            }
            await page.DisappearingAnimationBegin();
            page.SendDisappearing();
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtension
    {
        public static Task PushPopupAsync(this INavigation sender, PopupPage page, bool animate = true)
        {
            return Services.PopupNavigation.Instance.PushAsync(page, animate);
        }
    }
}
