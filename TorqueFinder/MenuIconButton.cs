/*
 * Button that uses an icon font on iOS and the default font elsewhere.
 */
using Xamarin.Forms;

namespace TorqueFinder
{
    public class MenuIconButton : Button
    {
		public MenuIconButton()
		{
			FontFamily = Device.OnPlatform("icomoon", null, null);
		}
    }

}
