#pragma warning disable 1591

namespace ToolManagement.Droid {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
    public partial class Resource {
        
        public partial class Styleable {
            
            public static int[] ActionBar;
            
            public static int[] ActionBarLayout;
            
            public static int[] ActionMenuItemView;
            
            public static int[] ActionMode;
            
            public static int[] ActivityChooserView;
            
            public static int[] AlertDialog;
            
            public static int[] AppBarLayout;
            
            public static int[] AppBarLayoutStates;
            
            public static int[] AppBarLayout_Layout;
            
            public static int[] AppCompatImageView;
            
            public static int[] AppCompatSeekBar;
            
            public static int[] AppCompatTextHelper;
            
            public static int[] AppCompatTextView;
            
            public static int[] AppCompatTheme;
            
            public static int[] AreaSeries;
            
            public static int[] Axis;
            
            public static int[] BarSeries;
            
            public static int[] BottomNavigationView;
            
            public static int[] BottomSheetBehavior_Layout;
            
            public static int[] ButtonBarLayout;
            
            public static int[] CalendarCellState;
            
            public static int[] CalendarTheme;
            
            public static int[] CardView;
            
            public static int[] CartesianAxis;
            
            public static int[] CartesianCustomAnnotation;
            
            public static int[] CartesianPlotBandAnnotation;
            
            public static int[] CartesianStrokedAnnotation;
            
            public static int[] CategoricalAxis;
            
            public static int[] CategoricalSeries;
            
            public static int[] CategoricalStrokedSeries;
            
            public static int[] ChartAnnotation;
            
            public static int[] ChartSeries;
            
            public static int[] ChartTheme;
            
            public static int[] CollapsingToolbarLayout;
            
            public static int[] CollapsingToolbarLayout_Layout;
            
            public static int[] ColorStateListItem;
            
            public static int[] CompoundButton;
            
            public static int[] CoordinatorLayout;
            
            public static int[] CoordinatorLayout_Layout;
            
            public static int[] DateTimeCategoricalAxis;
            
            public static int[] DateTimeContinuousAxis;
            
            public static int[] DesignTheme;
            
            public static int[] DrawerArrowToggle;
            
            public static int[] FloatingActionButton;
            
            public static int[] FloatingActionButton_Behavior_Layout;
            
            public static int[] FontFamily;
            
            public static int[] FontFamilyFont;
            
            public static int[] ForegroundLinearLayout;
            
            public static int[] LineAxis;
            
            public static int[] LinearLayoutCompat;
            
            public static int[] LinearLayoutCompat_Layout;
            
            public static int[] ListPopupWindow;
            
            public static int[] MediaRouteButton;
            
            public static int[] MenuGroup;
            
            public static int[] MenuItem;
            
            public static int[] MenuView;
            
            public static int[] NavigationView;
            
            public static int[] PointerLayout;
            
            public static int[] PopupWindow;
            
            public static int[] PopupWindowBackgroundState;
            
            public static int[] ProgressWheel;
            
            public static int[] RadCalendarView;
            
            public static int[] RadChartViewBase;
            
            public static int[] RadScrollView;
            
            public static int[] RadScrollViewTheme;
            
            public static int[] RadSegmentedView;
            
            public static int[] RangeBarSeries;
            
            public static int[] RecycleListView;
            
            public static int[] RecyclerView;
            
            public static int[] ScrimInsetsFrameLayout;
            
            public static int[] ScrollingViewBehavior_Layout;
            
            public static int[] SearchView;
            
            public static int[] SnackbarLayout;
            
            public static int[] Spinner;
            
            public static int[] SwitchCompat;
            
            public static int[] TabItem;
            
            public static int[] TabLayout;
            
            public static int[] TextAppearance;
            
            public static int[] TextInputLayout;
            
            public static int[] Toolbar;
            
            public static int[] View;
            
            public static int[] ViewBackgroundHelper;
            
            public static int[] ViewStubCompat;
            
        }
        
        public partial class Style {
            
            static Style() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Style() {
            }
        }
        
        public partial class Xml {
            
            // aapt resource value: 0x7f080000
            public const int chart_palettes_dark_selected = 2131230720;
            
            // aapt resource value: 0x7f080001
            public const int chart_palettes_default_dark = 2131230721;
            
            // aapt resource value: 0x7f080002
            public const int chart_palettes_default_light = 2131230722;
            
            // aapt resource value: 0x7f080003
            public const int chart_palettes_light_selected = 2131230723;
            
            static Xml() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Xml() {
            }
        }
    }
}
#pragma warning restore 1591
