/*
 * Builds a full-screen overlay for picking a fastener location: a top bar with a back button, a
 * search field and a filter button, a blue rule, and a list bound to
 * TorqueData.filteredApplications, with a FilterModal layered over it. User actions are forwarded
 * to static TorqueFinderController methods, so this class holds layout but no selection or filter
 * logic. The overlay stays hidden until Open shows it, which slides it up from below the screen.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Microsoft.AppCenter.Analytics;

namespace TorqueFinder
{
    public class BoltApplicationPopup : ContentView
    {

        public bool isShowing;
        public SearchBar filterBar;
        public ListView applicationsList;
        Grid searchbarGrid;
        /// <summary>
        /// Base text size, chosen once in the constructor: the small named size on phones and the
        /// large one elsewhere. Row height, grid padding and column widths below all scale from it.
        /// </summary>
        double fontSize;
        public FilterModal filterModal;

        public BoltApplicationPopup()
        {
            IsVisible = false;
            BackgroundColor = Color.White;

            if (Device.Idiom == TargetIdiom.Phone)
            {
                fontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            }
            else
            {
                fontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
            }

            // Setup ListView

            filterBar = new SearchBar
            {
                Placeholder = "Search...",
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White
            };

            // Every keystroke goes to the controller, which owns the filtering; nothing here
            // changes the list directly.
            filterBar.TextChanged += (sender, e) => { TorqueFinderController.OnApplicationFilterChange(sender, e); };

            // Logs one Search analytics event each time the field loses focus, with whatever text
            // it holds then. A session therefore produces one event per focus loss, not one per
            // keystroke.
            filterBar.Unfocused += (sender, e) =>
            {
                string eventName = "Search";
                Dictionary<string, string> properties = new Dictionary<string, string> {
                    { "Phrase", this.filterBar.Text }
                };
                Analytics.TrackEvent(eventName, properties);
            };

            if (Device.OS == TargetPlatform.Android)
            {
                filterBar.BackgroundColor = Color.White;
            }


            Button backArrowButton;

            // iOS and other platforms get different button classes and glyphs, but both close the
            // popup through the same controller call.
            if (Device.OS == TargetPlatform.iOS)
            {
                backArrowButton = new IconButton
                {
                    Text = "\uE608",
                    WidthRequest = 45,
                    FontSize = 20,
                    BackgroundColor = Color.White,
                    TextColor = Color.FromHex("08c"),
                    HorizontalOptions = LayoutOptions.Start
                };

                backArrowButton.Clicked += (sender, e) => TorqueFinderController.CloseApplicationPopup();
            }
            else
            {
                backArrowButton = new CloseIconButton
                {
                    Text = "\uE910",
                    WidthRequest = 45,
                    FontSize = 20,
                    BackgroundColor = Color.White,
                    TextColor = Color.FromHex("08c"),
                    HorizontalOptions = LayoutOptions.Start
                };

                backArrowButton.Clicked += (sender, e) => TorqueFinderController.CloseApplicationPopup();
            }


            IconButton filterModalButton = new IconButton
            {
                WidthRequest = 45,
                Text = "\uE662",
                FontSize = 18,
                BackgroundColor = Color.White,
                TextColor = Color.FromHex("08c"),
                HorizontalOptions = LayoutOptions.End
            };

            filterModalButton.Clicked += (sender, e) => TorqueFinderController.ShowFilterModal();

            // RowHeight casts fontSize to int before multiplying, so a fractional size is
            // truncated first: 14.5 gives 14 * 4 = 56. The list is bound to the collection object
            // that TorqueData.filteredApplications refers to at construction.
            applicationsList = new ListView
            {
                BackgroundColor = Color.White,
                RowHeight = (int)fontSize * 4,
                SeparatorColor = Color.FromRgb(150, 150, 150),
                ItemsSource = TorqueData.filteredApplications,
                ItemTemplate = new DataTemplate(typeof(BoltApplicationListCell))
            };

            // The as cast turns a cleared selection, or an item that is not a BoltApplication,
            // into null, and that null is still passed to the controller.
            applicationsList.ItemSelected += (sender, e) =>
            {

                TorqueFinderController.SelectBoltApplication(e.SelectedItem as BoltApplication);

            };

            // Padding and side columns scale with fontSize. With fontSize 14, the left pad is
            // 10.5, the right pad is 14, each side column is 28 wide and the search bar takes the
            // rest. The top pad set here uses Constants.SAFE_AREA_TOP; Open replaces it with the
            // device service's value.
            searchbarGrid = new Grid
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(fontSize * 0.75, 17 + Constants.SAFE_AREA_TOP, fontSize, 8),
                ColumnSpacing = fontSize / 2,

                RowDefinitions =
                {
                    new RowDefinition { Height = 40 }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = fontSize * 2 },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = fontSize * 2 }
                }
            };

            searchbarGrid.Children.Add(backArrowButton, 0, 0);
            searchbarGrid.Children.Add(filterBar, 1, 0);
            searchbarGrid.Children.Add(filterModalButton, 2, 0);

            var applicationColUp = new StackLayout
            {
                Spacing = 0,
                Children = {
                    searchbarGrid,
                    new BoxView
                    {
                        HeightRequest = 2,
                        Color = Color.FromHex("08c"),
                        HorizontalOptions = LayoutOptions.Fill
                    },
                    applicationsList
                }
            };

            filterModal = new FilterModal();

            AbsoluteLayout absLayout = new AbsoluteLayout();

            // Both children fill the layout with 1 by 1 size-proportional bounds, and the filter
            // modal is added second, so it draws above the list.
            absLayout.Children.Add(applicationColUp, new Rectangle(
                0,
                0,
                1,
                1),
            AbsoluteLayoutFlags.None);

            absLayout.Children.Add(filterModal, new Rectangle(
                0,
                0,
                1,
                1),
            AbsoluteLayoutFlags.None);

            AbsoluteLayout.SetLayoutFlags(applicationColUp, AbsoluteLayoutFlags.SizeProportional);
            AbsoluteLayout.SetLayoutFlags(filterModal, AbsoluteLayoutFlags.SizeProportional);

            this.Content = absLayout;
        }

        /// <summary>
        /// Refreshes the top padding from the device info service and hides the status bar on iOS.
        /// It then places the view one screen height below its resting spot, makes it visible and
        /// animates TranslationY back to 0 over 250 ms. Because the method is async void, callers
        /// cannot await the end of the slide.
        /// </summary>
        public async void Open()
        {

            var deviceInfoService = DependencyService.Get<IInfoService>();

            searchbarGrid.Padding = new Thickness(fontSize * 0.75, 17 + deviceInfoService.SAFE_AREA_TOP, fontSize, 8);

            if (Device.RuntimePlatform == Device.iOS)
            {
                DependencyService.Get<IStatusBar>().HideStatusBar();
            }

            this.TranslationY = deviceInfoService.DeviceScreenHeight;
            this.IsVisible = true;

            // Clearing the selection lets the user pick the same row again and still raise
            // ItemSelected.
            applicationsList.SelectedItem = null;


            await this.TranslateTo(0, 0, 250, Easing.CubicOut);

        }
    }
}
