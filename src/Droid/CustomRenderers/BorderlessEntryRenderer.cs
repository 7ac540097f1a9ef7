/*
 * Replaces the renderer for every Forms Entry on Android, not a subclass. Once the base renderer
 * has created the native control, its background is set to transparent, which removes the default
 * underline.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using ToolManagement.Droid.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Entry), typeof(BorderlessEntryRenderer))]
namespace ToolManagement.Droid.CustomRenderers
{
	public class BorderlessEntryRenderer : EntryRenderer
	{
		public BorderlessEntryRenderer(Context context) : base(context)
		{

		}

		protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
		{
			base.OnElementChanged(e);

			// Control is null until the base call creates it, so the check covers that case.
			if (Control != null)
			{
				Control.SetBackgroundColor(Android.Graphics.Color.Transparent);
			}
		}


	}
}
