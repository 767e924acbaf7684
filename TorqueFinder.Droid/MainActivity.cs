using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Xamarin.Forms.Platform.Android;

namespace TorqueFinder.Droid
{
    /// <summary>
    /// Started by SplashActivity; loads the three Source Sans Pro faces that the label renderers
    /// read, then starts Forms and the app.
    /// </summary>
    [Activity(Label = "Evtalin Torques", Theme = "@style/MainTheme", Icon = "@drawable/appIcon", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize,
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : FormsAppCompatActivity
    {
        public static Typeface semiBoldFont;
        public static Typeface regularFont;
        public static Typeface blackFont;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            semiBoldFont = Typeface.CreateFromAsset(Assets, "SourceSansPro-Semibold.otf");
            regularFont = Typeface.CreateFromAsset(Assets, "SourceSansPro-Regular.otf");
            blackFont = Typeface.CreateFromAsset(Assets, "SourceSansPro-Black.otf");

            Xamarin.Forms.Forms.Init(this, bundle);
            LoadApplication(new App());
        }
    }
}
