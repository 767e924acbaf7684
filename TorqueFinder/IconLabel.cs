/*
 * Title-styled label using an icon font on iOS and the default font elsewhere; isTabButton starts
 * false.
 */
using System;
using Xamarin.Forms;

namespace TorqueFinder
{
    public class IconLabel : Xamarin.Forms.Label
    {
        public Boolean isTabButton;

        public IconLabel()
        {
            FontFamily = Device.OnPlatform<string>("icomoon", null, null);
            Style = Device.Styles.TitleStyle;
            isTabButton = false;
        }
    }
}
