/*
 * Builds the fastener-type row: a horizontal scroll strip of BoltTypeCell items above a faint
 * fixed caption. The strip starts hidden, and cells are only ever appended, one per AddBoltType
 * call, in call order.
 */
using System;
using Xamarin.Forms;

namespace TorqueFinder
{
    public class BoltTypeSelectorView : ContentView
    {

        public StackLayout boltTypeList;
        public ScrollView scroll;

        public BoltTypeSelectorView()
        {
            BackgroundColor = Color.White;

            boltTypeList = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };

            // The strip starts hidden, and the caption stays in the stack whether or not the strip
            // is shown.
            scroll = new ScrollView
            {
                IsVisible = false,
                Orientation = ScrollOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = 0,
                Content = boltTypeList
            };

            var stackview = new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    scroll,
                    new Label_Regular {
                        Text = "Fastener Type",
                        TextColor = Color.Black,
                        FontSize = 30,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalOptions = LayoutOptions.Center,
                        Opacity = 0.2
                    }
                }
            };

            this.Content = stackview;
        }

        public void AddBoltType(BoltType bolt)
        {
            // Each cell is sized from TorqueFinderController.cellHeight as read at call time, so
            // later changes to that value do not resize cells already added.
            boltTypeList.Children.Add(new BoltTypeCell(bolt, TorqueFinderController.cellHeight));
        }

    }
}
