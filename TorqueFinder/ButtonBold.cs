/*
 * Button whose font is semibold Source Sans Pro on iOS and the default font elsewhere.
 */
using Xamarin.Forms;

namespace TorqueFinder
{
    public class ButtonBold : Button
    {
        public ButtonBold()
        {
            FontFamily = Device.OnPlatform<string>("SourceSansPro-Semibold", null, null);
        }
    }
}
