/*
 * Lays out a horizontally scrolling strip of CompressorCell items, appended one per AddCompressor
 * call, and reports how many have been added.
 */
using Xamarin.Forms;

namespace TorqueFinder
{
    public class CompressorSelectorView : ContentView
    {
        public StackLayout stackview;

        public CompressorSelectorView()
        {
            BackgroundColor = Color.White;

            stackview = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };

            ScrollView scrollView = new ScrollView
            {
                Padding = 0,
                Orientation = ScrollOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = stackview
            };

            this.Content = scrollView;
        }

        public void AddCompressor(Compressor compressor)
        {
            // The cell receives this view's Height at the moment of the call. Before the view is
            // first laid out, that value is still the default -1.
            stackview.Children.Add(new CompressorCell(compressor, this.Height));
        }

        public int NumChildren()
        {
            return stackview.Children.Count;
        }
    }
}
