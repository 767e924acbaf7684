/*
 * Builds a collapsible help page with three sections, each a tappable header followed by a hidden
 * instructions view. Four parallel collections, indexed by section position, hold the content
 * views, the arrow icons, the headers and the expanded flags. A header tap goes to OnHeaderTapped,
 * which logs an App Center event with the header's title and then either collapses that section or
 * collapses every open section and expands the tapped one. At most one section is open at a time,
 * and the whole list sits in a ScrollView as tall as the screen.
 */
using System;
using Microsoft.AppCenter.Analytics;
using System.Collections.Generic;
using Xamarin.Forms;

namespace TorqueFinder
{
    public class HelpContent : ContentView
    {
        private StackLayout headerStack;
        private double screenHeight, screenWidth;

        /// <summary>
        /// contents, arrows, headers and isExpanded are parallel: positions 0, 1 and 2 refer to the
        /// same section in each, and every method indexes them by that shared position.
        /// </summary>
        private List<ContentView> contents;
        private List<IconLabel> arrows;
        private List<StackLayout> headers;
        private bool[] isExpanded; // use to keep track of expanded / collapsed content
        public HelpContent()
        {
            double fontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
            double smallFontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));

            screenHeight = DependencyService.Get<IInfoService>().DeviceScreenHeight;
            screenWidth = DependencyService.Get<IInfoService>().DeviceScreenWidth;

            contents = new List<ContentView>();
            arrows = new List<IconLabel>();
            headers = new List<StackLayout>();
            // The array size sets how many arrow icons are made; adding a section means growing
            // this array and adding a matching content view and header, or OnHeaderTapped will
            // index past an end.
            isExpanded = new bool[3];
            for (int i = 0; i < isExpanded.Length; i++)
            { 
                // Each arrow starts at rotation 0, the collapsed state, matching isExpanded
                // starting all false.
                arrows.Add(new IconLabel
                {
                    Text = "\ue6b7",
                    TextColor = Color.Black,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    FontSize = fontSize,
                    YAlign = TextAlignment.Center,
                    Rotation = 0,

                });
            }

            // All sections start hidden so that their visibility agrees with isExpanded, which
            // starts all false.
            contents.Add(new AppInstructionsView { IsVisible = false});
            contents.Add(new FastenerInstructionsView { IsVisible = false});
            contents.Add(new TorqueInstructionsView { IsVisible = false});
            
            // Headers

            StackLayout appInstructionsHeader = new StackLayout
            {
                Padding = new Thickness(20,20,20,20),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Children ={
                    new Label {Text = "How to use this app", FontSize = fontSize, TextColor = Color.Black },
                    arrows[0]
                }
            };

            TapGestureRecognizer appInstructionsTap = new TapGestureRecognizer();
            appInstructionsTap.Tapped += (object sender, EventArgs e) =>
            {
                // Each header's tap passes a fixed position; these numbers must match the order in
                // which views were added to contents and arrows.
                OnHeaderTapped(0);
            };
            appInstructionsHeader.GestureRecognizers.Add(appInstructionsTap);
           

            StackLayout fastenerInstructionsHeader = new StackLayout
            {
                Padding = new Thickness(20,20,20,20),
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children ={
                    new Label {Text="Fastener requirements", FontSize = fontSize, TextColor = Color.Black},
                    arrows[1]
                }
            };

            TapGestureRecognizer fastenerInstructionsTap = new TapGestureRecognizer();
            fastenerInstructionsTap.Tapped += (object sender, EventArgs e) => 
            {
                OnHeaderTapped(1);
            };
            fastenerInstructionsHeader.GestureRecognizers.Add(fastenerInstructionsTap);

            StackLayout torqueInstructionsHeader = new StackLayout
            {
                Padding = new Thickness(20,20,20,20),
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children ={
                    new Label {Text="Torque recommendations", FontSize = fontSize, TextColor = Color.Black},
                    arrows[2]
                }
            };
            TapGestureRecognizer torqueInstructionsTap = new TapGestureRecognizer();
            torqueInstructionsTap.Tapped += (object sender, EventArgs e) =>
            {
                OnHeaderTapped(2);
            };
            torqueInstructionsHeader.GestureRecognizers.Add(torqueInstructionsTap);

            headerStack = new StackLayout
            {
                Spacing = 0,
                WidthRequest = screenWidth,
                Children ={
                    appInstructionsHeader, 
                    new BoxView { HorizontalOptions = LayoutOptions.FillAndExpand, HeightRequest = 1, BackgroundColor = Color.FromHex("ddd")},
                    fastenerInstructionsHeader, 
                    new BoxView { HorizontalOptions = LayoutOptions.FillAndExpand, HeightRequest = 1, BackgroundColor = Color.FromHex("ddd")},
                    torqueInstructionsHeader,
                    new BoxView { HorizontalOptions = LayoutOptions.FillAndExpand, HeightRequest = 1, BackgroundColor = Color.FromHex("ddd")},
                    new BoxView { HorizontalOptions = LayoutOptions.FillAndExpand, HeightRequest = screenHeight, BackgroundColor = Color.White}
                }
            };

            // headers is read only by OnHeaderTapped, to find each section's title text for the
            // analytics event.
            headers.Add(appInstructionsHeader);
            headers.Add(fastenerInstructionsHeader);
            headers.Add(torqueInstructionsHeader);

            // Each header is followed directly by its content view, so expanding a section reveals
            // its text right under its header.
            StackLayout stack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                Spacing = 0,
                Children = {    appInstructionsHeader,
                                contents[0],
                                fastenerInstructionsHeader,
                                contents[1],
                                torqueInstructionsHeader,
                                contents[2]
                }
            };

            // Fixed to the screen height so that long expanded content scrolls inside the view.
            ScrollView scroll = new ScrollView
            {
                HeightRequest = screenHeight,
                BackgroundColor = Color.White,
                Content = stack
            };

            Content = scroll;
        }

        // GESTURES ===================================================================

        void appInstructionsHeader_Tapped(object sender, EventArgs e)
        {
            // Same path as the tap gesture on the first header: routes to OnHeaderTapped with that
            // section's position.
            OnHeaderTapped(0);
        }

        void fastenerInstructionsHeader_Tapped(object sender, EventArgs e)
        {
            OnHeaderTapped(1);
        }

        void torqueInstructionsHeader_Tapped(object sender, EventArgs e)
        {
            OnHeaderTapped(2);
        }

        /// <summary>
        /// With section 0 open and section 2 tapped: isExpanded[2] is false, so the loop collapses
        /// 0 and then 2 is expanded; tapping 2 again takes the else branch and leaves every section
        /// closed.
        /// </summary>
        private void OnHeaderTapped(int position)
        {
            string eventName = "Help Content Tapped";
            var pairs = new Dictionary<string, string>();
            // Relies on the header's first child being its title Label; if it were another view,
            // the as cast yields null and reading .Text throws.
            pairs.Add("Content Header", ((headers[position].Children[0]) as Label).Text);
            Analytics.TrackEvent(eventName, pairs);

            if (isExpanded[position] == false)
            {
                // expand, and should collapse all other potentially expanded content
                for (int i = 0; i < contents.Count; i++)
                {
                    if (isExpanded[i] == true)
                    {
                        // collapse the content
                        CollapseInstructions(i);
                    }
                }
                ExpandInstructions(position);
            }
            else
            {
                // collapse
                CollapseInstructions(position);
            }
        }

        // END GESTURES ================================================================

        private void ExpandInstructions(int position)
        {
            ContentView instructionsView = contents[position];

            instructionsView.IsVisible= true;

            // RotateTo animates to 90 degrees over 175 ms and is not awaited, so the flag below is
            // set at once and a quick second tap already sees the section as expanded.
            arrows[position].RotateTo(90, 175);
            isExpanded[position] = true;
        }

        private void CollapseInstructions(int position)
        {
            ContentView instructionsView = contents[position];

            // Views with IsVisible false take no layout space in the StackLayout, so the sections
            // below move up.
            instructionsView.IsVisible = false;

            arrows[position].RotateTo(0, 175);
            isExpanded[position] = false;
        }

    }
}
