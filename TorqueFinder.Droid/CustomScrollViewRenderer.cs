/*
 * Hides both scroll bars on the scroll view's first native child. The scroll bars are reapplied on
 * every property change of the Forms ScrollView, because the child view may not exist yet when the
 * renderer first attaches. The property handler is added only on the first attach and removed on
 * dispose.
 */
using System.ComponentModel;
using Android.Widget;
using TorqueFinder.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ListView = Xamarin.Forms.ListView;

[assembly: ExportRenderer(typeof(ScrollView), typeof(CustomScrollViewRenderer))]
namespace TorqueFinder.Droid
{
    public class CustomScrollViewRenderer : ScrollViewRenderer
    {
        protected override void OnElementChanged(VisualElementChangedEventArgs e)
        {
            base.OnElementChanged(e);

            // if there was an old element or there is no element, return (we don't care)
            if (e.OldElement != null || Element == null)
                return;

            // respond to changes in our Element's properties
            e.NewElement.PropertyChanged += OnElementPropertyChanged;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Element != null)
                Element.PropertyChanged -= OnElementPropertyChanged;
            base.Dispose(disposing);
        }

        protected void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (ChildCount > 0)
            {
                // Index 0 is the content view the Forms ScrollView renderer adds. With no child
                // yet, nothing happens until a later property change.
                GetChildAt(0).HorizontalScrollBarEnabled = false;
                GetChildAt(0).VerticalScrollBarEnabled = false;
            }
        }
    }
}
