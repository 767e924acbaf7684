/*
 * A BoxView subclass that adds no behaviour of its own.
 */
using Xamarin.Forms;

namespace TorqueFinder
{
    public class ContactSlidingBox : BoxView
    {
		public ContactSlidingBox()
        {
        }
    }
}
