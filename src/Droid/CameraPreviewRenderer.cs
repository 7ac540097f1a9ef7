/*
 * Renders the shared CameraPreview element on Android as a full-size RelativeLayout holding a
 * centred ImageView, and hands that layout and element to MainActivity.Instance. OnElementChanged
 * builds the views and registers them with setActiveReader. Dispose calls releaseReader for the
 * same element before the base renderer tears down.
 */
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AView = Android.Views.View;
using RelativeLayout = Android.Widget.RelativeLayout;
using ToolManagement;
using Android.Content;

[assembly: ExportRenderer(typeof(CameraPreview), typeof(ToolManagement.Droid.CameraPreviewRenderer))]

namespace ToolManagement.Droid
{
    /// <summary>
    /// Camera preview renderer.
    /// </summary>
    public class CameraPreviewRenderer : ViewRenderer<CameraPreview, RelativeLayout>
    {
        private RelativeLayout rlMainContainer;
        private ImageView ivPreview;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:ToolManagement.Droid.CameraPreviewRenderer"/> class.
        /// </summary>
        /// <param name="context">Context.</param>
        public CameraPreviewRenderer(Context context) : base(context) { }

        /// <summary>
        /// Elements the changed.
        /// </summary>
        /// <param name="e">E.</param>
        protected override void OnElementChanged(ElementChangedEventArgs<CameraPreview> e)
        {
            base.OnElementChanged(e);

            // The views are built and registered only on a fresh attachment. A swapped element
            // (OldElement set) or a detach (Element null) returns early, so setActiveReader is not
            // called again.
            if (e.OldElement != null || this.Element == null)
            {
                return;
            }

            rlMainContainer = new RelativeLayout(Context);
            rlMainContainer.SetMinimumHeight(50);
            rlMainContainer.SetMinimumWidth(100);
            // Both views fill their parent, so the minimum sizes only matter when the parent gives
            // less space.
            rlMainContainer.LayoutParameters = new RelativeLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);

            ivPreview = new ImageView(Context);
            ivPreview.SetMinimumHeight(50);
            ivPreview.SetMinimumWidth(100);
            ivPreview.LayoutParameters = new RelativeLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
            // FitCenter scales the whole image to fit inside the view and keeps its aspect ratio.
            ivPreview.SetScaleType(ImageView.ScaleType.FitCenter);

            rlMainContainer.AddView(ivPreview);

            // If a native control already exists, the new layout is not attached, and the existing
            // Control is what gets passed on below.
            if (Control == null)
            {
                SetNativeControl(rlMainContainer);
            }

            MainActivity.Instance.setActiveReader(Control, Element);
        }

        /// <summary>
        /// Dispose the specified disposing.
        /// </summary>
        /// <param name="disposing">If set to <c>true</c> disposing.</param>
        protected override void Dispose(bool disposing)
        {
            // Release runs only while an element is still attached, before base disposal clears
            // renderer state.
            if (Element != null)
            {
                MainActivity.Instance.releaseReader(true, Element);
            }

            base.Dispose(disposing);
        }
    }
}
