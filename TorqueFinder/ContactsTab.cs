/*
 * Builds a row of five text tabs above a ContactsContent view and keeps one tab, the selected one,
 * coloured blue. Taps and horizontal swipes both end in TabSelected, which tells the content view
 * to move from the old tab's index to the new one. Swipes past either end make the content bounce
 * instead. A tab's position in the list is the index ContactsContent receives, so reordering the
 * list changes which department each tab shows.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;

namespace TorqueFinder
{
    public class ContactsTab : ContentView
    {


        private List<Label> tabs;
        /// <summary>
        /// Always one of the labels in tabs; it starts as the first.
        /// </summary>
        private Label selectedTab;


        private ContactsContent departments;

        public ContactsTab()
        {


            double fontsize;

            if (Device.Idiom == TargetIdiom.Phone)
            {
                fontsize = 16;
            }
            else
            {
                fontsize = 18;
            }

            this.departments = new ContactsContent();

            this.tabs = new List<Label>();

            this.tabs.Add(new Label { Text = "ARC" });
            this.tabs.Add(new Label { Text = "Parts" });
            this.tabs.Add(new Label { Text = "HQ" });
            this.tabs.Add(new Label { Text = "Sales" });
            this.tabs.Add(new Label { Text = "Training" });


            var tapGestureRecognizer = new TapGestureRecognizer();
            // One recognizer is shared by all five labels; the sender tells which label was
            // tapped.
            tapGestureRecognizer.Tapped += (sender, e) => { TabSelected(sender); };

            var tabViews = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 1,
				TranslationX = -7
            };

            foreach (var tab in tabs)
            {
                tab.FontFamily = Device.OnPlatform("SourceSansPro-Semibold", null, null);
                tab.TextColor = Color.Black;
                tab.XAlign = TextAlignment.Center;
                tab.YAlign = TextAlignment.Center;
                tab.FontSize = fontsize;
                // Each tab takes a fifth of the screen width, e.g. a width of 375 gives 75 per
                // tab.
                tab.WidthRequest = DependencyService.Get<IInfoService>().DeviceScreenWidth / 5;
                // Phone gives 16 × 2.5 = 40 high; tablet gives 18 × 2.5 = 45.
                tab.HeightRequest = tab.FontSize * 2.5;

                tab.GestureRecognizers.Add(tapGestureRecognizer);
                tabViews.Children.Add(tab);

            }

            this.selectedTab = tabs[0];
            selectedTab.TextColor = Color.FromRgb(0, 106, 204);


            // Shifts the content down by one font size below the divider line.
            departments.TranslationY = fontsize;

            StackLayout tabDisplay = new StackLayout
            {
                Spacing = 2
            };
            tabDisplay.Children.Add(tabViews);

            tabDisplay.Children.Add(new BoxView
            {
                HeightRequest = 1,
                Color = Color.FromHex("f0f0f2"),
                HorizontalOptions = LayoutOptions.FillAndExpand
            });

            tabDisplay.Children.Add(departments);


            this.Content = tabDisplay;
        }

        private void TabSelected(object tab)
        {

            Label pressedTab = (Label)tab;

            // Tapping the tab that is already selected does nothing.
            if (selectedTab != pressedTab)
            {
                // Runs before selectedTab is reassigned, so IndexOf(selectedTab) still returns the
                // old index.
                this.departments.SwitchDepartments(this.tabs.IndexOf(selectedTab), this.tabs.IndexOf(pressedTab));

                this.selectedTab.TextColor = Color.Black;
                this.selectedTab = pressedTab;
                this.selectedTab.TextColor = Color.FromRgb(0, 106, 204);
            }
        }

        /// <summary>
        /// Handles a horizontal swipe of distance x and ignores moves of 100 or less. A negative x
        /// selects the next tab and a positive x the previous one.
        /// </summary>
        public void SwitchDepartments(double x, object label)
        {

            if (Math.Abs(x) > 100)
            {
                int index = this.tabs.IndexOf(this.selectedTab);

                // Index 4 is the last of the five tabs. Example: x = -150 with index 2 selects
                // tabs[3].
                if (x < 0 && index < 4)
                {

                    this.TabSelected(this.tabs[++index]);

                }
                else if (x > 0 && index > 0)
                {
                    this.TabSelected(this.tabs[--index]);
                }
                else
                {
                    // Reached only on a swipe past an end: positive x on the first tab bounces
                    // right, and negative x on the last tab bounces left.
                    if (index == 0)
                    {
                        this.departments.BounceRight(index);

                    }
                    else
                    {
                        this.departments.BounceLeft(index);
                    }
                }

            }

        }

    }
}
