/*
 * Builds a contact panel that stacks five department cards in one spot and shows one at a time,
 * with animations for swapping cards and nudging them sideways. The constructor reads the device
 * screen height once and derives two font sizes from it. It then creates seven phone labels and
 * builds the five cards in a fixed order, and the public methods rely on those list indices. The
 * cards and a background box are placed in an absolute layout that they fill, with the first card
 * visible and the rest hidden. Callers drive the view through SwitchDepartments, BounceRight and
 * BounceLeft by passing card indices 0 to 4; these methods only change the visibility, opacity and
 * position of existing cards and create no views.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;

namespace TorqueFinder
{
    /// <summary>
    /// A ContentView whose whole visual tree is built in the constructor. It keeps references to
    /// the cards and phone labels so later calls can animate them without searching the tree.
    /// </summary>
    public class ContactsContent : ContentView
    {
        /// <summary>
        /// The five department cards, in the order Response Center, Parts, Headquarters, Sales,
        /// Training. A card's position here is the index callers pass to the animation methods, and
        /// index 0 is the only card that starts visible.
        /// </summary>
        List<StackLayout> departments;

        /// <summary>
        /// Seven phone labels, created before the cards so the card initializers can pick them by
        /// index. Cards 0 and 1 use two each (indices 0–3), and cards 2, 3 and 4 use one each
        /// (indices 4, 5, 6). Reordering this list changes which number appears on which card, and
        /// an index past 6 throws while the cards are being built.
        /// </summary>
        List<PhoneLabel> phoneNums;

        /// <summary>
        /// Main text size, set once in the constructor as 2.5% of the screen height. Every label,
        /// logo slot and logo image on the cards is sized from this value.
        /// </summary>
        double regularFont;
        /// <summary>
        /// Icon size, 2% of the screen height. It also serves as the view's top padding.
        /// </summary>
        double smallFont;


        /// <summary>
        /// Builds everything in one pass, and the order matters. Fonts come first because every
        /// size below uses them. Phone labels come next because the card initializers index into
        /// them. Then come the cards, and last the layout that holds them.
        /// </summary>
        public ContactsContent()
        {
            HorizontalOptions = LayoutOptions.CenterAndExpand;

            // Worked example: a screen height of 800 gives a regularFont of 20 and a smallFont of
            // 16. Both values are read only here, so a later change in screen height does not
            // resize anything already built.
            regularFont = DependencyService.Get<IInfoService>().DeviceScreenHeight * 0.025;
            smallFont = DependencyService.Get<IInfoService>().DeviceScreenHeight * 0.02;

            // Top padding only, equal to the small font size, so the cards start slightly below
            // the top edge; at a screen height of 800 that is 16 units.
            Padding = new Thickness(0, smallFont, 0, 0);


            // Separate label instances are needed even where the text repeats, because a view can
            // have only one parent and each label is placed into a different card.
            phoneNums = new List<PhoneLabel> {

                new PhoneLabel {LineBreakMode = LineBreakMode.NoWrap, Text = "1 (555)010-0100" },
                new PhoneLabel {LineBreakMode = LineBreakMode.NoWrap, Text = "1 (555)010-0200" },
                new PhoneLabel {LineBreakMode = LineBreakMode.NoWrap, Text = "1 (555)010-0100" },
                new PhoneLabel {LineBreakMode = LineBreakMode.NoWrap, Text = "1 (555)010-0200" },
                new PhoneLabel {LineBreakMode = LineBreakMode.NoWrap, Text = "1 (555)010-0300" },
                new PhoneLabel {LineBreakMode = LineBreakMode.NoWrap, Text = "1 (555)010-0300" },
                new PhoneLabel {LineBreakMode = LineBreakMode.NoWrap, Text = "1 (555)010-0300" },
            };
            
            // Sets the font size and centering for all seven labels in one place instead of in
            // each initializer. Center horizontal options keep each number centered under its
            // caption row inside the vertical card.
            foreach (PhoneLabel p in phoneNums)
            {
                p.FontSize = regularFont;
                p.XAlign = TextAlignment.Center;
                p.HorizontalOptions = LayoutOptions.Center;
            }

            // Every card has the same shape: a logo slot, a title, then pairs of a caption row (an
            // icon plus a caption) and a value label. Cards 1–4 set IsVisible to false so only
            // card 0 shows at first; SwitchDepartments changes that later.
            departments = new List<StackLayout>
            {
                //Response Center
                new StackLayout {
                    // Card 0 centers vertically in the space it is given, while cards 1–4 use
                    // Fill, so within the same full-size area their content is placed differently.
                    VerticalOptions = LayoutOptions.Center,

                    Children = {

                        new ContentView
                        {
                            // Every card's logo slot is four regular font sizes tall while the
                            // image inside varies, so titles start at the same height on every
                            // card. With a regularFont of 20 the slot is 80 high and this image
                            // asks for 40 by 120.
                            HeightRequest = regularFont * 4,

                            Content = new Image
                            {
                                Source = "arcLogo.png",
                                HorizontalOptions = LayoutOptions.Center,
                                VerticalOptions = LayoutOptions.Center,
                                HeightRequest = regularFont * 2,
                                WidthRequest = regularFont * 6
                            }
                        },

                        new ContactSlidingLabel { LineBreakMode = LineBreakMode.NoWrap, Text = "Evtalin Response Center", TextColor = Color.FromRgba(0, 0, 0, 0.8), XAlign = TextAlignment.Center, FontSize = regularFont},

                        new StackLayout
                        {
                            Padding = new Thickness(0,10,0,0),
                            Orientation = StackOrientation.Horizontal, Spacing = 4,
                            HorizontalOptions = LayoutOptions.Center,
                            Children =
                            {
                                new IconLabel { Text = "\uE685" , FontSize = smallFont, YAlign = TextAlignment.Center, TextColor = Color.FromHex("bf1e2e")},
                                new ContactSlidingLabel { LineBreakMode = LineBreakMode.NoWrap, Text = "North America:  ", TextColor = Color.FromHex("bf1e2e"), FontSize = regularFont},
                            }
                        },
                        phoneNums[0],

                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal, Spacing = 4,
                            HorizontalOptions = LayoutOptions.Center,
                            Children =
                            {
                                new IconLabel { Text = "\uE685" , FontSize = smallFont, YAlign = TextAlignment.Center, TextColor = Color.FromHex("bf1e2e")},
                                new ContactSlidingLabel { LineBreakMode = LineBreakMode.NoWrap, Text = "International:  ", TextColor = Color.FromHex("bf1e2e"), FontSize = regularFont},
                            }
                        },
                        phoneNums[1],

                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal, Spacing = 4,
                            HorizontalOptions = LayoutOptions.Center,
                            Children =
                            {
                                new IconLabel { Text = "\uE621" , FontSize = smallFont, YAlign = TextAlignment.Center, TextColor = Color.FromHex("bf1e2e")},
                                new ContactSlidingLabel { LineBreakMode = LineBreakMode.NoWrap, Text = "Email:  ", TextColor = Color.FromHex("bf1e2e"), FontSize = regularFont},
                            }
                        },
                        new EmailLabel { LineBreakMode = LineBreakMode.NoWrap, Text = "arc@company.example", FontSize = regularFont},

                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal, Spacing = 4,
                            HorizontalOptions = LayoutOptions.Center,
                            Children =
                            {
                                new IconLabel { Text = "\uE617" , FontSize = smallFont, YAlign = TextAlignment.Center, TextColor = Color.FromHex("bf1e2e")},
                                new ContactSlidingLabel { LineBreakMode = LineBreakMode.NoWrap, Text = "Website:  ", TextColor = Color.FromHex("bf1e2e"), FontSize = regularFont},
                            }
                        },
                        new WebsiteLabel { LineBreakMode = LineBreakMode.NoWrap, Text = "http://www.company.example/ARC/", FontSize = regularFont},

                    }
                },
                //Parts
                new StackLayout {
                    VerticalOptions = LayoutOptions.Fill,
                    IsVisible = false,

                    Children = {

                        new ContentView
                        {
                            // Same 4 × regularFont slot as the other cards; this logo asks for the
                            // full slot height, 80 by 120 at a regularFont of 20.
                            HeightRequest = regularFont * 4,

                            Content = new Image
                            {
                                Source = "partsLogo.png",
                                HorizontalOptions = LayoutOptions.Center,
                                VerticalOptions = LayoutOptions.Center,
                                HeightRequest = regularFont * 4,
                                WidthRequest = regularFont * 6
                            }
                        },

                        new ContactSlidingLabel { LineBreakMode = LineBreakMode.NoWrap, Text = "Genuine Evtalin Parts", TextColor = Color.FromRgba(0, 0, 0, 0.8), XAlign = TextAlignment.Center, FontSize = regularFont},

                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal, Spacing = 4,
                            HorizontalOptions = LayoutOptions.Center,
                            Children =
                            {
                                new IconLabel { Text = "\uE685" , FontSize = smallFont, YAlign = TextAlignment.Center, TextColor = Color.FromHex("bf1e2e")},
                                new ContactSlidingLabel { LineBreakMode = LineBreakMode.NoWrap, Text = "North America:  ", TextColor = Color.FromHex("bf1e2e"), FontSize = regularFont},
                            }
                        },
                        phoneNums[2],

                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal, Spacing = 4,
                            HorizontalOptions = LayoutOptions.Center,
                            Children =
                            {
                                new IconLabel { Text = "\uE685" , FontSize = smallFont, YAlign = TextAlignment.Center, TextColor = Color.FromHex("bf1e2e")},
                                new ContactSlidingLabel { LineBreakMode = LineBreakMode.NoWrap, Text = "International:  ", TextColor = Color.FromHex("bf1e2e"), FontSize = regularFont},
                            }
                        },
                        phoneNums[3],

                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal, Spacing = 4,
                            HorizontalOptions = LayoutOptions.Center,
                            Children =
                            {
                                new IconLabel { VerticalOptions = LayoutOptions.Center, Text = "\uE621" , FontSize = smallFont, YAlign = TextAlignment.Center, TextColor = Color.FromHex("bf1e2e")},
                                new ContactSlidingLabel { LineBreakMode = LineBreakMode.NoWrap, Text = "Email:  ", TextColor = Color.FromHex("bf1e2e"), FontSize = regularFont},
                            }
                        },
                        new EmailLabel { LineBreakMode = LineBreakMode.NoWrap, Text = "parts@company.example", FontSize = regularFont},

                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal, Spacing = 4,
                            HorizontalOptions = LayoutOptions.Center,
                            Children =
                            {
                                new IconLabel { Text = "\uE617" , FontSize = smallFont, YAlign = TextAlignment.Center, TextColor = Color.FromHex("bf1e2e")},
                                new ContactSlidingLabel { LineBreakMode = LineBreakMode.NoWrap, Text = "Website:  ", TextColor = Color.FromHex("bf1e2e"), FontSize = regularFont},
                            }
                        },
                        new WebsiteLabel { LineBreakMode = LineBreakMode.NoWrap, Text = "http://www.company.example/parts/", FontSize = regularFont},

                    }
                },
                //Headquarters
                new StackLayout {
                    VerticalOptions = LayoutOptions.Fill,
                    IsVisible = false,

                    Children = {

                        new ContentView
                        {
                            // Same slot height again; this logo also fills the slot, 80 by 120 at
                            // a regularFont of 20.
                            HeightRequest = regularFont * 4,

                            Content = new Image
                            {
                                Source = "hqLogo.png",
                                HorizontalOptions = LayoutOptions.Center,
                                VerticalOptions = LayoutOptions.Center,
                                HeightRequest = regularFont * 4,
                                WidthRequest = regularFont * 6
                            }
                        },

                        new ContactSlidingLabel { LineBreakMode = LineBreakMode.NoWrap, Text = "World Headquarters", TextColor = Color.FromRgba(0, 0, 0, 0.8), XAlign = TextAlignment.Center, FontSize = regularFont},

                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal, Spacing = 4,
                            HorizontalOptions = LayoutOptions.Center,
                            Children =
                            {
                                new IconLabel { VerticalOptions = LayoutOptions.Center, Text = "\uE685" , FontSize = smallFont, YAlign = TextAlignment.Center, TextColor = Color.FromHex("bf1e2e")},
                                new ContactSlidingLabel { LineBreakMode = LineBreakMode.NoWrap, Text = "Phone:  ", TextColor = Color.FromHex("bf1e2e"), FontSize = regularFont},
                            }
                        },
                        phoneNums[4],

                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal, Spacing = 4,
                            HorizontalOptions = LayoutOptions.Center,
                            Children =
                            {
                                new IconLabel { VerticalOptions = LayoutOptions.Center, Text = "\uE621" , FontSize = smallFont, YAlign = TextAlignment.Center, TextColor = Color.FromHex("bf1e2e")},
                                new ContactSlidingLabel { LineBreakMode = LineBreakMode.NoWrap, Text = "Email:  ", TextColor = Color.FromHex("bf1e2e"), FontSize = regularFont},
                            }
                        },
                        new EmailLabel { LineBreakMode = LineBreakMode.NoWrap, Text = "info@company.example", FontSize = regularFont},

                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal, Spacing = 4,
                            HorizontalOptions = LayoutOptions.Center,
                            Children =
                            {
                                new IconLabel { VerticalOptions = LayoutOptions.Center, Text = "\uE617" , FontSize = smallFont, YAlign = TextAlignment.Center, TextColor = Color.FromHex("bf1e2e")},
                                new ContactSlidingLabel { LineBreakMode = LineBreakMode.NoWrap, Text = "Website:  ", TextColor = Color.FromHex("bf1e2e"), FontSize = regularFont},
                            }
                        },
                        new WebsiteLabel { LineBreakMode = LineBreakMode.NoWrap, Text = "http://www.company.example/", FontSize = regularFont},

                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal, Spacing = 4,
                            HorizontalOptions = LayoutOptions.Center,
                            Children =
                            {
                                new IconLabel { VerticalOptions = LayoutOptions.Center, Text = "\uE61B" , FontSize = smallFont, YAlign = TextAlignment.Center, TextColor = Color.FromHex("bf1e2e")},
                                new ContactSlidingLabel { LineBreakMode = LineBreakMode.NoWrap, Text = "Address:", FontSize = regularFont, TextColor = Color.FromHex("bf1e2e")},
                            }
                        },
                        new ContactSlidingLabel { HorizontalOptions = LayoutOptions.Center, LineBreakMode = LineBreakMode.NoWrap, Text = "100 Sample Street", FontSize = regularFont, TextColor = Color.Black},
                        new StackLayout
                        {
                            Padding = new Thickness(0,-10,0,0),
                            HorizontalOptions = LayoutOptions.Center,
                            Children =
                            {
                                new ContactSlidingLabel { LineBreakMode = LineBreakMode.NoWrap, Text = "Sampletown, ST 00000", FontSize = regularFont, TextColor = Color.Black},
                            }
                        },
                    }
                },

                //Sales
                new StackLayout {
                    VerticalOptions = LayoutOptions.Fill,
                    IsVisible = false,

                    Children = {
                        new ContentView
                        {
                            // This logo is wider and shorter, 2.45 × 10 regularFont, which is 49
                            // by 200 at a regularFont of 20. It still sits in the same 80-high
                            // slot, so the title below lines up with the other cards.
                            HeightRequest = regularFont * 4,

                            Content = new Image
                            {
                                Source = "salesLogo.png",
                                HorizontalOptions = LayoutOptions.Center,
                                VerticalOptions = LayoutOptions.Center,
                                HeightRequest = regularFont * 2.45,
                                WidthRequest = regularFont * 10
                            }
                        },

                        new ContactSlidingLabel { LineBreakMode = LineBreakMode.NoWrap, Text = "Evtalin Sales and Applications", TextColor = Color.FromRgba(0, 0, 0, 0.8), XAlign = TextAlignment.Center, FontSize = regularFont},

                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal, Spacing = 4,
                            HorizontalOptions = LayoutOptions.Center,
                            Children =
                            {
                                new IconLabel { VerticalOptions = LayoutOptions.Center, Text = "\uE685" , FontSize = smallFont, YAlign = TextAlignment.Center, TextColor = Color.FromHex("bf1e2e")},
                                new ContactSlidingLabel { LineBreakMode = LineBreakMode.NoWrap, Text = "Phone:  ", TextColor = Color.FromHex("bf1e2e"), FontSize = regularFont},
                            }
                        },
                        phoneNums[5],

                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal, Spacing = 4,
                            HorizontalOptions = LayoutOptions.Center,
                            Children =
                            {
                                new IconLabel { VerticalOptions = LayoutOptions.Center, Text = "\uE621" , FontSize = smallFont, YAlign = TextAlignment.Center, TextColor = Color.FromHex("bf1e2e")},
                                new ContactSlidingLabel { LineBreakMode = LineBreakMode.NoWrap, Text = "Email:  ", TextColor = Color.FromHex("bf1e2e"), FontSize = regularFont},
                            }
                        },
                        new EmailLabel { LineBreakMode = LineBreakMode.NoWrap, Text = "sales@company.example", FontSize = regularFont},

                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal, Spacing = 4,
                            HorizontalOptions = LayoutOptions.Center,
                            Children =
                            {
                                new IconLabel { VerticalOptions = LayoutOptions.Center, Text = "\uE621" , FontSize = smallFont, YAlign = TextAlignment.Center, TextColor = Color.FromHex("bf1e2e")},
                                new ContactSlidingLabel { LineBreakMode = LineBreakMode.NoWrap, Text = "Email:  ", TextColor = Color.FromHex("bf1e2e"), FontSize = regularFont},
                            }
                        },
                        new EmailLabel { LineBreakMode = LineBreakMode.NoWrap, Text = "appeng@company.example", FontSize = regularFont},

                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal, Spacing = 4,
                            HorizontalOptions = LayoutOptions.Center,
                            Children =
                            {
                                new IconLabel { VerticalOptions = LayoutOptions.Center, Text = "\uE617" , FontSize = smallFont, YAlign = TextAlignment.Center, TextColor = Color.FromHex("bf1e2e")},
                                new ContactSlidingLabel { LineBreakMode = LineBreakMode.NoWrap, Text = "Website:  ", TextColor = Color.FromHex("bf1e2e"), FontSize = regularFont},
                            }
                        },
                        new WebsiteLabel { LineBreakMode = LineBreakMode.NoWrap, Text = "http://www.company.example/", FontSize = regularFont}
                    }
                },

                //Training
                new StackLayout {
                    VerticalOptions = LayoutOptions.Fill,
                    IsVisible = false,
                    Children = {

                        new ContentView
                        {
                            // This logo asks for 3.3 × 8 regularFont, which is 66 by 160 at a
                            // regularFont of 20, inside the same 80-high slot.
                            HeightRequest = regularFont * 4,

                            Content = new Image
                            {
                                Source = "trainingLogo.png",
                                HorizontalOptions = LayoutOptions.Center,
                                VerticalOptions = LayoutOptions.Center,
                                HeightRequest = regularFont * 3.3,
                                WidthRequest = regularFont * 8
                            }
                        },

                        new Label { LineBreakMode = LineBreakMode.NoWrap, Text = "Evtalin Product Training", TextColor = Color.FromRgba(0, 0, 0, 0.8), XAlign = TextAlignment.Center, FontSize = regularFont},

                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal, Spacing = 4,
                            HorizontalOptions = LayoutOptions.Center,
                            Children =
                            {
                                new IconLabel { VerticalOptions = LayoutOptions.Center, Text = "\uE685" , FontSize = smallFont, YAlign = TextAlignment.Center, TextColor = Color.FromHex("bf1e2e")},
                                new ContactSlidingLabel { LineBreakMode = LineBreakMode.NoWrap, Text = "Phone:  ", TextColor = Color.FromHex("bf1e2e"), FontSize = regularFont},
                            }
                        },
                        phoneNums[6],

                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal, Spacing = 4,
                            HorizontalOptions = LayoutOptions.Center,
                            Children =
                            {
                                new IconLabel { VerticalOptions = LayoutOptions.Center, Text = "\uE621" , FontSize = smallFont, YAlign = TextAlignment.Center, TextColor = Color.FromHex("bf1e2e")},
                                new ContactSlidingLabel { LineBreakMode = LineBreakMode.NoWrap, Text = "Email:  ", TextColor = Color.FromHex("bf1e2e"), FontSize = regularFont},
                            }
                        },
                        new EmailLabel { LineBreakMode = LineBreakMode.NoWrap, Text = "producttraining@company.example", FontSize = regularFont},

                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal, Spacing = 4,
                            HorizontalOptions = LayoutOptions.Center,
                            Children =
                            {
                                new IconLabel { VerticalOptions = LayoutOptions.Center, Text = "\uE617" , FontSize = smallFont, YAlign = TextAlignment.Center, TextColor = Color.FromHex("bf1e2e")},
                                new ContactSlidingLabel { LineBreakMode = LineBreakMode.NoWrap, Text = "Website:  ", TextColor = Color.FromHex("bf1e2e"), FontSize = regularFont},
                            }
                        },
                        new WebsiteLabel { LineBreakMode = LineBreakMode.NoWrap, Text = "http://www.company.example/ProductTraining/", FontSize = regularFont},
                    }
                },
            };


            // Created here and added to the layout first, so it is drawn behind every card.
            var box = new ContactSlidingBox();

            // An AbsoluteLayout lets all five cards share the same rectangle. Switching cards is
            // then a matter of visibility and opacity, with no views added to or removed from the
            // tree.
            var layout = new AbsoluteLayout();
            // Drawing order follows insertion order, so later children are drawn over earlier
            // ones. With flags None, the bounds (0,0,1,1) would mean a one-by-one unit box; the
            // flags set below reinterpret these same bounds as proportional.
            layout.Children.Add(box, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.None);

            // Cards 1–4 are added before card 0, which leaves card 0 on top of the stack. Their
            // relative order decides which card is drawn over which while two are visible during a
            // switch.
            layout.Children.Add(departments[1], new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.None);
            layout.Children.Add(departments[2], new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.None);
            layout.Children.Add(departments[3], new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.None);
            layout.Children.Add(departments[4], new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.None);
            // Added last, card 0 is topmost, and it is also the only card visible at start.
            layout.Children.Add(departments[0], new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.None);

            // SizeProportional makes a width and height of 1 mean 100% of the layout, while X and
            // Y stay at the absolute value 0. Each card therefore fills the layout from its
            // top-left corner. The flags and the bounds given at Add work as a pair, so changing
            // only one of them would shrink a card to one unit.
            AbsoluteLayout.SetLayoutFlags(departments[0], AbsoluteLayoutFlags.SizeProportional);
            AbsoluteLayout.SetLayoutFlags(departments[1], AbsoluteLayoutFlags.SizeProportional);
            AbsoluteLayout.SetLayoutFlags(departments[2], AbsoluteLayoutFlags.SizeProportional);
            AbsoluteLayout.SetLayoutFlags(departments[3], AbsoluteLayoutFlags.SizeProportional);
            AbsoluteLayout.SetLayoutFlags(departments[4], AbsoluteLayoutFlags.SizeProportional);
            // All makes both position and size proportional, so the box also covers the whole
            // layout.
            AbsoluteLayout.SetLayoutFlags(box, AbsoluteLayoutFlags.All);


            // Assigning Content last hands the finished tree to the ContentView in one step.
            Content = layout;
        }

        //Animation
        public async void SwitchDepartments(int oldIndex, int newIndex)
        {
            // An index outside 0–4 makes the List indexer throw ArgumentOutOfRangeException.
            // Because the method is async void, the caller cannot await it or catch that exception
            // around the call.
            StackLayout newDep = departments[newIndex];
            StackLayout oldDep = departments[oldIndex];

            // The incoming card becomes visible at near-zero opacity before the old card fades, so
            // it takes part in layout from the start. This also resets the opacity of 0 that the
            // card kept from the last time it was faded out.
            newDep.Opacity = .01;
            newDep.IsVisible = true;

            // Only the 100 ms fade-out is awaited, so the new card's fade-in starts after the old
            // card has gone fully transparent.
            await oldDep.FadeTo(0, 100);
            // Not awaited: the 150 ms fade-in keeps running after the method returns. A full
            // switch takes about 250 ms, but the method itself finishes after about 100.
            newDep.FadeTo(1, 150);
            // Hiding the old card after its fade removes it from layout while its opacity stays 0.
            // If oldIndex equals newIndex, this step hides the card that was just shown.
            oldDep.IsVisible = false;

        }

        /// <summary>
        /// Nudges a card 40 units right over 100 ms and then moves it back. The method returns
        /// before the return move finishes because the second LayoutTo is not awaited.
        /// </summary>
        public async void BounceRight(int index)
        {
            StackLayout dep = departments[index];

            // Worked example: a card at X 0 moves to 40, keeping its Y, width and height.
            await dep.LayoutTo(new Rectangle(dep.X + 40, dep.Y, dep.Width, dep.Height), 100, Easing.Linear);
            // dep.X is read again after the first move, so it holds the shifted value: 40 − 40
            // puts the card back at 0. A second bounce started before this move ends would read a
            // mid-animation X.
            dep.LayoutTo(new Rectangle(dep.X - 40, dep.Y, dep.Width, dep.Height), 100, Easing.Linear);
        }

        /// <summary>
        /// Mirror of BounceRight: moves 40 units left first, then back, with the same timing and
        /// the same unawaited second move.
        /// </summary>
        public async void BounceLeft(int index)
        {
            StackLayout dep = departments[index];
            // Worked example: a card at X 0 moves to −40.
            await dep.LayoutTo(new Rectangle(dep.X - 40, dep.Y, dep.Width, dep.Height), 100, Easing.Linear);
            // X is read after the first move, so −40 + 40 returns the card to 0.
            dep.LayoutTo(new Rectangle(dep.X + 40, dep.Y, dep.Width, dep.Height), 100, Easing.Linear);
        }

    }
}
