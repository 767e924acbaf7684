/*
 * Builds the horizontal selection tiles for bolt types and bolt sizes, each sized from a parent
 * height passed in when it is built. Each tile shows an image or text above a white strip near its
 * bottom, and a tap sends it to TorqueFinderController. Select and Deselect swap the tile
 * background and the strip colour. BoltSizeSelectorView holds a hidden horizontal scroll strip
 * that AddBoltSize fills with size tiles, and it reads each tile's text from the TorqueData lookup
 * lists.
 */
using System;
using System.IO;

using Xamarin.Forms;
using FFImageLoading.Forms;

using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Plugin.Connectivity;

namespace TorqueFinder
{
    #region Bolt Type
    /// <summary>
    /// Tile for one bolt type: its image, with a description and grade under it.
    /// </summary>
    public class BoltTypeCell : ContentView
    {
        public BoltType btype;
        public BoxView boxShadow;
        public CachedImage image;

        public BoltTypeCell(BoltType passedBolt, double parentHeight)
        {
            VerticalOptions = LayoutOptions.FillAndExpand;
            // Every size comes from parentHeight: with 200 the tile is 140 wide, the image 95 high
            // and the font 24 or 23.8.
            WidthRequest = parentHeight * 0.7;
            this.btype = passedBolt;

            this.image = new CachedImage()
            {
                Source = "noImage.png",
                HeightRequest = parentHeight * 0.475,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit
            };
            // Strings of 100 characters or fewer keep the placeholder image. Longer strings are
            // read as base64 image bytes.
            if (this.btype.BoltTypeImage.Length > 100)
            {
                var imageAsBytes = Convert.FromBase64String(this.btype.BoltTypeImage);
                // The lambda builds a new stream over the same decoded bytes each time the loader
                // asks for one.
                this.image.Source = ImageSource.FromStream(() => new MemoryStream(imageAsBytes));
            }
            Label name = new Label()
            {
                Text = this.btype.BoltTypeDescription,
                TextColor = Color.Black,
                XAlign = TextAlignment.Center
            };
            // The grade is added after a space unless it is exactly one space character.
            if (this.btype.BoltTypeGradeValue != " ")
                name.Text = name.Text + " " + this.btype.BoltTypeGradeValue;
            // Labels of 25 characters or more get a slightly smaller font.
            if (name.Text.Length < 25)
                name.FontSize = parentHeight * 0.12;
            else
                name.FontSize = parentHeight * 0.119;

            name.VerticalOptions = LayoutOptions.StartAndExpand;
            name.HorizontalOptions = LayoutOptions.Center;

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (sender, e) => {
                // The sender is the view that holds the recognizer, so the cast gives this tile.
                TorqueFinderController.SelectBoltTypeCell((BoltTypeCell)sender);
            };
            GestureRecognizers.Add(tapGestureRecognizer);

            boxShadow = new BoxView()
            {
                HeightRequest = parentHeight * 0.65,
                BackgroundColor = Color.White
            };

            StackLayout sl = new StackLayout()
            {
                Padding = new Thickness(0, parentHeight * 0.05, 0, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                Children = { image, name }
            };
            AbsoluteLayout al = new AbsoluteLayout();
            al.Children.Add(sl, new Rectangle(0, .5, 1, 1), AbsoluteLayoutFlags.None);
            al.Children.Add(boxShadow, new Rectangle(0, parentHeight * 0.935, 1, 1), AbsoluteLayoutFlags.None);

            AbsoluteLayout.SetLayoutFlags(sl, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutFlags(boxShadow, AbsoluteLayoutFlags.HeightProportional | AbsoluteLayoutFlags.WidthProportional);

            Content = al;
        }

        /// <summary>
        /// Marks the tile as selected by tinting its background and colouring the bottom strip.
        /// </summary>
        public void Select()
        {
            BackgroundColor = Color.FromHex("edeceb");
            boxShadow.BackgroundColor = Color.FromHex("0072c6");
        }

        /// <summary>
        /// Puts the background and strip back to how the constructor left them.
        /// </summary>
        public void Deselect()
        {
            BackgroundColor = Color.Transparent;
            boxShadow.BackgroundColor = Color.White;
        }
    }
    #endregion

    #region Bolt Size
    public class BoltSizeSelectorView : ContentView
    {
        public StackLayout boltSizeList;
        public ScrollView scroll;

        public BoltSizeSelectorView()
        {
            BackgroundColor = Color.White;

            boltSizeList = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
            };
            // The scroll strip starts hidden, so the faint "Fastener Size" caption is all that
            // shows.
            scroll = new ScrollView
            {
                Orientation = ScrollOrientation.Horizontal,
                Padding = 0,
                IsVisible = false,
                Content = boltSizeList
            };

            StackLayout frame = new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    scroll,
                    new Label_Regular
                    {
                        Text = "Fastener Size",
                        TextColor= Color.Black,
                        FontSize = 30,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalOptions = LayoutOptions.Center,
                        Opacity = .2
                    }
                }
            };

            Content = frame;
        }

        /// <summary>
        /// Uses the view's Height at the moment of the call, so the new tile is sized by the height
        /// laid out then.
        /// </summary>
        public void AddBoltSize(Bolt bolt)
        {
            boltSizeList.Children.Add(new BoltSizeCell(bolt, Height));
        }
    }


    /// <summary>
    /// Tile for one bolt: its size and threads per inch, each under a small caption.
    /// </summary>
    public class BoltSizeCell : ContentView
    {
        public Bolt bolt;
        protected BoxView boxShadow;

        public BoltSizeCell(Bolt passedBolt, double parentHeight)
        {
            WidthRequest = parentHeight * 0.7;
            this.bolt = passedBolt;

            // The size is looked up by BoltSizeId. Sizes without "#" get an inch mark, so 1/2
            // becomes 1/2".
            string size = TorqueData.BoltSizes.Find(x => x.BoltSizeId == bolt.BoltSizeId).BoltSizeDescription ?? "";
            if (!size.Contains("#"))
                size = size + "\"";

            Label boltSize = new Label()
            {
                Text = size,
                XAlign = TextAlignment.Center,
                TextColor = Color.Black,
                FontSize = parentHeight / 5
            };
            Label threadsPerInch = new Label()
            {
                XAlign = TextAlignment.Center,
                Text = TorqueData.BoltTpis.Find(x => x.BoltThreadPerInchId == bolt.BoltThreadPerInchId).BoltThreadPerInchDescription ?? "",
                TextColor = Color.Black,
                FontSize = parentHeight / 5
            };
            // A thread count of "0" is shown as N/A.
            if (threadsPerInch.Text == "0")
                threadsPerInch.Text = "N/A";
            var boltSizeLabel = new Label { Text = "SIZE:", TextColor = Color.Black, XAlign = TextAlignment.Start, FontSize = parentHeight / 10 };
            var threadsPerInchLabel = new Label { Text = "TPI:", TextColor = Color.Black, XAlign = TextAlignment.Start, FontSize = parentHeight / 10 };

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (sender, e) => {
                // Passes this tile directly instead of casting the sender.
                TorqueFinderController.SelectBoltSizeCell(this);
            };
            GestureRecognizers.Add(tapGestureRecognizer);

            boxShadow = new BoxView()
            {
                HeightRequest = parentHeight * 0.65,
                BackgroundColor = Color.White
            };

            AbsoluteLayout al = new AbsoluteLayout();
            // Each child is placed at absolute offsets set from WidthRequest and parentHeight:
            // captions at 7.5% across and values at 5%. Each child gets a box the size of the
            // whole tile.
            al.Children.Add(boltSizeLabel, new Rectangle(WidthRequest * .075, parentHeight * .125, WidthRequest, parentHeight), AbsoluteLayoutFlags.None);
            al.Children.Add(boltSize, new Rectangle(WidthRequest * .05, parentHeight * .26, WidthRequest, parentHeight), AbsoluteLayoutFlags.None);
            al.Children.Add(threadsPerInchLabel, new Rectangle(WidthRequest * .075, parentHeight * .52, WidthRequest, parentHeight), AbsoluteLayoutFlags.None);
            al.Children.Add(threadsPerInch, new Rectangle(WidthRequest * .05, parentHeight * .53, WidthRequest, parentHeight), AbsoluteLayoutFlags.None);
            al.Children.Add(boxShadow, new Rectangle(0, parentHeight * .935, WidthRequest, parentHeight), AbsoluteLayoutFlags.None);

            Content = al;
        }

        public void Select()
        {
            BackgroundColor = Color.FromHex("edeceb");
            boxShadow.BackgroundColor = Color.FromHex("0072c6");
        }

        public void Deselect()
        {
            BackgroundColor = Color.Transparent;
            boxShadow.BackgroundColor = Color.White;
        }

    }
    #endregion

}
