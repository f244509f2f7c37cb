// Resource ids the code uses that Resource.Designer.cs lacks (layouts: ../Resources/layout).
namespace FenroRio.Droid {
    
    public partial class Resource {
        
        public partial class Styleable {
            /// <summary>
            /// Declared without initializers, so each of these static arrays starts as null; being
            /// partial, Styleable merges with its other declarations into one class, and a field
            /// name repeated in another part fails to compile.
            /// </summary>
            public static int[] ActionBar, ActionBarLayout, ActionMenuItemView, ActionMode, ActivityChooserView, AlertDialog, AppBarLayout, AppBarLayoutStates, AppBarLayout_Layout, AppCompatImageView, AppCompatSeekBar, AppCompatTextHelper, AppCompatTextView, AppCompatTheme, BottomNavigationView, BottomSheetBehavior_Layout, ButtonBarLayout, CardView, CirclePageIndicator, CollapsingToolbarLayout, CollapsingToolbarLayout_Layout, ColorStateListItem, CompoundButton, CoordinatorLayout, CoordinatorLayout_Layout, DesignTheme, DrawableStates, DrawerArrowToggle, FloatingActionButton, FloatingActionButton_Behavior_Layout, FontFamily, FontFamilyFont, ForegroundLinearLayout, LinearLayoutCompat, LinearLayoutCompat_Layout, ListPopupWindow, LoadingImageView, LottieAnimationView, MapAttrs, MediaRouteButton, MenuGroup, MenuItem, MenuView, NavigationView, PopupWindow, PopupWindowBackgroundState, ProgressWheel, RecycleListView, RecyclerView, ScrimInsetsFrameLayout, ScrollingViewBehavior_Layout, SearchView, SfCheckBox, SfPicker, SfRating, SfSegmentedControl, SignInButton, SnackbarLayout, Spinner, SwitchCompat, TabItem, TabLayout, TextAppearance, TextInputLayout, Toolbar, View, ViewBackgroundHelper, ViewPagerIndicator, ViewStubCompat;
        }
        
        public partial class Layout {
            /// <summary>
            /// Constants are copied into the code that uses them at compile time, so changing a
            /// value needs those callers rebuilt; Layout is partial and merges with its other parts
            /// the same way.
            /// </summary>
            public const int tabs = 2130903040;
            public const int toolbar = 2130903041;
        }
        
        public partial class Drawable {
        }
    }
}
