/*
 * Builds the help page's title bar: a back icon and a "Help" title laid out horizontally. Both a
 * click on the icon and a tap anywhere on its padded surrounding stack call
 * TorqueFinderController.HideHelpPage, so the larger padded area also closes the page. Padding,
 * title alignment and icon size differ on Android.
 */
using System;
using Microsoft.AppCenter.Analytics;
using Xamarin.Forms;

namespace TorqueFinder
{
    public class HelpHeader : ContentView
    {
        public Label title;

        public Button backButton;

        public HelpHeader()
        {
            backButton = new IconButton
            {
                BackgroundColor = Color.Transparent,
                BorderColor = Color.White,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 20,
                Text = "\ue608",
            };

            backButton.Clicked += (object sender, EventArgs e) =>
            {
                TorqueFinderController.HideHelpPage();
            };

            StackLayout backStack = new StackLayout
            {
                Padding = new Thickness(10, 5, 20, 15),
                Children = { backButton }
            };

            TapGestureRecognizer backTap = new TapGestureRecognizer();
            backTap.Tapped += (object sender, EventArgs e) => 
            {
                TorqueFinderController.HideHelpPage();
            };
            backStack.GestureRecognizers.Add(backTap);

            title = new Label
            {
                Text = "Help",
                TextColor = Color.White,
                FontSize = 22,
                VerticalOptions = LayoutOptions.Center
            };

            if (Device.OS == TargetPlatform.Android)
            {
                title.XAlign = TextAlignment.Center;
                // Computed while the font size is still 20, before the Android block below lowers
                // it to 18: -20 - 5 - 25 gives a shift of -50, pulling the centred title left.
                title.TranslationX = -backButton.FontSize - 5 - 25;//offsetting spacing from back button
            }
            title.HorizontalOptions = LayoutOptions.FillAndExpand;

            // Non-Android keeps negative left and right padding and no top padding; Android
            // replaces them with 0 left, 12 top and 10 right.
            double paddingTop = 0;
            int paddingRight = -15;
            int paddingLeft = -25;
            if (Device.OS == TargetPlatform.Android)
            {
                paddingTop = 12;
                paddingRight = 10;
                paddingLeft = 0;
                backButton.FontSize = 18;
            }

            // Spacing reuses the back icon's final font size, 18 on Android and 20 elsewhere.
            Content = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(paddingLeft, paddingTop, paddingRight, 0),
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.FromHex("26a9e0"),
                Spacing = backButton.FontSize,
                Children = { backStack, title }
            };
        }
    }
}
