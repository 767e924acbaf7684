/*
 * Builds the blue top bar with a menu icon button, a centred title and a help icon button. Through
 * TorqueFinderController, the menu button opens the contact modal, and the help button opens the
 * help page and logs an analytics event.
 */
using Xamarin.Forms;

namespace TorqueFinder
{
    public class MenuBar : ContentView
    {

        public MenuBar()
        {
            var menuBtn = new MenuIconButton
            {
                BackgroundColor = Color.Transparent,
                BorderColor = Color.White,
                TextColor = Color.White,
                Text = "\ue6bd",
                VerticalOptions = LayoutOptions.Center,
                FontSize = 18,

            };

            menuBtn.Clicked += (sender, e) =>
                {
					TorqueFinderController.ShowContactModal();
                };

            var helpBtn = new MenuIconButton
            {
                BackgroundColor = Color.Transparent,
                BorderColor = Color.White,
                TextColor = Color.White,
                Text = "\ue6cc",
                VerticalOptions = LayoutOptions.FillAndExpand,
                FontSize = 18,
            };


            helpBtn.Clicked += (sender, e) =>
            {
                TorqueFinderController.ShowHelpPage();
                Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Help Button Tapped");
            };

            // CenterAndExpand lets the title take the free space between the two buttons, which
            // keeps them at the bar's ends.
            var headline = new Label_Black
            {
                Text = "Evtalin Torques",
                TextColor = Color.White,
                FontSize = 22,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
            };

            // Defaults for other platforms: no top padding and a negative side padding of 15.
            double top = 0;
            int side = -15;
            // On iOS the bar is padded down by the safe-area top, uses 10 of side padding and
            // enlarges both icons to 25.
            if (Device.OS == TargetPlatform.iOS)
            {
                top = Constants.SAFE_AREA_TOP;
                side = 10;
                helpBtn.FontSize = 25;
                menuBtn.FontSize = 25;
            }


            var bar = new StackLayout
            {
                Padding = new Thickness(side, top, side, 0),
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.FromHex("0072C6"),

                Children = {
					menuBtn,
                    headline,
					helpBtn
					}

            };

            this.Content = bar;
        }

    }

}
