/*
 * Shows a row of toggle buttons inside a horizontal StackLayout whose darker background shows
 * through the padding and spacing as borders. Each button's Clicked handler routes to
 * SelectButton, which toggles the pressed state and records it in _selectedButtons; in radio mode
 * the earlier selection is released first. A pressed button is shown by dividing its color
 * channels by 1.75, and releasing it multiplies them back, so bgColor and the pressed shade stay
 * paired.
 */
using Xamarin.Forms;
using System.Collections.Generic;

namespace TorqueFinder
{
	public class SegmentedButtons : ContentView
	{

		public bool isRadio { get; set; }

		/** inner class for ToggleButton **/

		public class ToggleButton : Button
		{
			protected bool _isPressed;
			public bool isPressed { get { return _isPressed; } }

			public ToggleButton ()
			{
			}

			/// <summary>
			/// Undoes Select's darkening: a gray channel of 200/255 ≈ 0.784, pressed to ≈ 0.448,
			/// returns to ≈ 0.784.
			/// </summary>
			public void Deselect ()
			{
				var color = BackgroundColor;
				BackgroundColor = Color.FromRgba (color.R * 1.75, color.G * 1.75, color.B * 1.75, color.A);
				_isPressed = false;
			}

			/// <summary>
			/// Acts as a toggle: a second call on a pressed button releases it instead of darkening
			/// it further.
			/// </summary>
			public void Select ()
			{
				if (isPressed) {
					Deselect ();
					return;
				}

				var color = BackgroundColor;
				BackgroundColor = Color.FromRgba (color.R / 1.75, color.G / 1.75, color.B / 1.75, color.A);
				_isPressed = true;
			}
		}

		/** outer class - SegmentedButtons **/
		protected List<ToggleButton> _buttons;

		public List<ToggleButton> buttons {
			get { return _buttons; }
		}

		protected List<ToggleButton> _selectedButtons;

		public List<ToggleButton> selectedButtons {
			get { return _selectedButtons; }
		}

		public Color bgColor;

		public SegmentedButtons (int numButtons, bool radio = false)
		{
			isRadio = radio;
			_buttons = new List<ToggleButton> ();
			_selectedButtons = new List<ToggleButton> ();
			bgColor = Color.FromRgb (200, 200, 200); 

			// A padding and spacing of 1 let this darker background show as a 1-unit border around
			// and between the buttons.
			stack = new StackLayout {
				Spacing = 1,
				Padding = 1,
				Orientation = StackOrientation.Horizontal,
				BackgroundColor = Color.FromRgb (150, 150, 150)
			};

			for (int i = 0; i < numButtons; i++) {
				var tb = new ToggleButton {
					BackgroundColor = bgColor,
					TextColor = Color.Black,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					BorderRadius = 0
				};
				tb.Clicked += (sender, e) => {
					SelectButton ((ToggleButton)sender);
				};
				_buttons.Add (tb);
				// buttons[i] is the tb just added, since each pass appends exactly one item.
				stack.Children.Add (buttons [i]);
			}

			Content = stack;
		}

		protected StackLayout stack;

		public void SetBorderColor (Color c)
		{
			stack.BackgroundColor = c;
		}

		public void SetBorderWidth (int w)
		{
			stack.Padding = w;
			stack.Spacing = w;
		}

		public ToggleButton GetButton (int index)
		{
			return _buttons [index];
		}

		public ToggleButton GetButton (string buttonText)
		{
			// List.Find returns null when no button has exactly this text.
			return _buttons.Find (x => x.Text == buttonText);
		}

		/// <summary>
		/// Clicking a pressed button releases it; in radio mode the previous selection is cleared
		/// before another is pressed, so at most one stays selected.
		/// </summary>
		public void SelectButton (ToggleButton b)
		{
			if (b.isPressed) {
				DeselectButton (b);
				return;
			}

			if (isRadio && _selectedButtons.Count > 0)
				DeselectButton (_selectedButtons [0]);
			b.Select ();
			_selectedButtons.Add (b);
		}

		public void DeselectButton (ToggleButton b)
		{
			b.Deselect ();
			_selectedButtons.Remove (b);
		}

		/// <summary>
		/// Setting replaces only the list entry; the stack's children and the click wiring stay
		/// unchanged.
		/// </summary>
		public ToggleButton this [int index] {
			get { return _buttons [index]; }
			set { _buttons [index] = value; }
		}

		public void SetButtonBackgroundColor (Color c)
		{
			bgColor = c;
			// set currently selected button colors to this
			foreach (var b in _buttons) {
				if (b.isPressed)
					b.BackgroundColor = Color.FromRgba (c.R / 1.75, c.G / 1.75, c.B / 1.75, c.A);
			}
		}

		public void SetButtonTextColor (Color c)
		{
			foreach (var b in _buttons)
				b.TextColor = c;
		}
	}
}
