/*
 * Plain BoxView subclass that adds no behavior of its own.
 */
using Xamarin.Forms;

namespace TorqueFinder
{
	public class GestureBox : BoxView
	{
		public GestureBox ()
		{
		}
	}
}
