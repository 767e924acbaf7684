/*
 * Button with a custom font on iOS, default font elsewhere.
 */
using Xamarin.Forms;

namespace TorqueFinder
{
	public class Button : Xamarin.Forms.Button
	{
		public Button()
		{
			FontFamily = Device.OnPlatform<string>("SourceSansPro-Light", null, null);
		}
	}
}
