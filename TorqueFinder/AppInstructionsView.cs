/*
 * Builds a fixed, read-only help panel listing four numbered usage steps and a footnote about data
 * updates. It holds no state after construction and responds to no input. A five-row grid puts
 * each step number in a narrow left column and its text in a wide right column, and the footnote
 * row spans both columns. The panel's width is taken from whatever IInfoService implementation
 * DependencyService returns, so one must be registered before this view is created.
 */
using Xamarin.Forms;

namespace TorqueFinder
{
    /// <summary>
    /// Content view that exists only to display the instructions, with no bindable properties or
    /// events.
    /// </summary>
    public class AppInstructionsView : ContentView
    {
        /// <summary>
        /// Does all layout work once, here; changing a step means editing the matching number label
        /// and text label together.
        /// </summary>
        public AppInstructionsView()
        {
            // One platform-chosen medium size drives every label's font, the number column width
            // and the asterisk size, so the layout scales with it.
            double labelFontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            // Requests the full device screen width instead of letting the parent decide.
            WidthRequest = DependencyService.Get<IInfoService>().DeviceScreenWidth;
            BackgroundColor = Color.White;
            VerticalOptions = LayoutOptions.FillAndExpand;
            // All five rows are Auto, so each grows to fit its wrapped text; the first column is
            // fixed at 1.5 times the font size (a 16-unit font gives 24 units, room for "4.") and
            // the star column takes the rest.
            Grid instructionsGrid = new Grid()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Padding = new Thickness(20, 0, 20, 20),
                RowDefinitions =
                {
                    new RowDefinition() {Height = new GridLength(1, GridUnitType.Auto)},
                    new RowDefinition() {Height = new GridLength(1, GridUnitType.Auto)},
                    new RowDefinition() {Height = new GridLength(1, GridUnitType.Auto)},
                    new RowDefinition() {Height = new GridLength(1, GridUnitType.Auto)},
                    new RowDefinition() {Height = new GridLength(1, GridUnitType.Auto)}
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition() {Width = new GridLength(labelFontSize * 1.5)},
                    new ColumnDefinition() {Width = new GridLength(1, GridUnitType.Star)}
                }
            };

            // Children.Add(view, column, row): the numbers go down column 0 in rows 0 to 3.
            instructionsGrid.Children.Add(new Label_Regular()
            {
                TextColor = Color.Black,
                FontSize = labelFontSize,
                Text = "1."
            }, 0, 0);

            instructionsGrid.Children.Add(new Label_Regular()
            {
                TextColor = Color.Black,
                FontSize = labelFontSize,
                Text = "2."
            }, 0, 1);

            instructionsGrid.Children.Add(new Label_Regular()
            {
                TextColor = Color.Black,
                FontSize = labelFontSize,
                Text = "3."
            }, 0, 2);

            instructionsGrid.Children.Add(new Label_Regular()
            {
                TextColor = Color.Black,
                FontSize = labelFontSize,
                Text = "4."
            }, 0, 3);

            // Each step's text sits in column 1 on the same row as its number, so row indexes must
            // stay paired with the number labels.
            instructionsGrid.Children.Add(new Label_Regular
            {
                XAlign = TextAlignment.Start,
                FontSize = labelFontSize,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Text = "Tap a compressor class to select the one you are working on. Swipe left or right on the list to scroll through the different compressor classes."
            }, 1, 0);

            instructionsGrid.Children.Add(new Label_Regular
            {
                XAlign = TextAlignment.Start,
                FontSize = labelFontSize,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Text = "Tap the box that says \"Select Fastener Location\" to bring up a list of fastener locations. Select the location you are working on. Swipe up and down to scroll through the list."
            }, 1, 1);

            instructionsGrid.Children.Add(new Label_Regular
            {
                XAlign = TextAlignment.Start,
                FontSize = labelFontSize,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Text = "Tap on the fastener image that matches they type and grade of fastener you have. If multiple types are shown, swipe left or right to scroll through them."
            }, 1, 2);

            instructionsGrid.Children.Add(new Label_Regular
            {
                XAlign = TextAlignment.Start,
                FontSize = labelFontSize,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Text = "If multiple fastener sizes are available for your given fastener type, tap the fastener size that matches your fastener to reveal the associated torque value, lubricant, and notes. If only one fastener size is available it will be selected for you."
            }, 1, 3);

            // The five-argument Add takes left, right, top, bottom with the right and bottom ends
            // exclusive, so 0, 2, 4, 5 spans both columns on row 4 only.
            instructionsGrid.Children.Add(new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 2,
                VerticalOptions = LayoutOptions.Start,
                Children =
                {
                    new Label_Regular
                    {
                        // The asterisk is drawn 1.5 times larger than the body text in its own
                        // color to mark the note.
                        TextColor = Color.FromHex("26a9e0"),
                        FontSize = labelFontSize * 1.5,
                        Text = "*"
                    },
                    new Label_Regular
                    {
                        XAlign = TextAlignment.Start,
                        FontSize = labelFontSize,
                        YAlign = TextAlignment.Start,
                        VerticalOptions = LayoutOptions.Start,
                        TextColor = Color.Black,
                        Text = "This app attempts to check for torque data updates when it first opens. To manually check for updates navigate to the info page and click the \"Check For Updates\" button."
                    }
                }
            }, 0, 2, 4, 5);

            // Wraps the grid in a StackLayout so it fills the view vertically.
            Content = new StackLayout()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    instructionsGrid
                }
            };
        }

    }
}
