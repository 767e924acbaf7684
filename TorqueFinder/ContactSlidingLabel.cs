/*
 * Label preset to the device title style; contact labels build on it.
 */
using Xamarin.Forms;

namespace TorqueFinder
{
    public class ContactSlidingLabel : Label
    {
        public ContactSlidingLabel()
        {
            this.Style = Device.Styles.TitleStyle;
        }
    }
}
