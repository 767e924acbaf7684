/*
 * Title-styled Label using a regular-weight custom font on iOS and the default font elsewhere.
 */
using Xamarin.Forms;

namespace TorqueFinder
{
    public class Label_Regular : Label
    {
        public Label_Regular()
        {
            FontFamily = Device.OnPlatform("SourceSansPro-Regular", null, null);
            Style = Device.Styles.TitleStyle;
        }
    }
}
