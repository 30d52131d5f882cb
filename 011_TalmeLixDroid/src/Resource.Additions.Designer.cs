// Resource designer piece the other three lack: the Styleable fields Resource.Styleable.Designer.cs's static constructor assigns, and the ids 011 uses that no piece declares (new ids outside the existing ranges).
#pragma warning disable 1591

namespace TalmeLix.Droid {
	public partial class Resource {
		
		public partial class Styleable {
			
			public static int[] ActionBar, ActionBarLayout, ActionMenuItemView, ActionMode, ActivityChooserView, AlertDialog, AppBarLayout, AppBarLayoutStates, AppBarLayout_Layout, AppCompatImageView, AppCompatSeekBar, AppCompatTextHelper, AppCompatTextView, AppCompatTheme, BottomNavigationView, BottomSheetBehavior_Layout, ButtonBarLayout, CardView, CollapsingToolbarLayout, CollapsingToolbarLayout_Layout, ColorStateListItem, CompoundButton, CoordinatorLayout, CoordinatorLayout_Layout, Corpus, DesignTheme, DrawerArrowToggle, FeatureParam, FloatingActionButton, FloatingActionButton_Behavior_Layout, FontFamily, FontFamilyFont, ForegroundLinearLayout, GlobalSearch, GlobalSearchCorpus, GlobalSearchSection, IMECorpus, LinearLayoutCompat, LinearLayoutCompat_Layout, ListPopupWindow, LoadingImageView, LottieAnimationView, MapAttrs, MediaRouteButton, MenuGroup, MenuItem, MenuView, NavigationView, PopupWindow, PopupWindowBackgroundState, ProgressWheel, RecycleListView, RecyclerView, ScrimInsetsFrameLayout, ScrollingViewBehavior_Layout, SearchView, Section, SectionFeature, SignInButton, SnackbarLayout, Spinner, SwitchCompat, TabItem, TabLayout, TextAppearance, TextInputLayout, Toolbar, View, ViewBackgroundHelper, ViewStubCompat;
		}
		
		public partial class Id {
			
			public const int frameBadge = 2131660801;
			
			public const int imageView_fingerprint = 2131660802;
			
			public const int txtBadge = 2131660803;
		}
		
		public partial class Layout {
			
			public const int TabIcon = 2131005441;
		}
		
		public partial class Drawable {
			
			public const int shape_rec_circle = 2130874369;
			
			public const int shape_rec_rounded = 2130874370;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
	}
}
#pragma warning restore 1591
