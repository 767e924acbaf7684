/*
 * A slide-up panel with a header bar that shows a compressor model's clearance values as styled
 * HTML in a web view. Callers pass in the HTML fragment and the model name for the title. A tap on
 * the panel's content toggles between two offsets. Expanded slides the panel up to just below the
 * toolbar. Reset moves it up by one header height. IsExpanded and the arrow rotation track which
 * of the two states is current. Hide returns the panel to zero translation without touching
 * either.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace TorqueFinder
{
    public class ClearancePopupView : ContentView
    {
        /// <summary>
        /// The two arrow images on either side of the title. Expand turns them 180 degrees and
        /// Reset turns them back to 0.
        /// </summary>
        List<Image> arrows;
        WebView webview;
        Label headerLabel;

        /// <summary>
        /// Reset offsets the panel by this header's rendered Height, so the header's size decides
        /// how far that move goes.
        /// </summary>
        public StackLayout header { get; private set; }

        public bool IsExpanded { get; private set; }

        public ClearancePopupView()
        {
            IsExpanded = false;
            TapGestureRecognizer tapHeader = new TapGestureRecognizer();
            tapHeader.Tapped += OnHeaderTapped;

            arrows = new List<Image>()
                {
                    new Image() { Source="upArrows.png", WidthRequest = 17, VerticalOptions= LayoutOptions.Fill, HorizontalOptions= LayoutOptions.CenterAndExpand, Aspect=Aspect.AspectFit },
                    new Image() { Source="upArrows.png", WidthRequest = 17, VerticalOptions= LayoutOptions.Fill, HorizontalOptions= LayoutOptions.CenterAndExpand, Aspect=Aspect.AspectFit }
                };

            headerLabel = new Label
            {
                Text = "JGM:P:N:Q Clearance Values",
                TextColor = Color.FromHex("16416e"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 5, 0, 0)
            };

            // Header height is 50, plus the bottom safe area when there is one; that inset is also
            // the bottom padding, so the title and arrows keep their 50.
            header = new StackLayout
            {
                Spacing = 0,
                HeightRequest = (Constants.SAFE_AREA_BOTTOM > 0) ? Constants.SAFE_AREA_BOTTOM + 50 : 50,
                BackgroundColor = Color.FromHex("f0f0f2"),
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0, 0, 0, Constants.SAFE_AREA_BOTTOM),
                Children = {
                    arrows[0],
                    headerLabel,
                    arrows[1]
                }
            };

            webview = new WebView()
            {
                BackgroundColor = Color.Black,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            // The bottom padding equals TOOLBAR_HEIGHT, which itself grows with the top safe-area
            // inset.
            Content = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White,
                Padding = new Thickness(0, 0, 0, Constants.TOOLBAR_HEIGHT),
                Children =
                {
                    new BoxView
                    {
                        // One-unit gray divider lines sit directly above and below the header.
                        HeightRequest = 1,
                        Color = Color.FromHex("aaaaaa"),
                        HorizontalOptions = LayoutOptions.Fill
                    },
                    header,
                    new BoxView
                    {
                        HeightRequest = 1,
                        Color = Color.FromHex("aaaaaa"),
                        HorizontalOptions = LayoutOptions.Fill
                    },
                    webview
                }
            };

            // The recognizer is attached to the whole content stack, not only to the header, so a
            // tap elsewhere on that stack also toggles the panel.
            Content.GestureRecognizers.Add(tapHeader);
        }

        /// <summary>
        /// Wraps the fragment in a page with a fixed-scale viewport and CSS rules: lettered ordered
        /// lists, blue table heads, alternating row shading, and extra space before a paragraph
        /// that follows a table or list. The doubled braces are literal CSS braces in the
        /// interpolated string, and the doubled quotes are literal quotes in the verbatim string.
        /// </summary>
        internal void SetContentHtml(string htmlContent)
        {
            webview.Source = new HtmlWebViewSource
            {
                Html = $@"
                <head>
                    <meta name='viewport' content='width=device-width, initial-scale=1.0, maximum-scale=1.0, minimum-scale=1.0, user-scalable=yes'>
                        <style>
                            ol{{
                                list-style-type: lower-alpha;
                            }}
                            thead{{
                                background:#0072c6;
                                color: #fff
                            }}
                            p {{
                                font-weight: bold;
                                font-size: 20px;
                                margin-top: 20px;
                            }}
                            table + p, ol + p{{
                                margin-top: 50px;
                            }}
                            body{{
                                font-family:Helvetica, Arial, ""Lucida Grande"", sans-serif
                            }}
                            td{{
                                padding:5px
                            }}
                            table{{
                                margin-bottom:20px;
                                border: 1px solid #d0d0d0;
                                border-collapse: collapse;
                            }}
                            tr:nth-child(even) {{
                                background: #e0e0e0
                            }}
                            tr:nth-child(odd) {{
                                background: #FFF
                            }}
                        </style>
                </head>
                <body>{htmlContent}</body>"
            };
        }

        /// <summary>
        /// Replaces the default title, so a name of "JGM" gives "JGM Clearance Values".
        /// </summary>
        internal void SetCompressorModelName(string name)
        {
            headerLabel.Text = $"{name} Clearance Values";
        }
       
        /// <summary>
        /// Picks the animation from the current flag and only then flips it. Because Expand and
        /// Reset are not awaited here, the flag already shows the target state while the slide is
        /// still running.
        /// </summary>
        async void OnHeaderTapped(object sender, EventArgs e)
        {
            if (IsExpanded)
            {
                Reset();
            }
            else
            {
                Expand();
            }
            IsExpanded = !IsExpanded;
        }

        /// <summary>
        /// Slides up by the page height minus TOOLBAR_HEIGHT over 250 ms; with a page height of 800
        /// and a toolbar of 65, that is -735. The arrows flip only after the slide finishes,
        /// because the translation is awaited.
        /// </summary>
        public async void Expand()
        {
            await this.TranslateTo(0, -App.Current.MainPage.Height + Constants.TOOLBAR_HEIGHT, 250);  

            foreach (Image img in arrows)
            {
                img.Rotation = 180;
            }
        }

        /// <summary>
        /// Goes back to zero translation over 150 ms without awaiting, and leaves IsExpanded and
        /// the arrow rotation as they were.
        /// </summary>
        public void Hide()
        {
            this.TranslateTo(0, 0, 150);
        }

        /// <summary>
        /// The slide is not awaited, so the arrows return to 0 at once while the 250 ms move to
        /// minus the header height is still running.
        /// </summary>
        public void Reset()
        {
            this.TranslateTo(0, -header.Height, 250);

            foreach (Image img in arrows)
            {
                img.Rotation = 0;
            }
        }
    }
}
