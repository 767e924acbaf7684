/*
 * Gives shared code, through Xamarin.Forms DependencyService (the assembly attribute registers
 * this class for IInfoService), the app's version name from the package manager and the screen
 * size in density-independent units. Each getter reads the current values on every call and keeps
 * nothing between calls.
 */
using Xamarin.Forms;
using TorqueFinder.Droid;

[assembly: Dependency(typeof(InfoService_Android))]
namespace TorqueFinder.Droid
{
    /// <summary>
    /// Device facts from the package and the display; Android has no safe areas, so both are 0.
    /// </summary>
    public class InfoService_Android : IInfoService
    {
        public string AppVersionName
        {
            get
            {
                var context = Android.App.Application.Context;
                return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
            }
        }

        public double DeviceScreenWidth
        {
            get
            {
                var metrics = Android.App.Application.Context.Resources.DisplayMetrics;
                // Pixels divided by density: 1080 pixels at density 3 give 360 units.
                // DeviceScreenHeight does the same with the height.
                return metrics.WidthPixels / metrics.Density;
            }
        }

        public double DeviceScreenHeight
        {
            get
            {
                var metrics = Android.App.Application.Context.Resources.DisplayMetrics;
                return metrics.HeightPixels / metrics.Density;
            }
        }

        public double SAFE_AREA_BOTTOM
        {
            get { return 0; }
        }

        public double SAFE_AREA_TOP
        {
            get { return 0; }
        }
    }
}
