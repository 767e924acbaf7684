/*
 * Title-styled Label that uses a black-weight custom font on iOS only.
 */
using Xamarin.Forms;

namespace TorqueFinder
{
    public class Label_Black:Label
    {
        public Label_Black()
        {
			FontFamily = Device.OnPlatform("SourceSansPro-Black", null, null);
			Style = Device.Styles.TitleStyle;
        }
    }
}
