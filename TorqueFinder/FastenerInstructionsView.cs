/*
 * Builds a fixed, read-only panel of seven bulleted fastener-handling guidelines. It keeps no
 * state and handles no input once constructed. Each guideline is a horizontal row holding a bullet
 * label and a wrapping text label, and all rows stack vertically inside a padded outer layout.
 * Like the app instructions view, it takes its width from the IInfoService registered with
 * DependencyService.
 */
using Xamarin.Forms;

namespace TorqueFinder {
    /// <summary>
    /// Content view used purely for display; nothing about it changes after the constructor runs.
    /// </summary>
    public class FastenerInstructionsView : ContentView {

        /// <summary>
        /// Creates every row at once; adding, removing or reordering a guideline means editing the
        /// Children list below.
        /// </summary>
        public FastenerInstructionsView()
        {
            // The platform's medium label size is reused for every label and to size the bullet
            // column.
            double labelFontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            // Forces the panel to the full device screen width, so an IInfoService implementation
            // must be registered before construction.
            WidthRequest = DependencyService.Get<IInfoService>().DeviceScreenWidth;
            // White background matches the white instruction panel used elsewhere in the app.
            BackgroundColor = Color.White;

            // Padding is 20 on the left, right and bottom and 0 on top, the same as the numbered
            // instructions grid.
            Content = new StackLayout()
            {
                Padding = new Thickness(20, 0, 20, 20),
                Children =
                {
                    new StackLayout()
                    {
                        // Every row repeats this pattern: a bullet label fixed at twice the font
                        // size, 5 units of spacing, then text that fills the rest and wraps. The
                        // fixed bullet width keeps all text starting at one offset; with a 16-unit
                        // font that is 20 padding plus 32 plus 5, so text begins 57 units from the
                        // left edge.
                        Orientation = StackOrientation.Horizontal,
                        Spacing = 5,
                        Children =
                        {
                            new Label_Regular{TextColor = Color.Black, WidthRequest = labelFontSize * 2, FontSize = labelFontSize, Text = "•"},
                            new Label_Regular{XAlign = TextAlignment.Start, FontSize = labelFontSize, VerticalOptions= LayoutOptions.FillAndExpand, TextColor = Color.Black, Text = "Use only Evtalin specified fasteners tightened to the correct torque."}
                        }
                    },
                    new StackLayout()
                    {
                        Orientation = StackOrientation.Horizontal,
                        Spacing = 5,
                        Children =
                        {
                            new Label_Regular{TextColor = Color.Black, WidthRequest = labelFontSize * 2, FontSize = labelFontSize, Text = "•"},
                            new Label_Regular{XAlign = TextAlignment.Start, FontSize = labelFontSize, VerticalOptions= LayoutOptions.FillAndExpand, TextColor = Color.Black, Text = "Connecting rod, valve cap, and suction/discharge nozzle (Evtalin supplied flange) fasteners are modified to prevent fatigue; do not replace them with standard cap screws. For questions about replacing other fasteners with standard cap screws, contact your packager or Evtalin."}
                        }
                    },
                    new StackLayout()
                    {
                        Orientation = StackOrientation.Horizontal,
                        Spacing = 5,
                        Children =
                        {
                            new Label_Regular{TextColor = Color.Black, WidthRequest = labelFontSize * 2, FontSize = labelFontSize, Text = "•"},
                            new Label_Regular{XAlign = TextAlignment.Start, FontSize = labelFontSize, VerticalOptions= LayoutOptions.FillAndExpand, TextColor = Color.Black, Text = "Clean and de-burr all threads."}
                        }
                    },
                    new StackLayout()
                    {
                        Orientation = StackOrientation.Horizontal,
                        Spacing = 5,
                        Children =
                        {
                            new Label_Regular{TextColor = Color.Black, WidthRequest = labelFontSize * 2, FontSize = labelFontSize, Text = "•"},
                            new Label_Regular{XAlign = TextAlignment.Start, FontSize = labelFontSize, VerticalOptions= LayoutOptions.FillAndExpand, TextColor = Color.Black, Text = "Do not use molybdenum disulfide lubricants."}
                        }
                    },
                    new StackLayout()
                    {
                        Orientation = StackOrientation.Horizontal,
                        Spacing = 5,
                        Children =
                        {
                            new Label_Regular{TextColor = Color.Black, WidthRequest = labelFontSize * 2, FontSize = labelFontSize, Text = "•"},
                            new Label_Regular{XAlign = TextAlignment.Start, FontSize = labelFontSize, VerticalOptions= LayoutOptions.FillAndExpand, TextColor = Color.Black, Text = "Do not use Never-Seez for fastener lubrication unless specified or excessive stresses may result with specified torques."}
                        }
                    },
                    new StackLayout()
                    {
                        Orientation = StackOrientation.Horizontal,
                        Spacing = 5,
                        Children =
                        {
                            new Label_Regular{TextColor = Color.Black, WidthRequest = labelFontSize * 2, FontSize = labelFontSize, Text = "•"},
                            new Label_Regular{XAlign = TextAlignment.Start, FontSize = labelFontSize, VerticalOptions= LayoutOptions.FillAndExpand, TextColor = Color.Black, Text = "Use anti-seize lubricants sparingly; excessive amounts cause oil analysis to indicate contamination and may unnecessarily increase maintenance costs."}
                        }
                    },
                    new StackLayout()
                    {
                        Orientation = StackOrientation.Horizontal,
                        Spacing = 5,
                        Children =
                        {
                            new Label_Regular{TextColor = Color.Black, WidthRequest = labelFontSize * 2, FontSize = labelFontSize, Text = "•"},
                            new Label_Regular{XAlign = TextAlignment.Start, FontSize = labelFontSize, VerticalOptions= LayoutOptions.FillAndExpand, TextColor = Color.Black, Text = "Re-preserve any fasteners subject to corrosion after installation."}
                        }
                    }
                }
            };
        }

    }
}
