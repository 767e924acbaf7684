/*
 * Builds the About screen: a logo, a version title, a tappable data-revision label, a last-update
 * label and an update button, stacked and centred. The constructor stores itself in the static
 * TorqueFinderController.aboutTab, which gives other code a path to the public docRevision and
 * lastUpdateLabel fields. docRevision gets no text here and lastUpdateLabel starts empty. Sizes
 * and fonts scale with the screen dimensions read from IInfoService, so the layout keeps its
 * proportions across devices.
 */
using System;
using Xamarin.Forms;

namespace TorqueFinder
{
    public class AboutTab : ContentView
    {
        /// <summary>
        /// Public so it can be reached through TorqueFinderController.aboutTab; its Text is not set
        /// in this constructor.
        /// </summary>
        public Label docRevision;
        public Label lastUpdateLabel;

        public AboutTab()
        {
            // Overwrites any earlier instance, so only the most recently constructed AboutTab is
            // reachable from the controller.
            TorqueFinderController.aboutTab = this;

            // Screen size is read once at construction; with sw = 360 the logo is 120 wide, the
            // revision font 15.84 and the update button 112.5 wide, and none of these change
            // later.
            double sh = DependencyService.Get<IInfoService>().DeviceScreenHeight;
            double sw = DependencyService.Get<IInfoService>().DeviceScreenWidth;

            // Logo
            Image image = new Image()
            {
                Source = "iconBig.png",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = sw / 3,
                Aspect = Aspect.AspectFit,
                TranslationY = -sw * 0.03
            };

            // Document Revision
            docRevision = new Label
            {
                XAlign = TextAlignment.Start,
                FontSize = sw * 0.044,
                TextColor = Color.FromHex("0072c6")
            };

            TapGestureRecognizer docRevisionTap = new TapGestureRecognizer();
            // The whole label is the tap target; tapping opens a fixed external web page through
            // Device.OpenUri.
            docRevisionTap.Tapped += (object sender, EventArgs e) => {
                Device.OpenUri(new Uri("https://www.torque-docs.example/support/ER/?er=ER-63"));
            };
            docRevision.GestureRecognizers.Add(docRevisionTap);

            lastUpdateLabel = new Label
            {
               Text = "",
               XAlign = TextAlignment.Center,
               FontSize = sw * 0.042,
               TextColor = Color.Black
           };

            // Update Button
            Button updateButton = new Button
            {
                Text = "Check For Updates",
                BackgroundColor = Color.FromHex("eeeeee"),
                TextColor = Color.FromHex("222"),
                WidthRequest = sw / 3.2
            };
            // Starts the data update and then records an analytics event; the event is tracked
            // only after UpdateData returns, so if that call throws nothing is logged.
            updateButton.Clicked += (object sender, EventArgs e) =>
            {
                TorqueFinderController.UpdateData();
                Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Check For Updates Tapped");
            };

            Content = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 0,
                Children = {
                    image,
                    new Label_Black { Text = "Evtalin Torque Guide - V" + DependencyService.Get<IInfoService>().AppVersionName, XAlign = TextAlignment.Center, FontSize = sw * 0.06, TextColor = Color.Black},
                    new StackLayout {
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        TranslationY = sh * 0.005,
                        Spacing = sw * 0.01,
                        Children = {
                            new Label { Text = "Torque data coincides with", XAlign = TextAlignment.End, FontSize = sw * 0.042, TextColor = Color.Black },
                            docRevision
                        }
                    },
                    lastUpdateLabel,
                    new BoxView{ BackgroundColor=Color.Transparent, HeightRequest = sh * 0.05},
                    updateButton
                }
            };
        }
    }
}
