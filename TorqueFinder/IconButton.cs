/*
 * Button that swaps its inherited iOS text font for an icon font.
 */
using Xamarin.Forms;

namespace TorqueFinder
{
	public class IconButton : Button
	{
        public double textSize = 0;

        public IconButton()
		{
            FontFamily = Device.OnPlatform<string>("icomoon", null, null);
        }
	}
}
