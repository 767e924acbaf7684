/*
 * Builds the header of the contacts view: a back icon and a "Contacts" title in a horizontal bar.
 * A click on the icon or a tap on its padded stack both call
 * TorqueFinderController.HideContactModal. It follows the help header's layout, but with its own
 * colours, a larger title and no horizontal shift of the title on Android.
 */
using System;
using Microsoft.AppCenter.Analytics;
using Xamarin.Forms;

namespace TorqueFinder
{
    public class InfoHeader : ContentView
    {
        public Label title;

        public Button backButton;

        public InfoHeader()
        {
            backButton = new IconButton
            {
                BackgroundColor = Color.Transparent,
                BorderColor = Color.White,
                TextColor = Color.FromHex("16416e"),
                VerticalOptions = LayoutOptions.Center,
                FontSize = 18,
                Text = "\ue608",
            };

            backButton.Clicked += (object sender, EventArgs e) =>
            {
                TorqueFinderController.HideContactModal();
            };

            StackLayout backStack = new StackLayout
            {
                Padding = new Thickness(10, 5, 20, 15),
                Children = { backButton }
            };

            TapGestureRecognizer backTap = new TapGestureRecognizer();
            backTap.Tapped += (object sender, EventArgs e) => 
            {
                TorqueFinderController.HideContactModal();
            };
            backStack.GestureRecognizers.Add(backTap);

            title = new Label
            {
                Text = "Contacts",
                TextColor = Color.FromHex("16416e"),
                FontSize = 25,
                VerticalOptions = LayoutOptions.Center
            };

            if (Device.OS == TargetPlatform.Android)
            {
                // On Android the title is only centred within its expanded width; it is not
                // shifted left to offset the back icon.
                title.XAlign = TextAlignment.Center;
            }
            title.HorizontalOptions = LayoutOptions.FillAndExpand;

            double paddingTop = 0;
            int paddingRight = -15;
            int paddingLeft = -25;
            // The font size set here is already 18, so on Android only the padding changes, giving
            // 0 left, 12 top and 10 right instead of -25, 0 and -15.
            if (Device.OS == TargetPlatform.Android)
            {
                paddingTop = 12;
                paddingRight = 10;
                paddingLeft = 0;
                backButton.FontSize = 18;
            }

            // Spacing is therefore 18 on every platform.
            Content = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(paddingLeft, paddingTop, paddingRight, 0),
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.FromHex("f9f9f9"),
                Spacing = backButton.FontSize,
                Children = { backStack, title }
            };
        }
    }
}
