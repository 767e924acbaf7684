/*
 * Restyles the native search field as black text on white, once the renderer attaches. It is
 * registered for SearchBar by the assembly attributes beside the font renderers.
 */
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace TorqueFinder.Droid
{
    public class SearchBar_Droid : SearchBarRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<SearchBar> e)
        {
            base.OnElementChanged(e);

            var view = Control;

            // Looks up the framework's id for the SearchView's inner EditText by name. If the id
            // or view is missing on a device, the styling is skipped entirely.
            int searchSrcTextId = view.Context.Resources.GetIdentifier("android:id/search_src_text", null, null);
            var textboxView = view.FindViewById(searchSrcTextId) as Android.Widget.EditText;

            if (textboxView is null)
                return;

            textboxView.SetTextColor(Android.Graphics.Color.Black);
            textboxView.SetBackgroundColor(Android.Graphics.Color.White);
            // Keeps the top and bottom padding but pulls the left edge 20 pixels outward and
            // reserves 45 pixels on the right.
            view.SetPadding(-20, view.PaddingTop, 45, view.PaddingBottom);


        }
    }
}
