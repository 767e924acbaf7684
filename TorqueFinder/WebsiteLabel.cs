/*
 * Contact label with blue, horizontally centred text that keeps its base's title style.
 */
using Xamarin.Forms;

namespace TorqueFinder
{
    public class WebsiteLabel : ContactSlidingLabel
    {
        public WebsiteLabel()
        {
            this.TextColor = Color.FromHex("07c");
            this.HorizontalOptions = LayoutOptions.Center;
            this.XAlign = TextAlignment.Center;
        }
    }
}
