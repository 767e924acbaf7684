/*
 * Builds a white page in code with a heading, the disclaimer text and an accept button stacked top
 * to bottom. Tapping the button replaces Application.Current.MainPage with a new TorqueFinderView.
 */
using Xamarin.Forms;

namespace TorqueFinder
{
    /// <summary>
    /// Shown at launch; accepting the disclaimer opens the finder page.
    /// </summary>
    public class DisclaimerPage : ContentPage
    {
        public DisclaimerPage()
        {
            BackgroundColor = Color.White;

            var acceptButton = new Button
            {
                Text = "I Accept",
                TextColor = Color.White,
                BackgroundColor = Color.FromHex("0072c6")
            };
            // TorqueFinderController casts MainPage to TorqueFinderView, so the finder page itself
            // becomes MainPage.
            acceptButton.Clicked += (sender, e) => Application.Current.MainPage = new TorqueFinderView();

            // The padding is left 20, top 40, right 20 and bottom 20 units, and Spacing puts 20
            // units between each pair of the three children, which stack from the top in the order
            // listed.
            Content = new StackLayout
            {
                Padding = new Thickness(20, 40, 20, 20),
                Spacing = 20,
                Children =
                {
                    new Label { Text = "Disclaimer", TextColor = Color.Black, FontSize = 24 },
                    new Label
                    {
                        Text = "The torque values in this app are for reference only. Always follow the compressor documentation.",
                        TextColor = Color.Black,
                        FontSize = 16
                    },
                    acceptButton
                }
            };
        }
    }
}
