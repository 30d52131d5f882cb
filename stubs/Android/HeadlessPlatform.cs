// Stand-in for the Platform of Xamarin.Forms.Platform.Android: shows the application's pages (appearing, disappearing, modals, back) and creates the exported renderers, drawing nothing.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Android.Content;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    sealed class HeadlessPlatform : INavigation
    {
        readonly Application application;
        readonly Context context;
        readonly List<Page> modals = new List<Page>();
        readonly ConditionalWeakTable<Element, IVisualElementRenderer> renderers = new ConditionalWeakTable<Element, IVisualElementRenderer>();
        List<Page> visible = new List<Page>();
        bool attached;

        public HeadlessPlatform(Application application, Context context)
        {
            this.application = application;
            this.context = context;
            // Android's platform is the application's navigation: the modal stack lives here.
            application.NavigationProxy.Inner = this;
            application.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(Application.MainPage)) SetPage(); };
            application.DescendantAdded += (s, e) => { if (attached) Realize(e.Element); };
            application.DescendantRemoved += (s, e) => Unrealize(e.Element);
        }

        Page Top => modals.LastOrDefault() ?? application.MainPage;

        /// <summary>The activity's content is on screen (first onResume).</summary>
        public void Attach()
        {
            if (attached) return;
            attached = true;
            Realize(application);
            Refresh();
        }

        public bool SendBackButtonPressed() => Top?.SendBackButtonPressed() == true;

        void SetPage()
        {
            foreach (var modal in modals) Unrealize(modal);
            modals.Clear();
            if (attached) Realize(application.MainPage);
            Refresh();
        }

        /// <summary>Pages on screen: the top page and, inside it, each container's current page; those that leave disappear, those that come appear.</summary>
        void Refresh()
        {
            var chain = new List<Page>();
            for (var page = attached ? Top : null; page != null; page = page is FlyoutPage f ? f.Detail : (page as IPageContainer<Page>)?.CurrentPage)
                chain.Add(page);
            var gone = visible.Except(chain).Reverse().ToList();
            var come = chain.Except(visible).ToList();
            visible = chain;
            foreach (var page in gone) { page.PropertyChanged -= OnPagePropertyChanged; page.SendDisappearing(); }
            foreach (var page in come) { page.PropertyChanged += OnPagePropertyChanged; page.SendAppearing(); }
        }

        void OnPagePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentPage" || e.PropertyName == nameof(FlyoutPage.Detail)) Refresh();
        }

        void Realize(Element element)
        {
            if (element == null) return;
            if (element is VisualElement visual && !renderers.TryGetValue(element, out _)
                && Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(element, context) is IVisualElementRenderer renderer)
            {
                renderers.Add(element, renderer);
                // The renderer gets its element, but no view is created, laid out or drawn, unlike
                // Android's platform.
                renderer.SetElement(visual);
            }
            foreach (var child in ((IElementController)element).LogicalChildren.ToArray()) Realize(child);
        }

        void Unrealize(Element element)
        {
            if (element == null) return;
            foreach (var child in ((IElementController)element).LogicalChildren.ToArray()) Unrealize(child);
            if (renderers.TryGetValue(element, out var renderer))
            {
                renderers.Remove(element);
                renderer.Dispose();
            }
        }

        public IReadOnlyList<Page> ModalStack => modals.ToList();
        public IReadOnlyList<Page> NavigationStack => new List<Page>();

        public Task PushModalAsync(Page modal) => PushModalAsync(modal, true);

        /// <summary>
        /// animated is ignored and the task is already complete, whereas Android animates the modal
        /// in before the task finishes.
        /// </summary>
        public Task PushModalAsync(Page modal, bool animated)
        {
            modals.Add(modal);
            if (attached) Realize(modal);
            Refresh();
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync() => PopModalAsync(true);

        /// <summary>
        /// animated is ignored here, and the page is removed at once.
        /// </summary>
        public Task<Page> PopModalAsync(bool animated)
        {
            var modal = modals.LastOrDefault();
            if (modal == null) return Task.FromResult<Page>(null);
            modals.Remove(modal);
            Refresh();
            Unrealize(modal);
            return Task.FromResult(modal);
        }

        static InvalidOperationException NotGlobal(string what) =>
            new InvalidOperationException(what + " is not supported globally on Android, please use a NavigationPage.");

        public void InsertPageBefore(Page page, Page before) => throw NotGlobal("InsertPageBefore");
        public Task<Page> PopAsync() => throw NotGlobal("PopAsync");
        public Task<Page> PopAsync(bool animated) => throw NotGlobal("PopAsync");
        public Task PopToRootAsync() => throw NotGlobal("PopToRootAsync");
        public Task PopToRootAsync(bool animated) => throw NotGlobal("PopToRootAsync");
        public Task PushAsync(Page page) => throw NotGlobal("PushAsync");
        public Task PushAsync(Page page, bool animated) => throw NotGlobal("PushAsync");
        public void RemovePage(Page page) => throw NotGlobal("RemovePage");
    }
}
