// Stand-in for Rg.Plugins.Popup: the popup stack (push, pop, pop all) and the platform's back-button hook.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
        Task PopAllAsync(bool animate = true);
    }

    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupNavigationImpl();
    }

    class PopupNavigationImpl : IPopupNavigation
    {
        readonly List<PopupPage> _Stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack => _Stack.ToList();

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            if (_Stack.Contains(page))
                throw new InvalidOperationException("The page is already on the popup stack");
            // Parented to the application, so its resources and page events reach the popup.
            page.Parent = Application.Current;
            _Stack.Add(page);
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            if (_Stack.Count == 0)
                throw new InvalidOperationException("No page in the popup stack");
            Remove(_Stack[_Stack.Count - 1]);
            return Task.CompletedTask;
        }

        public Task PopAllAsync(bool animate = true)
        {
            if (_Stack.Count == 0)
                throw new InvalidOperationException("No page in the popup stack");
            while (_Stack.Count > 0)
                Remove(_Stack[_Stack.Count - 1]);
            return Task.CompletedTask;
        }

        void Remove(PopupPage page)
        {
            _Stack.Remove(page);
            page.SendDisappearing();
            page.Parent = null;
        }
    }
}

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        /// <summary>
        /// The platform's back button: the top popup gets it first and is closed unless it keeps itself open;
        /// with no popup it goes to <paramref name="backPressedHandler"/>. Returns whether a popup took it.
        /// </summary>
        public static bool SendBackPressed(Action backPressedHandler = null)
        {
            var top = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (top == null)
            {
                backPressedHandler?.Invoke();
                return false;
            }
            if (!top.SendBackButtonPressed())
                PopupNavigation.Instance.PopAsync();
            return true;
        }
    }
}
