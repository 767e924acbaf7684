/*
 * Builds a centred column of three tappable links, each an image above a blue caption, that open
 * support web pages. A tap briefly dims the link, opens its address with Device.OpenUri and
 * records a "Link Tapped" analytics event naming the link. Image and caption sizes scale from one
 * font size chosen by device type.
 */
using System;
using Xamarin.Forms;

namespace TorqueFinder
{
    public class LinksTab : ContentView
    {
        public LinksTab()
        {
            // Phone uses the small named size; tablets and other idioms use the large one.
            double fontsize;

            if (Device.Idiom == TargetIdiom.Phone)
            {
                fontsize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            }
            else
            {
                fontsize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
            }

            // Images are four font sizes big. This one is limited by width, while the other two
            // are limited by height.
            Image manuals = new Image
            {
                Source = ImageSource.FromFile("productManuals.png"),
                Aspect = Aspect.AspectFit,
                WidthRequest = fontsize*4,
            };

            StackLayout manualsLayout = new StackLayout
            {
                Children = {
                    manuals,
                    new Label
                    {
                        Text = "  Product Manuals",
                        TextColor = Color.FromHex("08c"),
                        FontSize = fontsize,
                        XAlign = TextAlignment.Center,
                        YAlign = TextAlignment.Center

                    }
                }
            };

            var tapGestureRecognizer = new TapGestureRecognizer();
            // The recognizer is attached to the whole StackLayout, so the sender is that layout
            // and the cast holds.
            tapGestureRecognizer.Tapped += async (sender, e) =>
            {
                StackLayout s = (StackLayout)sender;

                // Awaits the fade to half opacity over 100 ms, then starts the fade back without
                // waiting, so the page opens while the layout is still restoring.
                await s.FadeTo(.5, 100);
                s.FadeTo(1, 100);
                Device.OpenUri(new Uri("https://www.compressor-maker.example/Support/Manuals/Product-Technical-Manuals/"));
                // The Link property records which link was tapped in the analytics data.
                Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Link Tapped", new System.Collections.Generic.Dictionary<string, string>
                    {
                        { "Link", "Product Manuals" }
                    });
            };

            manualsLayout.GestureRecognizers.Add(tapGestureRecognizer);

            // Sized by height, unlike the manuals image.
            Image references = new Image
            {
                Source = ImageSource.FromFile("engineeringReferences.png"),
                Aspect = Aspect.AspectFit,
                HeightRequest = fontsize*4
            };

            StackLayout referencesLayout = new StackLayout
            {
                Children = {
                    references,
                    new Label
                    {
                        Text = "  Engineering References",
                        TextColor = Color.FromHex("08c"),
                        FontSize = fontsize,
                        XAlign = TextAlignment.Center,
                        YAlign = TextAlignment.Center
                    }
                }
            };

            var tapGestureRecognizer2 = new TapGestureRecognizer();
            // Same dim, open and track sequence as the manuals link.
            tapGestureRecognizer2.Tapped += async (sender, e) =>
            {
                StackLayout s = (StackLayout)sender;

                await s.FadeTo(.5, 100);
                s.FadeTo(1, 100);
                Device.OpenUri(new Uri("https://www.compressor-maker.example/Support/Engineering-References/"));
                Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Link Tapped", new System.Collections.Generic.Dictionary<string, string>
                    {
                        { "Link", "Engineering References" }
                    });
            };

            referencesLayout.GestureRecognizers.Add(tapGestureRecognizer2);

            Image tech = new Image
            {
                Source = ImageSource.FromFile("techBulletin.png"),
                Aspect = Aspect.AspectFit,
                HeightRequest = fontsize*4
            };

            StackLayout bulletinsLayout = new StackLayout
            {
                Children = {
                    tech,
                    new Label
                    {
                        Text = "  Technical Bulletins",
                        TextColor = Color.FromHex("08c"),
                        FontSize = fontsize,
                        XAlign = TextAlignment.Center,
                        YAlign = TextAlignment.Center
                    }
                }
            };

            var tapGestureRecognizer3 = new TapGestureRecognizer();
            // Same dim, open and track sequence as the other two links.
            tapGestureRecognizer3.Tapped += async (sender, e) =>
            {
                StackLayout s = (StackLayout)sender;

                await s.FadeTo(.5, 100);
                s.FadeTo(1, 100);

                // The bulletins link reports itself as "CTBs" rather than by its caption text.
                Device.OpenUri(new Uri("https://www.compressor-maker.example/Support/CTB/"));

                Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Link Tapped", new System.Collections.Generic.Dictionary<string, string>
                    {
                        { "Link", "CTBs" }
                    });
            };

            bulletinsLayout.GestureRecognizers.Add(tapGestureRecognizer3);
            // Display order is manuals, bulletins, references, which is not the order the layouts
            // were built in.
            StackLayout linksLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                Spacing = 20,
                Padding = new Thickness(25),
                HorizontalOptions = LayoutOptions.Center,
				Children = {
					manualsLayout,
					bulletinsLayout,
                    referencesLayout,
                }
            };

            Content = linksLayout;
        }
    }
}
