/*
 * A Button subclass whose only addition is a public textSize field.
 */
using Xamarin.Forms;

namespace TorqueFinder
{
    public class CloseIconButton : Button
    {
        public double textSize;
        public CloseIconButton ()
        {
        }
    }
}
