// Stand-in for Rg.Plugins.Popup's navigation: a real popup stack. Each page pushed gets the
// page lifecycle (Parent, Appearing, Disappearing) that a device gives it; the host shows
// the top of the stack above the MainPage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
        Task PopAllAsync(bool animate = true);
        Task RemovePageAsync(PopupPage page, bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        static IPopupNavigation instance;

        public static IPopupNavigation Instance => instance ?? (instance = new PopupNavigationStack());
    }

    internal class PopupNavigationStack : IPopupNavigation
    {
        readonly List<PopupPage> stack = new List<PopupPage>();
        readonly Dictionary<PopupPage, Task> removing = new Dictionary<PopupPage, Task>();

        public IReadOnlyList<PopupPage> PopupStack => stack.AsReadOnly();

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            if (stack.Contains(page))
                throw new InvalidOperationException("The page has been pushed already. Pop or remove the page before to push it again");
            stack.Add(page);
            if (Application.Current != null && page.Parent == null)
                page.Parent = Application.Current;
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            if (stack.Count == 0)
                throw new IndexOutOfRangeException("No Page in PopupStack");
            return RemovePageAsync(stack[stack.Count - 1], animate);
        }

        /// <summary>Removes the pages on the stack when it is called (not those pushed while they go).</summary>
        public Task PopAllAsync(bool animate = true) =>
            Task.WhenAll(stack.ToList().Select(page => RemovePageAsync(page, animate)));

        /// <summary>
        /// As on a device, the page leaves the stack when the main thread gets to it; a second
        /// removal meanwhile (a PopAsync that finds it still on top) gets the same task.
        /// </summary>
        public Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            if (page == null || !stack.Contains(page))
                throw new InvalidOperationException("The page has not been pushed yet or has been removed already");
            if (removing.TryGetValue(page, out Task pending))
                return pending;
            var removed = new TaskCompletionSource<bool>();
            removing[page] = removed.Task;
            Device.BeginInvokeOnMainThread(() =>
            {
                stack.Remove(page);
                removing.Remove(page);
                page.SendDisappearing();
                removed.SetResult(true);
            });
            return removed.Task;
        }
    }
}
