/*
 * Layout sizes derived from the platform's safe-area insets, which are read through the
 * IInfoService dependency service.
 */
using Xamarin.Forms;

namespace TorqueFinder
{
    public static class Constants
    {
        public static int TOOLBAR_HEIGHT
        {
            get
            {
                // With a top inset of 20, this gives 65.
                return 45 + SAFE_AREA_TOP;
            }
        }

        static int safe_area_top = -99;
        public static int SAFE_AREA_TOP
        {
            get
            {
                // The service is queried on every get; the field only keeps the last value read.
                safe_area_top = (int)DependencyService.Get<IInfoService>().SAFE_AREA_TOP;
                return safe_area_top;
            }
        }

        static int safe_area_bottom = -99;
        public static int SAFE_AREA_BOTTOM
        {
            get
            {
                // A value of -99 means the inset has not been read yet, so the bottom inset is
                // fetched once and then cached.
                if (safe_area_bottom == -99)
                {
                    safe_area_bottom = (int)DependencyService.Get<IInfoService>().SAFE_AREA_BOTTOM;
                }
                return safe_area_bottom;
            }
        }
    }
}
