/*
 * Builds a list cell that shows a bound bolt-use description in one black, word-wrapped label,
 * padded and vertically centred in a stack that becomes the cell's view.
 */
using Xamarin.Forms;
	
namespace TorqueFinder
{
	public class BoltApplicationListCell : ViewCell
	{
		public Label label;

		public BoltApplicationListCell ()
		{
			double unitSize;
			// Phones get the Medium named size and every other idiom gets Large.
			if (Device.Idiom == TargetIdiom.Phone) {
				unitSize = Device.GetNamedSize (NamedSize.Medium, typeof(Label));
			} else {
				unitSize = Device.GetNamedSize (NamedSize.Large, typeof(Label));
			}
			label = new Label {
				YAlign = TextAlignment.Center,
				LineBreakMode = LineBreakMode.WordWrap,
				HorizontalOptions = LayoutOptions.Fill
			};
			label.SetBinding (Label.TextProperty, "BoltUseDescription");
			label.VerticalOptions = LayoutOptions.CenterAndExpand;
			label.TextColor = Color.Black;
			label.FontSize = unitSize;
			var stack = new StackLayout {
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Padding = new Thickness(17.5, 0)
			}; 
			stack.Children.Add (label);

			var layoutTapGesture = new TapGestureRecognizer();
			layoutTapGesture.Tapped += (sender, e) => {
				stack.BackgroundColor = Color.White;
			};

			View = stack;
		}
	}
}
