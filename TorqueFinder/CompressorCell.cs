/*
 * CompressorCell draws one tappable compressor tile: the model image above its name, with a strip
 * near the bottom. A tap passes the cell to TorqueFinderController.SelectCompressorCell, and
 * Select and Deselect only swap colors, so the caller decides which cell looks chosen. Each new
 * cell also writes its height into the shared TorqueFinderController.cellHeight, so the last cell
 * built sets that value.
 */
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;

namespace TorqueFinder
{
    public class CompressorCell : ContentView
    {
        public Compressor compressor;
        public BoxView boxShadow;
        public Grid compressorNamesGrid;

        public CompressorCell(Compressor comp, double parentHeight)
        {
            TorqueFinderController.cellHeight = parentHeight;
            // Width follows the main page, not the parent: a page 900 wide gives each cell 400, so
            // two cells and a bit fit across.
            this.WidthRequest = Application.Current.MainPage.Width / 2.25f;

            var compressorTapGesture = new TapGestureRecognizer();
            compressorTapGesture.Tapped += (sender, e) =>
            {
                TorqueFinderController.SelectCompressorCell((CompressorCell)sender);
            };
            this.GestureRecognizers.Add(compressorTapGesture);

            this.VerticalOptions = LayoutOptions.FillAndExpand;

            compressor = comp;

            CachedImage compImage = new CachedImage();
            compImage.HeightRequest = parentHeight * 0.475;
            compImage.VerticalOptions = LayoutOptions.EndAndExpand;
            compImage.HorizontalOptions = LayoutOptions.CenterAndExpand;
            compImage.Aspect = Aspect.AspectFit;

            byte[] encodedDataAsBytes = comp.CompressorModelImage;
            if (encodedDataAsBytes != null)
            {
                // The factory makes a fresh MemoryStream over the same bytes each time the image
                // loads. With no bytes the image has no source but still takes its requested
                // height.
                compImage.Source = ImageSource.FromStream(() => new MemoryStream(encodedDataAsBytes));
            }
            
            Label compName = new Label { TextColor = Color.Black, Text = comp.CompressorModelDescription, FontSize = parentHeight * 0.18 };
            compName.HorizontalOptions = LayoutOptions.Center;
            compName.VerticalOptions = LayoutOptions.StartAndExpand;

            boxShadow = new BoxView {
                HeightRequest = parentHeight * 0.65,
                BackgroundColor = Color.White
            };

            var stackedImageAndTitle = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                Spacing = 10,
                Children = {
                    compImage,
                    compName
                }
            };

            AbsoluteLayout container = new AbsoluteLayout();
            // One tenth of 70% of the height, cut to an int. Halving then loses the odd unit,
            // which x adds back: height 300 gives 21, so x = 10 + 1 = 11.
            int compContainerMargin =  (int)((parentHeight * 0.70) * 0.10);
            // The child is added with no flags and switched to SizeProportional below. As a result
            // x and y stay in device units, while width 0.9 and height 1 become fractions of the
            // container.
            container.Children.Add(stackedImageAndTitle,
                                  new Rectangle(
                                      x: compContainerMargin/2 + compContainerMargin % 2,
                                      y: 0,
                                      width: 0.9,
                                      height: 1
                                  ),
                                  AbsoluteLayoutFlags.None
                                  );

            // The strip's top sits at 93.5% of the parent height, below the image and name.
            container.Children.Add(boxShadow,
                                  new Rectangle(
                                      x: 0,
                                      y: parentHeight * 0.935,
                                      width: 1,
                                      height: 1
                                  ),
                                  AbsoluteLayoutFlags.None
                                  );

            AbsoluteLayout.SetLayoutFlags(stackedImageAndTitle, AbsoluteLayoutFlags.SizeProportional);
            AbsoluteLayout.SetLayoutFlags(boxShadow, AbsoluteLayoutFlags.SizeProportional);

            this.Content = container;

        }

        /// <summary>
        /// Sets fixed hex colors on both the cell background and the strip; Deselect puts both back
        /// to white.
        /// </summary>
        public void Select()
        {
            this.BackgroundColor = Color.FromHex("edeceb");
            this.boxShadow.BackgroundColor = Color.FromHex("0072c6");
        }

        public void Deselect()
        {
            this.BackgroundColor = Color.White;
            this.boxShadow.BackgroundColor = Color.White;
        }
    }
}
