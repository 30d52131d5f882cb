/*
 * Watches an element's size and, when its landscape or portrait shape changes, runs a list of
 * state actions with the name "Landscape" or "Portrait". Attaching subscribes to SizeChanged and
 * detaching unsubscribes. Each size event measures either the element itself, its nearest
 * enclosing page, or the application's main page. The last orientation seen is kept so the actions
 * fire only on a real change. After the first change, on iOS with a source other than Self, the
 * containing view cell is also asked to resize.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.MVVM {
    [ContentProperty("Actions")]
    [Preserve(AllMembers = true)]
    public class OrientationChangedBehavior : BehaviorBase<VisualElement> {
        public const string LandscapeOrientation = "Landscape";
        public const string PortraitOrientation = "Portrait";

        /// <summary>
        /// Last orientation acted on; it starts as Undefined, so the first measurable size triggers
        /// the actions.
        /// </summary>
        private Orientation _Orientation;

        public OrientationChangedBehavior() {
            Actions = new BindableObjectCollection<GoToStateAction>();
        }

        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(OrientationSource), typeof(OrientationChangedBehavior), OrientationSource.Self, BindingMode.OneWay);

        public OrientationSource Source {
            get { return (OrientationSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public static readonly BindableProperty ActionsProperty = BindableProperty.Create(nameof(Actions), typeof(BindableObjectCollection<GoToStateAction>), typeof(OrientationChangedBehavior), defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// The getter creates and stores an empty collection when the value is null, so callers can
        /// add actions without setting it first.
        /// </summary>
        public BindableObjectCollection<GoToStateAction> Actions {
            get {
                var result = (BindableObjectCollection<GoToStateAction>) GetValue(ActionsProperty);

                if (result == null) {
                    result = new BindableObjectCollection<GoToStateAction>();
                    SetValue(ActionsProperty, result);
                }

                return result;
            }
            set { SetValue(ActionsProperty, value); }
        }

        private enum Orientation {
            Undefined = 0,
            Portrait,
            Landscape
        }

        public enum OrientationSource {
            Self = 0,
            Page,
            MainPage
        }

        protected override void OnAttachedTo(VisualElement bindable) {
            base.OnAttachedTo(bindable);

            // The subscription made here is removed in OnDetachingFrom, so the element stops
            // calling the handler after detach.
            if (bindable != null)
                bindable.SizeChanged += OnSizeChanged;
        }

        protected override void OnDetachingFrom(VisualElement bindable) {
            if (bindable != null)
                bindable.SizeChanged -= OnSizeChanged;

            base.OnDetachingFrom(bindable);
        }

        private void OnSizeChanged(object sender, EventArgs e) {
            DetectOrientationChange(sender);
        }

        private void DetectOrientationChange(object sender) {
            var newOrientation = GetOrientation(Source, AssociatedObject);

            // Undefined results are ignored and the previous orientation is kept; this happens,
            // for example, with the Page source when there is no enclosing page.
            if (_Orientation == newOrientation ||
                newOrientation == Orientation.Undefined)
                return;

            // This is true only when a prior orientation existed, so the iOS cell resize below is
            // skipped on the initial detection.
            var isEdited = _Orientation != Orientation.Undefined;
            _Orientation = newOrientation;
            
            var orientationName = newOrientation == Orientation.Landscape ? LandscapeOrientation : PortraitOrientation;

            foreach (var action in Actions) {
                // Each action receives the behavior's binding context before it runs.
                action.BindingContext = BindingContext;
                action.Execute(sender, orientationName);
            }

            if (isEdited &&
                Device.RuntimePlatform == Device.iOS &&
                Source != OrientationSource.Self) { // Resize the iOS ListView when the rotation happens
                var cell = GetElement<ViewCell>(AssociatedObject);
                cell?.ForceUpdateSize();
            }
        }

        private static Orientation GetOrientation(OrientationSource source, VisualElement associatedObject) {
            if (associatedObject == null)
                throw new ArgumentNullException(nameof(associatedObject));

            switch (source) {
                case OrientationSource.Self:
                    // Equal width and height count as portrait: 400 by 400 gives Portrait, and 500
                    // by 400 gives Landscape.
                    if (associatedObject.Width > associatedObject.Height) {
                        return Orientation.Landscape;
                    } else {
                        return Orientation.Portrait;
                    }
                case OrientationSource.Page:
                var page = GetElement<Page>(associatedObject);

                    if (TryGetOrientation(page, out var orientation)) {
                        return orientation;
                    }
                    break;

                case OrientationSource.MainPage:
                // A null MainPage makes TryGetOrientation fail, which gives Undefined.
                if (TryGetOrientation(Application.Current.MainPage, out var result)) {
                        return result;
                    }
                    break;
            }

            return Orientation.Undefined;
        }

        private static bool TryGetOrientation(Page page, out Orientation result) {
            result = Orientation.Undefined;

            if (page == null)
                return false;

            result = page.Width > page.Height ? Orientation.Landscape : Orientation.Portrait;

            return true;
        }

        /// <summary>
        /// Returns the element itself if it already is TType. Otherwise it walks the Parent links
        /// upward and returns the first match, or null at the root.
        /// </summary>
        private static TType GetElement<TType>(VisualElement element) where TType : class {
            if (element == null || element is TType)
                return element as TType;

            for (var parent = element.Parent; parent != null; parent = parent.Parent) {
                if (parent is TType)
                    return parent as TType;
            }

            return null;
        }
    }
}
