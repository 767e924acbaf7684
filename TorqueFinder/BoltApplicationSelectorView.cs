/*
 * Builds the fastener-location row of the main screen: a label for the chosen application with a
 * faint icon beside it, and a faint fixed caption below. The label and icon are grouped in a
 * horizontal stack that opens the application popup through TorqueFinderController when tapped.
 * The label is public so other code can replace its placeholder text.
 */
using Xamarin.Forms;

namespace TorqueFinder
{
    public class BoltApplicationSelectorView : ContentView
    {
        public Label_Regular selectedApplication;

        public BoltApplicationSelectorView()
        {

            BackgroundColor = Color.White;

            // The text stays on one line and never wraps. It uses the large named size on phones
            // and a fixed 36 elsewhere.
            selectedApplication = new Label_Regular
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Text = "Select Fastener Location",
                TextColor = Color.Black,
                Opacity = 0.6,
                LineBreakMode = LineBreakMode.NoWrap,
                FontSize = Device.Idiom == TargetIdiom.Phone ? Device.GetNamedSize(NamedSize.Large, typeof(Label)) : 36,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            IconLabel applicationSelectIcon = new IconLabel
            {
                Text = "\uE6B7",
                Opacity = 0.15,
                TextColor = Color.Black,
                FontSize = 18,
                XAlign = TextAlignment.End,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                TorqueFinderController.OpenApplicationPopup();
            };


            // The header stack starts hidden, so at first only the faint caption shows. The tap
            // recognizer is attached to this stack, so tapping opens nothing until the stack is
            // made visible.
            StackLayout applicationHeaderStack = new StackLayout
            {
                IsVisible = false,
                Children =
                {
                    selectedApplication,
                    applicationSelectIcon
                },
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
            };

            applicationHeaderStack.GestureRecognizers.Add(tapGestureRecognizer);

            var applicationColStack = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(15),
                Children = {

                    applicationHeaderStack,
                    new Label_Regular {
                        Text = "Fastener Location",
                        TextColor = Color.Black,
                        FontSize = 30,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalOptions = LayoutOptions.Center,
                        Opacity = 0.2
                    }

                }
            };


            this.Content = applicationColStack;
        }
    }
}
