/*
 * Builds the app's main page: it creates every selector, popup and overlay and hands each one to
 * static fields on TorqueFinderController so the controller can drive them. It stacks the four
 * selector rows under a menu bar in a grid. The page's AbsoluteLayout stays empty until the first
 * OnSizeAllocated, which adds the grid and all overlays once the height is known.
 * ShowNewTorqueResultView later slides the grid up to reveal a result panel beneath it.
 */
using System;
using Xamarin.Forms;
using SQLite;

namespace TorqueFinder
{
    public class TorqueFinderView : ContentPage
    {
        public CompressorSelectorView compressorSelectorView;
        public BoltApplicationSelectorView applicationSelectorView;
        public BoltTypeSelectorView boltTypeSelectorView;
        public BoltSizeSelectorView boltSizeSelectorView;
        public ContactModal contactModal;
        public ViewMask mask;
        AbsoluteLayout absLayout;
        public GestureBox gestureBox;
        public InfoHeader infoHeader;
        public HelpHeader helpHeader;
        public HelpContent helpContent;
        public ClearancePopupView clearancePopup;
        BoltApplicationPopup boltApplicationPopup;
        Grid mainViewGrid;

        public TorqueFinderView()
        {

            compressorSelectorView = new CompressorSelectorView();
            applicationSelectorView = new BoltApplicationSelectorView();
            boltTypeSelectorView = new BoltTypeSelectorView();
            boltSizeSelectorView = new BoltSizeSelectorView();
            mask = new ViewMask("Checking for updates...");
            contactModal = new ContactModal();
            gestureBox = new GestureBox();
            helpHeader = new HelpHeader();
            infoHeader = new InfoHeader();
            helpContent = new HelpContent();
            clearancePopup = new ClearancePopupView();

            gestureBox.IsVisible = false;
            contactModal.IsVisible = false;
            helpContent.IsVisible = false;

            boltApplicationPopup = new BoltApplicationPopup();

            BackgroundColor = Color.White;
            // These static assignments are how the controller reaches the views; building a second
            // page would overwrite them with its own instances.
            TorqueFinderController.compressorSelectorView = this.compressorSelectorView;
            TorqueFinderController.boltApplicationSelectorView = this.applicationSelectorView;
            TorqueFinderController.boltApplicationPopup = boltApplicationPopup;
            TorqueFinderController.boltTypeSelectorView = this.boltTypeSelectorView;
            TorqueFinderController.boltSizeSelectorView = this.boltSizeSelectorView;
            TorqueFinderController.loadMask = this.mask;
            TorqueFinderController.contactModal = this.contactModal;
            TorqueFinderController.gestureBox = this.gestureBox;
            TorqueFinderController.infoHeader = this.infoHeader;
            TorqueFinderController.helpHeader = this.helpHeader;
            TorqueFinderController.helpContent = this.helpContent;
            TorqueFinderController.clearancePopup = this.clearancePopup;

            // Build root MAIN VIEWS GRID

            mainViewGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Gray,
                RowDefinitions =
                {
                    new RowDefinition { Height = Constants.TOOLBAR_HEIGHT },
                    new RowDefinition { Height = new GridLength(3, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(2, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(3, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(3, GridUnitType.Star) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                }
            };

            // Below the fixed toolbar row, the four selector rows share the remaining height in a
            // 3:2:3:3 ratio. With 550 units left, that gives 150, 100, 150 and 150.
            mainViewGrid.Children.Add(new MenuBar(), 0, 0);
            mainViewGrid.Children.Add(compressorSelectorView, 0, 1);
            mainViewGrid.Children.Add(applicationSelectorView, 0, 2);
            mainViewGrid.Children.Add(boltTypeSelectorView, 0, 3);
            mainViewGrid.Children.Add(boltSizeSelectorView, 0, 4);
            // One unit of row spacing lets the light gray grid background show through as divider
            // lines between the white selector rows.
            mainViewGrid.RowSpacing = 1;
            mainViewGrid.BackgroundColor = Color.FromRgb(215, 215, 215);

            TorqueFinderController.torqueFinderViewGrid = this.mainViewGrid;

            // The layout is left empty here; OnSizeAllocated fills it once a real height is
            // available.
            absLayout = new AbsoluteLayout();
            TorqueFinderController.torqueFinderViewLayout = this.absLayout;

            this.Content = absLayout;
        }

        /// <summary>
        /// Expects the layout to be populated already, because it reads child 0 directly. A result
        /// view from an earlier call is kept at index 0, so it is removed first. On the first call
        /// index 0 holds the main grid, and nothing is removed.
        /// </summary>
        public void ShowNewTorqueResultView(TorqueResultPopupView torqueResultView)
        {

            var appHeight = Application.Current.MainPage.Height;

            if (absLayout.Children[0].GetType() == typeof(TorqueResultPopupView))
            {

                absLayout.Children.RemoveAt(0);
            }

            absLayout.Children.Add(torqueResultView, new Rectangle(0, 0, 1.005, appHeight - clearancePopup.header.HeightRequest), AbsoluteLayoutFlags.SizeProportional);

            // Lowering sends the new result view to the bottom of the drawing order, behind the
            // main grid, and back to index 0 for the next call's check.
            absLayout.LowerChild(torqueResultView);

            var torqueShowHeight = torqueResultView.GetShowHeight();

            // Places the panel so that its top showHeight units fill the bottom of the page, the
            // strip the grid is about to vacate.
            torqueResultView.TranslationY = appHeight - torqueShowHeight;

            var translateY = -torqueShowHeight;

            // Example with showHeight 200 and a header whose HeightRequest and Height are both 50.
            // With no bottom safe area, the grid moves to -200 + 50 = -150. With a bottom safe
            // area, it moves to -200 - 50 + 50 = -200.
            if (Constants.SAFE_AREA_BOTTOM > 0)
            {
                translateY -= clearancePopup.header.HeightRequest;
            }


            // The grid animation is not awaited, so the gesture box below jumps to the final
            // offset at once while the grid is still sliding.
            mainViewGrid.TranslateTo(0, translateY + clearancePopup.header.Height, 300, Easing.CubicOut);

            gestureBox.TranslationY = translateY + clearancePopup.header.Height;

            gestureBox.IsVisible = true;

            gestureBox.Opacity = 1;


        }

        /// <summary>
        /// The body runs only while the layout is empty, so the child rectangles use the first
        /// allocated height and are not recomputed on later size changes. Children are added in
        /// drawing order, so the mask, added last, covers everything.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            if (absLayout.Children.Count == 0)
            {
                try
                {

                    absLayout.Children.Add(mainViewGrid, new Rectangle(0, 0, 1.005, height - clearancePopup.header.HeightRequest));
                    // The clearance popup starts at y = height, just below the visible page, so
                    // its proportional size leaves it off-screen until it is moved.
                    absLayout.Children.Add(clearancePopup, new Rectangle(0, height, 1, 1));
                    absLayout.Children.Add(boltApplicationPopup, new Rectangle(0, 0, 1.005, 1));
                    absLayout.Children.Add(gestureBox, new Rectangle(0, 0, 1.005, 1));
                    // Both headers start one toolbar height above the page, outside the visible
                    // area.
                    absLayout.Children.Add(infoHeader, new Rectangle(0, -Constants.TOOLBAR_HEIGHT, 1.005, Constants.TOOLBAR_HEIGHT));
                    absLayout.Children.Add(contactModal, new Rectangle(0, 0, 1.005, DependencyService.Get<IInfoService>().DeviceScreenHeight - Constants.TOOLBAR_HEIGHT));
                    absLayout.Children.Add(helpHeader, new Rectangle(0, -Constants.TOOLBAR_HEIGHT, 1.005, Constants.TOOLBAR_HEIGHT));
                    absLayout.Children.Add(helpContent, new Rectangle(0, 0, 1.005, DependencyService.Get<IInfoService>().DeviceScreenHeight - Constants.TOOLBAR_HEIGHT));
                    absLayout.Children.Add(mask, new Rectangle(0, 0, 1.005, 1));

                    AbsoluteLayout.SetLayoutFlags(this.mainViewGrid, AbsoluteLayoutFlags.WidthProportional);
                    AbsoluteLayout.SetLayoutFlags(boltApplicationPopup, AbsoluteLayoutFlags.SizeProportional);
                    AbsoluteLayout.SetLayoutFlags(mask, AbsoluteLayoutFlags.SizeProportional);
                    // All four of the gesture box's bounds are proportional, so its 0, 0, 1.005, 1
                    // rectangle scales with the page.
                    AbsoluteLayout.SetLayoutFlags(gestureBox, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.HeightProportional);

                    AbsoluteLayout.SetLayoutFlags(infoHeader, AbsoluteLayoutFlags.WidthProportional);
                    AbsoluteLayout.SetLayoutFlags(contactModal, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);

                    AbsoluteLayout.SetLayoutFlags(helpHeader, AbsoluteLayoutFlags.WidthProportional);
                    AbsoluteLayout.SetLayoutFlags(helpContent, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
                    AbsoluteLayout.SetLayoutFlags(clearancePopup, AbsoluteLayoutFlags.SizeProportional);
                }
                catch (Exception)
                {
                }
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Data loading is triggered on every appearance, not only the first.
            TorqueFinderController.LoadData();

            // ContentView has no appearing callback of its own, so the page forwards its own
            // appearing call to the contact modal.
            contactModal.OnAppearing();
        }
    }
}
