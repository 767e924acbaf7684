/*
 * Shows a semi-transparent full-screen overlay with a centered spinner and an optional message.
 * StartLoad shows it with text and a running spinner; StopLoad hides everything and stops the
 * spinner, while Show and Hide toggle only the outer visibility.
 */
using Xamarin.Forms;

namespace TorqueFinder
{
	public class ViewMask : StackLayout
	{
		private Label message;
		private ActivityIndicator loadSpinner;

		public ViewMask (string m = "")
		{
			// Resolves to this namespace's Label, so this FontFamily replaces the font its
			// constructor set; the message stays hidden until StartLoad, even when m is given.
			message = new Label ()
			{
				FontFamily = Device.OnPlatform<string> ("SourceSansPro-Light", null, null),
				Text = m,
				TextColor = Color.White,
				VerticalOptions = LayoutOptions.StartAndExpand,
				HorizontalOptions = LayoutOptions.Center,
				IsVisible = false
			};
		
			loadSpinner = new ActivityIndicator ()
			{
				VerticalOptions = LayoutOptions.EndAndExpand,
				IsRunning = true,
				Color = Color.FromHex ("ffffff")
			};

			IsVisible = true;
			VerticalOptions = LayoutOptions.CenterAndExpand;
			HorizontalOptions = LayoutOptions.FillAndExpand;

			var messageStack = new StackLayout ()
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Spacing = 0,
				Children = { loadSpinner, message }
			};

			var maskOverlayElement = new BoxView 
			{
				BackgroundColor = Color.Black
			};

			maskOverlayElement.Opacity = 0.4;
			if (Device.OS == TargetPlatform.Android)
				maskOverlayElement.Opacity = 0.2;

			var absMask = new AbsoluteLayout ();
			// The overlay takes the screen size reported when the mask is built, in absolute
			// units, so it does not follow later size changes.
			absMask.Children.Add (maskOverlayElement, new Rectangle (0, 0, DependencyService.Get<IInfoService> ().DeviceScreenWidth, DependencyService.Get<IInfoService> ().DeviceScreenHeight));
			absMask.Children.Add (messageStack, new Point (0.5, 0.5));
			AbsoluteLayout.SetLayoutFlags (messageStack, AbsoluteLayoutFlags.PositionProportional);
			Children.Add (absMask);
		}

		public void Show()
		{
			IsVisible = true;
		}

		public void Hide()
		{
			IsVisible = false;
		}

		public void StartLoad(string m = "")
		{
			IsVisible = true;
			message.Text = m;
			message.IsVisible = true;
			loadSpinner.IsRunning = true;
		}

		public void StopLoad()
		{
			IsVisible = false;
			message.IsVisible = false;
			loadSpinner.IsRunning = false;
		}
	}
}
