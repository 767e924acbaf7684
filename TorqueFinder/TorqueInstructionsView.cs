/*
 * Builds a fixed page of torque wrench instructions as a two-column grid, all in the constructor,
 * with no data binding. The narrow left column carries step numbers. The wide right column carries
 * headings, instruction text, a formula and two images, one of which spans both columns. Sizes
 * come from the platform's small label font size and the screen width reported by IInfoService.
 * The grid is placed in a StackLayout that becomes the view's content.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using TorqueFinder;
using FFImageLoading.Forms;

namespace TorqueFinder
{
    public class TorqueInstructionsView : ContentView
    {
        public TorqueInstructionsView ()
        {
            // The small named font size sets every label's font and, through the first column
            // definition, the width of the step-number column.
            var labelTextSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            // Requests the full screen width reported by IInfoService, the same value that sizes
            // both images below.
            this.WidthRequest = DependencyService.Get<IInfoService>().DeviceScreenWidth;
            this.BackgroundColor = Color.White;
            VerticalOptions = LayoutOptions.FillAndExpand;
    
            // Every row sizes to its content, and the rows are filled top to bottom by the row
            // index passed to each Add call.
            Grid mainGrid = new Grid()
                {
                    
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.White,
                    Padding = new Thickness(20, 0, 20, 20),
                    RowDefinitions = {
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    },
                    ColumnDefinitions = {
                        new ColumnDefinition { Width = new GridLength(labelTextSize * 1.5, GridUnitType.Absolute) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                    }

                };
    
            
            
            // Numbers sit only on rows where a step begins. Step 3 covers rows 2 and 3, step 4
            // covers rows 4 to 10, and step 8 continues through row 18. Inserting a row means
            // moving every later number and text index together. The first column is 1.5 times the
            // font size, for example 21 units for a 14-unit font.
            mainGrid.Children.Add (new Label_Regular {TextColor = Color.Black, FontSize = labelTextSize, Text = "1."  },0,0);
            mainGrid.Children.Add(new Label_Regular{TextColor = Color.Black, FontSize = labelTextSize, Text = "2."  },0,1);
            mainGrid.Children.Add(new Label_Regular{TextColor = Color.Black, FontSize = labelTextSize, Text = "3."  },0,2);
			mainGrid.Children.Add(new Label_Regular{TextColor = Color.Black, FontSize = labelTextSize, Text = "4."  },0,4);
            mainGrid.Children.Add(new Label_Regular{TextColor = Color.Black, FontSize = labelTextSize, Text = "5."  },0,11);
            mainGrid.Children.Add(new Label_Regular{TextColor = Color.Black, FontSize = labelTextSize, Text = "6."  },0,12);
            mainGrid.Children.Add(new Label_Regular{TextColor = Color.Black, FontSize = labelTextSize, Text = "7."  },0,13);
            mainGrid.Children.Add(new Label_Regular{TextColor = Color.Black, FontSize = labelTextSize, Text = "8."  },0,14);

            mainGrid.Children.Add(new Label_Regular { HorizontalTextAlignment = TextAlignment.Start, 
                FontSize = labelTextSize,TextColor = Color.Black , VerticalOptions = LayoutOptions.FillAndExpand, 
                Text = "Qualified personnel must use a properly calibrated torque wrench to correctly "
                +"torque fasteners. Do not break fasteners loose with a torque wrench; it may overload the "
                +"wrench and affect accuracy. Determine torque wrench accuracy range - most are not accurate "
                +"over their entire range."},1,0);

            // Paired with the "2." label at column 0, row 1; text always goes in column 1 of the
            // same row as its number.
            mainGrid.Children.Add(new Label_Regular { HorizontalTextAlignment = TextAlignment.Start, 
                FontSize = labelTextSize, TextColor = Color.Black,VerticalOptions = LayoutOptions.FillAndExpand, 
                Text = "Clean and de-burr all threads before assembly. Ensure no oil or debris is in the bottom"
                + " of the bolt hole when installing bolts. Apply oil only to fasteners, not in the bolt hole."},1,1);

            // A plain Label, as on rows 4, 7 and 9, marks a heading that introduces the rows below
            // it; body text uses Label_Regular. XAlign sets the same horizontal alignment as
            // HorizontalTextAlignment.
            mainGrid.Children.Add(new Label {XAlign = TextAlignment.Start, 
                FontSize = labelTextSize, TextColor = Color.Black,VerticalOptions = LayoutOptions.FillAndExpand, 
                Text = "For Evtalin pressure containing components (includes cylinders, valve caps, cylinder heads, "
                             +"unloaders, gas passage caps, flanges, and packings):" },1,2);
			
            // Sits on row 3, which has no number, so it reads as part of step 3. Example: for a
            // full torque of 200 lb x ft, the repeated passes run at 50, 100, 150 and 200.
            mainGrid.Children.Add(new Label_Regular { XAlign = TextAlignment.Start, 
                FontSize = labelTextSize, TextColor = Color.Black,VerticalOptions = LayoutOptions.FillAndExpand, 
                Text = "For fasteners arranged in a circle, tighten opposing pairs in a criss-cross pattern. "
                    + "For 3-bolt valve caps, tighten in this pattern: 1-2-3, 2-3-1, 3-1-2. "
                    + "Use the pattern to close the joint without exceeding 25% of full torque."
                    +" Repeat the pattern for 25%, 50%, 75%, and 100% of full torque. Repeat "
                    +"the 100% torque until fasteners stop moving." },1,3);

            mainGrid.Children.Add(new Label { HorizontalTextAlignment = TextAlignment.Start, 
                FontSize = labelTextSize, TextColor = Color.Black, VerticalOptions = LayoutOptions.FillAndExpand, 
                Text = "For main bearing cap and connecting rod cap fasteners:"},1,4);
           
            mainGrid.Children.Add(new Label_Regular { HorizontalTextAlignment = TextAlignment.Start, 
                FontSize = labelTextSize, TextColor = Color.Black, VerticalOptions = LayoutOptions.FillAndExpand, 
                Text = "If the bearing cap is stamped with torque pattern numbers, tighten fasteners in that pattern. "
                    +"If not stamped, follow the pattern on the image below:" },1,5);
            // The Add overload with four indexes takes left, right, top and bottom, so this image
            // spans columns 0 and 1 in row 6 only. Its width request is two thirds of the screen
            // width, for example 240 on a 360-wide screen.
            mainGrid.Children.Add (new Image(){Source="TorquePattern.png", WidthRequest = DependencyService.Get<IInfoService>().DeviceScreenWidth * 2/3, Aspect = Aspect.AspectFit},0,2,6,7);


            mainGrid.Children.Add(new Label { HorizontalTextAlignment = TextAlignment.Start, FontSize = labelTextSize, 
                TextColor = Color.Black, VerticalOptions = LayoutOptions.FillAndExpand, 
                Text = "Where torque and turn IS NOT USED:" },1,7);
            // Example: with a final torque of 120 lb x ft, the joint is closed at no more than 60
            // before the 120 passes.
            mainGrid.Children.Add(new Label_Regular {  HorizontalTextAlignment = TextAlignment.Start, FontSize = labelTextSize,
                TextColor = Color.Black, VerticalOptions = LayoutOptions.FillAndExpand, 
                Text = "Do not exceed 50% of final torque to close joint. Once closed, "
                    + "apply 100% of final torque in the same pattern. Repeat 100% "
                    + "torque until fasteners stop moving."}
                    ,1,8);

            // This heading and the text under it fill rows 9 and 10, the last rows of step 4
            // before step 5 starts on row 11.
            mainGrid.Children.Add(new Label { HorizontalTextAlignment = TextAlignment.Start, FontSize = labelTextSize,
                TextColor = Color.Black, VerticalOptions = LayoutOptions.FillAndExpand, Text = "Where torque and turn IS USED:"},1,9);
            mainGrid.Children.Add(new Label_Regular { HorizontalTextAlignment = TextAlignment.Start, 
                FontSize = labelTextSize,TextColor = Color.Black, VerticalOptions = LayoutOptions.FillAndExpand, 
                Text = "Apply 100% of pre-torque to close joint. Repeat 100% "
                    + "torque until fasteners stop moving. Finally, apply the "
                    + "full turn value to each fastener once in the same pattern."}
                    ,1,10);

			mainGrid.Children.Add(new Label_Regular {  HorizontalTextAlignment = TextAlignment.Start, 
                FontSize = labelTextSize,TextColor = Color.Black, VerticalOptions = LayoutOptions.FillAndExpand, 
                Text = "Always apply a steady, slow force to a torque wrench, and stop "
                    + "immediately when the wrench clicks. Do not bounce, jerk, or "
                    + "double tap the wrench - it increases the set torque "
                    + "significantly. Perform final tightening with a torque "
                    + "wrench."}
                    ,1,11);
			mainGrid.Children.Add(new Label_Regular {  HorizontalTextAlignment = TextAlignment.Start, 
                FontSize = labelTextSize,TextColor = Color.Black, VerticalOptions = LayoutOptions.FillAndExpand, 
                Text = "When finished, reset torque wrench to its lowest setting to relax "
                    + "the spring. A torque wrench left in a high setting stresses the spring "
                    + "and decreases accuracy with time."}
                    ,1,12);
            
            // Example: 1000 lb x ft wanted through a multiplier with an actual advantage of 4
            // needs a wrench setting of 250 lb x ft.
            mainGrid.Children.Add(new Label_Regular {  HorizontalTextAlignment = TextAlignment.Start, 
                FontSize = labelTextSize,TextColor = Color.Black, VerticalOptions = LayoutOptions.FillAndExpand, 
                Text = "To determine the torque wrench setting when using a torque "
                    + "multiplier, divide the desired fastener torque by the multiplier "
                    + "actual mechanical advantage, not the design mechanical advantage. "
                    + "See manufacturer documentation for multiplier."}
                    ,1,13);
            

            mainGrid.Children.Add(new Label_Regular { HorizontalTextAlignment = TextAlignment.Start, 
                FontSize = labelTextSize, TextColor = Color.Black, VerticalOptions = LayoutOptions.FillAndExpand, 
                Text = "If using an offset adapter with a torque wrench, the torque "
                    + "setting is not the actual torque applied, unless the "
                    + "adapter is 90° to the torque wrench. To determine the correct "
                    + "torque setting:" } 
                    ,1,14);
            
            // Example: Ta = 100 lb x ft, L = 1 ft and A = 0.25 ft give Tw = 100 × 1 ÷ 1.25 = 80 lb
            // x ft.
            mainGrid.Children.Add(new Label_Regular { HorizontalTextAlignment = TextAlignment.Start, FontSize = labelTextSize, 
                TextColor = Color.Black, VerticalOptions = LayoutOptions.FillAndExpand, Text = "Tw = Ta x [L÷(L+A)]" } 
                    ,1,15);
            
            // Puts all four definitions in one label, separated by carriage return characters, so
            // they share row 16.
            mainGrid.Children.Add(new Label_Regular { HorizontalTextAlignment = TextAlignment.Start, FontSize = labelTextSize, 
                TextColor = Color.Black, VerticalOptions = LayoutOptions.FillAndExpand, 
                Text = "Tw = Torque wrench setting, lb x ft or N·m.\rTa = Torque required at fastener, lb x ft or N·m.\r"
                    +"L = Length of wrench, ft or m (from square drive end to center point of force on handle).\r"
                    +"A = Wrench length added by adapter, ft or m (measured through end " 
                    + "of adapter on a line parallel to the center line of the wrench)." } 
                    ,1,16);

           

            // The image width is the smaller of the screen width and 350, each reduced by the
            // number column width minus the left padding. Example: a 14-unit font gives 21 − 20 =
            // 1. A 320-wide screen gives min(319, 349) = 319, and a 400-wide screen gives 349.
            var wrenchAdapterWidth = Math.Min(DependencyService.Get<IInfoService>().DeviceScreenWidth - 
                    (labelTextSize * 1.5 - mainGrid.Padding.Left),350 - (labelTextSize * 1.5 - mainGrid.Padding.Left));
            // The height request is 0.372 times the width, for example 129.8 for a width of 349,
            // and AspectFit keeps the image inside that box.
            mainGrid.Children.Add(new Image(){Source="wrenchAdapter.png",
                WidthRequest = wrenchAdapterWidth,
                HeightRequest = wrenchAdapterWidth * .372, // restricting height here
                Aspect = Aspect.AspectFit},1,17);

            // Example: 240 lb x in ÷ 12 = 20 lb x ft.
            mainGrid.Children.Add(new Label_Regular { HorizontalTextAlignment = TextAlignment.Start, FontSize = labelTextSize, 
                TextColor = Color.Black, VerticalOptions = LayoutOptions.FillAndExpand, 
                Text = "NOTE: Lb x In ÷ 12 = Lb x Ft"} 
                    ,1,18);

            // The StackLayout fills and expands vertically, like the grid inside it, so the grid
            // can take the height the parent gives.
            StackLayout combinedLayout = new StackLayout ();
            combinedLayout.VerticalOptions = LayoutOptions.FillAndExpand;
            combinedLayout.Children.Add (mainGrid);

            this.Content = combinedLayout;
        }
    }

}
