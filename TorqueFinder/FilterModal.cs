/*
 * Builds a hidden, dimmed full-width overlay with a centred white panel holding Frame and Cylinder
 * switches for the locations shown. Both switches start on and report each change to
 * TorqueFinderController.OnApplicationFilterChange. The switches are public fields, so their state
 * can be read from outside. A tap on the dimmed area calls TorqueFinderController.HideFilterModal,
 * and all panel dimensions scale from one base font size.
 */
using Xamarin.Forms;

namespace TorqueFinder
{
    public class FilterModal : ContentView
    {
        public Switch cylinderSwitch;
        public Switch frameSwitch;

		public FilterModal()
        {
			//filter overlay
			frameSwitch = new Switch
			{
				IsToggled = true,
				HorizontalOptions = LayoutOptions.End
			};
			// Fires on every toggle; the handler is a static method on the controller, not on this
			// view.
			frameSwitch.Toggled += TorqueFinderController.OnApplicationFilterChange;

            cylinderSwitch = new Switch
			{
				IsToggled = true,
				HorizontalOptions = LayoutOptions.End
			};
			cylinderSwitch.Toggled += TorqueFinderController.OnApplicationFilterChange;


            // Starts hidden until something sets IsVisible.
            this.IsVisible = false;
            // Black at 40% opacity dims the page behind the panel.
            this.BackgroundColor = Color.FromRgba(0, 0, 0, 0.4);
            this.HorizontalOptions = LayoutOptions.Fill;


			var tapGestureRecognizer = new TapGestureRecognizer();
			tapGestureRecognizer.Tapped += (sender, e) =>
			{

                TorqueFinderController.HideFilterModal();	
			};
			this.GestureRecognizers.Add(tapGestureRecognizer);


			// Base unit for the panel's padding, size, spacing and fonts.
			var size = Device.GetNamedSize(NamedSize.Medium, typeof(Label));

			if (Device.Idiom == TargetIdiom.Tablet)
			{
				// Tablets use 1.25 times the large size instead of the medium size.
				size = Device.GetNamedSize(NamedSize.Large, typeof(Label)) * 1.25;
			}


            // With size 20 the panel is 140 high and 340 wide, with 20 of padding above and below
            // and 15 between rows. Each switch row is 260 wide and is shifted up by 14.
            StackLayout filterStack = new StackLayout
            {

				Padding = new Thickness(0, size),
                BackgroundColor = Color.White,
                HeightRequest = size * 7,
                WidthRequest = size * 17,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Spacing = size * .75,
                Children =
                {
					new Label 
					{ 
                        Text = "Show locations on the:",
                        WidthRequest = size*13, 
                        FontSize = size * 1.1,
                        TextColor = Color.Black,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions=LayoutOptions.Center,
                        HeightRequest = size * 40,
                        YAlign = TextAlignment.Start,
					},
                    new StackLayout{
                        Orientation=StackOrientation.Horizontal,
                        WidthRequest = size*13,
                        TranslationY = size*-.7,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        Children = {
                            new Label_Regular
							{
                                Text="Frame:",
                                TextColor = Color.Black,
                                HorizontalOptions=LayoutOptions.StartAndExpand,
                                FontSize=size,
                                },
                                frameSwitch
                            }},
                        new StackLayout{
                            TranslationY = size*-.7,
                            Orientation=StackOrientation.Horizontal,
                            WidthRequest = size*13,
                            VerticalOptions=LayoutOptions.Center,
                            HorizontalOptions = LayoutOptions.Center,
                            Children = {
                                new Label_Regular{
                                    Text="Cylinder:",
                                    TextColor = Color.Black,
                                    HorizontalOptions=LayoutOptions.StartAndExpand,
                                    FontSize=size,
                                },
                                cylinderSwitch
                            }}

                            }
            };
            // The panel gets its own tap recognizer with an empty handler; only the overlay's
            // recognizer hides the modal.
            var tapGestureRecognizer2 = new TapGestureRecognizer();
            tapGestureRecognizer2.Tapped += (sender, e) =>
            {
            };

            filterStack.GestureRecognizers.Add(tapGestureRecognizer2);

            this.Content = filterStack;
		}
	}
}
