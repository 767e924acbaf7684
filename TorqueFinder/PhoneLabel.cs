/*
 * ContactSlidingLabel variant that only sets a fixed text color from hex.
 */
using Xamarin.Forms;

namespace TorqueFinder
{
	public class PhoneLabel : ContactSlidingLabel
	{
		public PhoneLabel()
		{
			TextColor = Color.FromHex("07c");
		}
	}
}
