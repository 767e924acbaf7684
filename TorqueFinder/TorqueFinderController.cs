/*
 * Drives the torque lookup as a chain of static selections: compressor model, then fastener
 * location, then fastener type, then size, ending in a torque result popup. Each step narrows
 * TorqueData's filtered lists using the previous step's selection, redraws the next selector view
 * and hides the later ones, so choices must be made in that order. The chosen models and
 * highlighted cells live in shared static fields that later steps read. Every view field must be
 * assigned before any method runs. The other methods slide or fade the result, contact, help and
 * filter panels and toggle the iOS status bar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Microsoft.AppCenter.Crashes;
using Microsoft.AppCenter.Analytics;
using System.Net.Http;
using TorqueFinder.Helpers;
using FFImageLoading.Forms;
using System.Threading.Tasks;

namespace TorqueFinder
{
	public static class TorqueFinderController
	{
		//Local objects
		public static double cellHeight;
		/// <summary>
		/// The current choice at each step of the lookup. Later steps read the earlier ones, so
		/// SelectBoltSizeCell and ShowTorqueResult expect all of them to be set.
		/// </summary>
		public static Compressor selectedCompressor;
		public static BoltApplication selectedBoltApplication;
		public static BoltType selectedBoltType;
		public static Bolt selectedBolt;
		public static TorqueResult selectedTorqueResult;

		/// <summary>
		/// The cells currently highlighted in each selector, kept so the next selection can
		/// deselect the old one before highlighting the new one.
		/// </summary>
		public static CompressorCell selectedCompressorCell;
		public static BoltTypeCell selectedBoltTypeCell;
		public static BoltSizeCell selectedBoltSizeCell;

		//--------------------------------------------------------------------
		//The following are the views of each tab in the torque finder
		//--------------------------------------------------------------------
		public static CompressorSelectorView compressorSelectorView;
		/// <summary>
		/// This class reads these views but does not create them, apart from torqueResultPopup,
		/// which ShowTorqueResult replaces on each result. They must be assigned before LoadData or
		/// any selection handler runs.
		/// </summary>
		public static BoltApplicationPopup boltApplicationPopup;
		public static BoltApplicationSelectorView boltApplicationSelectorView;
		public static BoltTypeSelectorView boltTypeSelectorView;
		public static BoltSizeSelectorView boltSizeSelectorView;
		public static TorqueResultPopupView torqueResultPopup;

		//Shared Views
		public static Grid torqueFinderViewGrid;
		/// <summary>
		/// Shared overlay views. The load mask is shown by LoadData and hidden again only in
		/// DisplayCompressors.
		/// </summary>
		public static ViewMask loadMask;
		public static ContactModal contactModal;
		public static AbsoluteLayout torqueFinderViewLayout;
		public static GestureBox gestureBox;
		public static InfoHeader infoHeader;
		public static HelpHeader helpHeader;

		//Pages
		public static HelpContent helpContent;
		/// <summary>
		/// clearancePopup is null-checked in some places and used directly in SnapTorqueResult and
		/// the iOS scroll handler, so those paths assume it exists.
		/// </summary>
		public static AboutTab aboutTab;
		public static ClearancePopupView clearancePopup;

        //Loading Data
        private static Boolean isLoading = false;

		//Close variable
		public static Boolean closeTriggered = false;

		//Functions
		public static async void LoadData()
		{

			// Shows the mask and collapses the three downstream selectors so stale lists are not
			// visible while data loads.
			loadMask.IsVisible = true;
			loadMask.StartLoad("Checking for updates...");
			HideBoltApplication();
			HideBoltSizes();
			HideBoltTypes();

			// Compressor lists are drawn only after this await completes, because
			// DisplayCompressors reads TorqueData.Compressors.
			await TorqueData.Load();

			DisplayCompressors();
			// DisplayAlert returns true for "OK" and false for "Don't Show Again", so storing the
			// result keeps the hint on until the user declines it.
			if (Settings.ShowHelpPopup)
			{
				Settings.ShowHelpPopup = await Application.Current.MainPage.DisplayAlert("Need Help?", "Be sure to tap the \"?\" in the top right corner of the app for instructions and recommendations!", "OK", "Don't Show Again");
			}

		}

		/// <summary>
		/// Reloads only when the connectivity service reports a network; otherwise it shows an
		/// alert and leaves the current data and selectors unchanged.
		/// </summary>
		public static async void UpdateData()
		{

			loadMask.StartLoad("");
			if (DependencyService.Get<NetworkConnectivity>().HasNetworkConnection())
			{
				HideBoltApplication();
				HideBoltSizes();
				HideBoltTypes();

				await TorqueData.Load();
				DisplayCompressors();
			}
			else
			{
				//Show alert saying no internet connection
				Application.Current.MainPage.DisplayAlert("No Internet Connection", "Please try again when Wi-Fi or cellular data is available", "OK");
			}

			// Stops the spinner on both branches. On the reload branch DisplayCompressors also
			// stops it, so it is stopped twice there.
			loadMask.StopLoad();
		}


		public static async void DisplayCompressors()
		{
			// Polls every 500 ms until the compressor view has been laid out, since cells added at
			// zero height would not size correctly.
			while (compressorSelectorView.Height <= 0){
				await Task.Delay(500); //Sleeping so the views have height before displaying content.
			}
			//Clearing the view
			compressorSelectorView.stackview.Children.Clear();
			((ScrollView)compressorSelectorView.Content).ScrollToAsync(0, 0, false);

			// A null or empty compressor list leaves the view empty, but the mask is still hidden
			// and the About labels are still updated below.
			if (TorqueData.Compressors != null && TorqueData.Compressors.Count > 0)
			{
				foreach (Compressor c in TorqueData.Compressors)
				{
					compressorSelectorView.AddCompressor(c);
				}
			}
			//End loading icon
			loadMask.StopLoad();
			loadMask.IsVisible = false;
			TorqueData.Database.GetReleaseDate();
			// Fills the About tab from the database. The date is formatted as abbreviated month,
			// unpadded day and four-digit year.
			aboutTab.docRevision.Text = "ER-" + TorqueData.Database.GetErVersion();
			aboutTab.lastUpdateLabel.Text = "Values are up to date as of: " + TorqueData.Database.GetReleaseDate().ToString("MMM d, yyyy");
		}

		//Cell return methods
		public static void SelectCompressorCell(CompressorCell cell)
		{
			// A new compressor invalidates any type or size choice, so those panels are collapsed
			// before the application list is rebuilt.
			HideBoltSizes();
			HideBoltTypes();
			//swap out selected cell
			if (selectedCompressorCell == null)
			{
				// On the first selection there is no old cell to deselect. On later ones the
				// previous cell is deselected before the new one is selected.
				selectedCompressorCell = cell;
			}
			else
			{
				selectedCompressorCell.Deselect();
			}
			selectedCompressor = cell.compressor;
			cell.Select();

			selectedCompressorCell = cell;

			//scroll compressor view so selected tab is in view
			bool animate = true;
			// Android scrolls without animation; the other platforms animate.
			if (Device.OS == TargetPlatform.Android)
			{
				animate = false;
			}
			Xamarin.Forms.ScrollView scrollView = compressorSelectorView.Content as Xamarin.Forms.ScrollView;
			// Scrolls just far enough to bring the cell fully into view. Example: X 500, Width
			// 120, ScrollX 100, page width 400 gives 520 > 400, an overflow of 120, so it scrolls
			// to 220. If instead ScrollX is 300 and X is 250, it scrolls left by 50 to 250.
			if (cell.X + cell.Width - scrollView.ScrollX > Application.Current.MainPage.Width) //is selected cell off the screen?
			{
				double amountOverflow = cell.X + cell.Width - scrollView.ScrollX - Application.Current.MainPage.Width;
				scrollView.ScrollToAsync(scrollView.ScrollX + amountOverflow, scrollView.ScrollY, animate);
			}
			else if (scrollView.ScrollX - cell.X > 0)
			{
				double amountLeftOverflow = scrollView.ScrollX - cell.X;
				scrollView.ScrollToAsync(scrollView.ScrollX - amountLeftOverflow, scrollView.ScrollY, animate);
			}

			// Resets the location picker to its prompt and fades the prompt in, so the previous
			// compressor's location is not left showing.
			boltApplicationPopup.applicationsList.SelectedItem = null;
			boltApplicationSelectorView.selectedApplication.Text = "Select Fastener Location";
			boltApplicationSelectorView.selectedApplication.Opacity = 0;
			boltApplicationSelectorView.selectedApplication.FadeTo(1, 250);

			// Keeps only the torque results for this compressor model. Every later filter in the
			// chain starts from this list.
			TorqueData.filteredTorqueResults = TorqueData.TorqueResults.Where(x => x.CompressorModelId == selectedCompressor.CompressorModelId).ToList();

			// A location is offered only if at least one of this model's results uses it. The
			// 999999 entry is always kept so the ANSI flange item appears for every compressor.
			TorqueData.filteredApplications = TorqueData.BoltApplications.Where(x =>
			{
				return TorqueData.filteredTorqueResults.Find(y => (x.BoltUseId == y.BoltUseId)) != null || (x.BoltUseId == 999999);
			}).ToList();

			boltApplicationPopup.applicationsList.ItemsSource = TorqueData.filteredApplications;

			// Clears any search text left from the previous compressor.
			boltApplicationPopup.filterBar.Text = "";

			ShowBoltApplication();
            //Clearance popup
            if(clearancePopup != null)
            {
                // The clearance popup is reset, made visible and refilled with this model's
                // clearance HTML and name.
                clearancePopup.Reset();
                clearancePopup.IsVisible = true;
                var html = TorqueData.GetClearanceHtmlByCompressorId(selectedCompressor.CompressorModelId);
                clearancePopup.SetContentHtml(html);
                clearancePopup.SetCompressorModelName(selectedCompressor.CompressorModelDescription);
            }
		}

		public static void SelectBoltApplication(BoltApplication application)
		{
			// The 999999 entry is not a real location. It opens the flange information alert and
			// clears the list selection so it can be tapped again, and it leaves every current
			// selection unchanged.
			if(application != null && application.BoltUseId == 999999)
			{
				ShowAnsiFlangePopup();
				boltApplicationPopup.applicationsList.SelectedItem = null;
				return;
			}
			if (application != null)
			{
				// Any shown sizes belong to the old location, so they are cleared. The highlighted
				// type cell is deselected before the type list is rebuilt.
				HideBoltSizes();
				if (selectedBoltType != null)
				{
					selectedBoltTypeCell.Deselect();
				}
				selectedBoltApplication = application;
				boltApplicationSelectorView.selectedApplication.Text = application.BoltUseDescription;
				boltApplicationSelectorView.selectedApplication.Opacity = 1;

				//Get bolt types from list of results for detemrined compressor model and bolt application
				var filteredResultsByBolt = TorqueData.filteredTorqueResults.Where(x => (x.BoltUseId == selectedBoltApplication.BoltUseId)).ToList();

				// Bolts are kept only if they appear in a result for this compressor and location.
				// Bolt types are then kept only if one of those bolts has that type, so
				// filteredBolts must be built first.
				TorqueData.filteredBolts = TorqueData.Bolts.Where(x =>
				{
					return (filteredResultsByBolt.Find(y => (y.BoltId == x.BoltId)) != null);
				}).ToList();

				TorqueData.filteredBoltTypes = TorqueData.BoltTypes.Where(x =>
				{
					return (TorqueData.filteredBolts.Find(y => (y.BoltTypeId == x.BoltTypeId)) != null);
				}).ToList();

				// The popup closes before the bolt types are drawn from the lists just built.
				CloseApplicationPopup();
				ShowBoltTypes();

				// For location 72 this shows the thread material alert once and returns. The alert
				// appears only when at least one bolt type matched, because it sits inside the
				// loop.
				foreach (BoltType boltType in TorqueData.filteredBoltTypes)
				{
					if(application.BoltUseId == 72)
                    {
						Application.Current.MainPage.DisplayAlert("Attention", "Center cap screw valve assemblies have Spiralock® (SPL) threads to prevent loosening. See bottom of valve assembly for SPL material parts number (3, 4, 5 or 6) and select proper bolt type from the list.", "OK");
						return;
                    }
                }
			}

		}

		static async void ShowAnsiFlangePopup()
		{
			// DisplayAlert returns true for the accept button, "See ER-127", which opens the
			// reference page in the browser. "Close" does nothing further.
			var displayResult = await Application.Current.MainPage.DisplayAlert("ANSI Flange To Cylinder Nozzle", "Flange, gasket and fasteners are provided by the packager. Follow torque guidelines provided by packager or gasket manufacturer but do not exceed torque value in ER-127.\n \nLubricate steel fasteners with mineral oil (ISO 100-150) when installed in a cast cylinder, otherwise use Never-Seez Regular grade.  Always lubricate stainless steel fasteners with Never-Seez Regular grade.", "See ER-127", "Close");
			if(displayResult){
				Device.OpenUri(new Uri("https://www.arielcorp.com/Support/ER/ER-127/"));
			}
		}

		public static void SelectBoltTypeCell(BoltTypeCell cell)
		{
			
			// The size list is cleared before ShowBoltSizes appends, so sizes from the previous
			// type do not pile up.
			boltSizeSelectorView.boltSizeList.Children.Clear();
			if (selectedBoltSizeCell != null)
				selectedBoltSizeCell.Deselect();
			if (selectedBoltTypeCell != null)
				selectedBoltTypeCell.Deselect();

			selectedBoltTypeCell = cell;
			cell.Select();
			selectedBoltType = cell.btype;

			bool animate = true;
			if (Device.OS == TargetPlatform.Android)
			{
				animate = false;
			}
			StackLayout s = boltTypeSelectorView.Content as StackLayout;
			// The type view's content must be a StackLayout whose first child is the scroll view.
			// The same overflow arithmetic as in SelectCompressorCell then brings the cell into
			// view.
			Xamarin.Forms.ScrollView scrollView = s.Children[0] as Xamarin.Forms.ScrollView;
			if (cell.X + cell.Width - scrollView.ScrollX > Application.Current.MainPage.Width) //is selected cell off the screen?
			{
				double amountOverflow = cell.X + cell.Width - scrollView.ScrollX - Application.Current.MainPage.Width;
				scrollView.ScrollToAsync(scrollView.ScrollX + amountOverflow, scrollView.ScrollY, animate);
			}
			else if (scrollView.ScrollX - cell.X > 0)
			{
				double amountLeftOverflow = scrollView.ScrollX - cell.X;
				scrollView.ScrollToAsync(scrollView.ScrollX - amountLeftOverflow, scrollView.ScrollY, animate);
			}


			ShowBoltSizes();
		}

		/// <summary>
		/// Completes the chain. It highlights the size and looks up the result for the chosen bolt
		/// and location in the compressor-filtered results, then shows it.
		/// </summary>
		public static void SelectBoltSizeCell(BoltSizeCell cell)
		{
			if (selectedBoltSizeCell != null)
			{
				selectedBoltSizeCell.Deselect();
			}

			selectedBoltSizeCell = cell;
			cell.Select();
			selectedBolt = cell.bolt;

			StackLayout s = boltSizeSelectorView.Content as StackLayout;
			Xamarin.Forms.ScrollView scrollView = s.Children[0] as Xamarin.Forms.ScrollView;
			if (cell.X + cell.Width - scrollView.ScrollX > Application.Current.MainPage.Width) //is selected cell off the screen?
			{
				double amountOverflow = cell.X + cell.Width - scrollView.ScrollX - Application.Current.MainPage.Width;
				// Size scrolling is never animated, unlike the compressor and type selectors.
				scrollView.ScrollToAsync(scrollView.ScrollX + amountOverflow, scrollView.ScrollY, false);
			}
			else if (scrollView.ScrollX - cell.X > 0)
			{
				double amountLeftOverflow = scrollView.ScrollX - cell.X;
				scrollView.ScrollToAsync(scrollView.ScrollX - amountLeftOverflow, scrollView.ScrollY, false);
			}
			// Find returns the first match, or null if no result has this bolt and location.
			selectedTorqueResult = TorqueData.filteredTorqueResults.Find(x => (x.BoltId == selectedBolt.BoltId && x.BoltUseId == selectedBoltApplication.BoltUseId));
			ShowTorqueResult();
		}

		public static void ShowBoltApplication()
		{
            // Each selector's StackLayout holds the live content as its first child and an
            // alternate child second. Show and Hide swap which of the two is visible, so both
            // children must exist.
            StackLayout boltApplicationScreen = (StackLayout)boltApplicationSelectorView.Content;
			boltApplicationScreen.Children[0].IsVisible = true;
			boltApplicationScreen.Children[1].IsVisible = false;
		}
		public static void ShowBoltTypes()
		{
			StackLayout boltTypeScreen = boltTypeSelectorView.Content as StackLayout;
			boltTypeScreen.Children[0].IsVisible = true;
			boltTypeScreen.Children[1].IsVisible = false;

			// Resets scrolling to the start and rebuilds the type list from filteredBoltTypes.
			// SelectBoltApplication must update that list before calling this.
			boltTypeSelectorView.scroll.ScrollToAsync(0, 0, false);
			boltTypeSelectorView.boltTypeList.Children.Clear();
			foreach (BoltType bt in TorqueData.filteredBoltTypes)
			{
				boltTypeSelectorView.AddBoltType(bt);
			}
		}
		public static void ShowBoltSizes()
		{
			StackLayout boltSizeScreen = boltSizeSelectorView.Content as StackLayout;
			boltSizeScreen.Children[0].IsVisible = true;
			boltSizeScreen.Children[1].IsVisible = false;

			// Takes the filtered bolts of the selected type, in the order given by Bolt.CompareTo.
			List<Bolt> sortedBolts = new List<Bolt>(TorqueData.filteredBolts.Where(x => x.BoltTypeId == selectedBoltType.BoltTypeId));
			sortedBolts.Sort(delegate (Bolt a, Bolt b)
			{
				return a.CompareTo(b);
			});
			foreach (Bolt b in sortedBolts)
			{
				if (b.BoltTypeId == selectedBoltType.BoltTypeId)
				{
					boltSizeSelectorView.AddBoltSize(b);
				}
			}
			// With exactly one size, it is selected automatically. This goes straight to the
			// torque result without a tap.
			if (sortedBolts.Count == 1)
				TorqueFinderController.SelectBoltSizeCell(boltSizeSelectorView.boltSizeList.Children[0] as BoltSizeCell);
			boltSizeSelectorView.scroll.ScrollToAsync(0, 0, true);
		}
		public static void HideBoltApplication()
		{
			StackLayout boltApplicationScreen = (StackLayout)boltApplicationSelectorView.Content;
			boltApplicationScreen.Children[0].IsVisible = false;
			boltApplicationScreen.Children[1].IsVisible = true;
		}
		public static void HideBoltTypes()
		{
			StackLayout boltTypeScreen = boltTypeSelectorView.Content as StackLayout;
			boltTypeScreen.Children[0].IsVisible = false;
			boltTypeScreen.Children[1].IsVisible = true;
		}
		public static void HideBoltSizes()
		{
			// The size list is cleared as well as hidden, so a later ShowBoltSizes starts from an
			// empty list.
			boltSizeSelectorView.boltSizeList.Children.Clear();
			StackLayout boltSizeScreen = boltSizeSelectorView.Content as StackLayout;
			boltSizeScreen.Children[0].IsVisible = false;
			boltSizeScreen.Children[1].IsVisible = true;
		}

		public static async void CloseApplicationPopup()
		{
			boltApplicationPopup.filterBar.Unfocus();
			if (Device.OS == TargetPlatform.iOS)
			{
				DependencyService.Get<IStatusBar>().ShowStatusBar();
			}
			// Slides the popup down by the page height over 250 ms and hides it only after the
			// animation ends, so the slide stays visible.
			await boltApplicationPopup.TranslateTo(0, Application.Current.MainPage.Height, 250, Easing.SinOut);
			boltApplicationPopup.IsVisible = false;

		}

		public static async void OpenApplicationPopup()
		{
			boltApplicationPopup.Open();

		}
		public static  void ShowTorqueResult()
		{

			// Builds a new popup for every result and hands it to the main page. The main page
			// must be a TorqueFinderView, or the cast yields null.
			torqueResultPopup = new TorqueResultPopupView(selectedTorqueResult);
			(Application.Current.MainPage as TorqueFinderView).ShowNewTorqueResultView(torqueResultPopup);
			string eventTitle = "Torque Result Found";

			Dictionary<string, string> properties = new Dictionary<string, string>();
			properties.Add("Compressor Model", selectedCompressor.CompressorModelDescription);
			properties.Add("Fastener Location", selectedBoltApplication.BoltUseDescription);
			properties.Add("Fastener Type", selectedBoltType.BoltTypeDescription);
			// The size text is looked up by BoltSizeId, because only the id is stored on the bolt.
			properties.Add("Fastener Size", TorqueData.BoltSizes.Find(x => (x.BoltSizeId == selectedBolt.BoltSizeId)).BoltSizeDescription);
			// Sends two analytics events: one with the full selection, and one titled with the
			// compressor model that carries only the fastener location.
			Microsoft.AppCenter.Analytics.Analytics.TrackEvent(eventTitle, properties);

			Dictionary<string, string> compressorProperties = new Dictionary<string, string>();
			compressorProperties.Add("Fastener Location", selectedBoltApplication.BoltUseDescription);
			Microsoft.AppCenter.Analytics.Analytics.TrackEvent(selectedCompressor.CompressorModelDescription, compressorProperties);
            // Reset here and set to true in CloseTorqueResult, so it shows whether a close has
            // begun since the last result opened.
            closeTriggered = false;
            if (Device.RuntimePlatform == Device.iOS)
            {
                DependencyService.Get<IStatusBar>().HideStatusBar();
            }

            if(clearancePopup != null)
            {
                clearancePopup.Hide();
            }
		}

		public static void SnapTorqueResult()
		{
            // Moves the grid up by the popup's show height, less the clearance header height, over
            // 10 ms. This snaps the result fully open.
            torqueFinderViewGrid.TranslateTo(0, ((-1) * torqueResultPopup.showHeight) + clearancePopup.header.Height, 10);
            torqueResultPopup.dropShadow.TranslateTo(0, 0, 10);
        }

		public static void OnTorqueResultScroll(float distanceY)
		{
            // Halves the drag distance so the panel moves slower than the finger. It moves only
            // while the new offset stays strictly between -showHeight and 0. Example: showHeight
            // 300, TranslationY -100, distanceY 20 gives 10 and -110, which is in range, so both
            // views move up 10.
            distanceY *= .5f;
			double showTranslation = torqueResultPopup.showHeight;
			double translation = torqueFinderViewGrid.TranslationY - distanceY;
			translation = Math.Round(translation);
			if (translation > -showTranslation && translation < 0)
            {
                torqueResultPopup.dropShadow.TranslationY -= distanceY;
                torqueFinderViewGrid.TranslationY -= distanceY;
            }
		}
        public static void OnTorqueResultScroll_iOS(float translation)
        {
            // The iOS gesture supplies an absolute offset instead of a delta. It is scaled by 0.8
            // and shifted by showHeight. Example: 200 gives 160, then -140 with showHeight 300.
            // The grid goes to -140 plus the header height, and the shadow to 160 plus the header
            // height.
            translation *= .8f;
            translation -= (float)torqueResultPopup.showHeight;
            if (translation < 0 && translation > (-1) * torqueResultPopup.showHeight)
            {
                torqueFinderViewGrid.TranslationY = translation + clearancePopup.header.Height;
                torqueResultPopup.dropShadow.TranslationY = translation + torqueResultPopup.showHeight + clearancePopup.header.Height;
            }
        }

		public static async void CloseTorqueResult()
		{
            closeTriggered = true;
			if (Device.OS == TargetPlatform.iOS)
			{
				DependencyService.Get<IStatusBar>().ShowStatusBar();
			}
			double translationLocation = torqueResultPopup.showHeight;
			// The animation time scales with the grid's offset. Example: showHeight 300 and
			// TranslationY -150 give 0.5 and 100 ms. An offset of -300 gives 0 and the full 200
			// ms.
			double percentOpen = (torqueFinderViewGrid.TranslationY + translationLocation) / translationLocation;
			
           
			torqueFinderViewGrid.TranslateTo(0, 0, (uint)(200 * (1 - percentOpen)));
			// Only the shadow animation is awaited. The gesture box is hidden and the result is
			// cleared after the shadow has slid back down.
			await torqueResultPopup.dropShadow.TranslateTo(0, translationLocation, (uint)(200 * (1 - percentOpen)));

            gestureBox.IsVisible = false;
			selectedBoltSizeCell.Deselect();
			torqueResultPopup.ClearTorqueResult();
            if(clearancePopup != null)
            {
                clearancePopup.Reset();
            }
        }

		public static void ShowContactModal()
		{
			// Runs only when the header is fully at rest at zero. A tap during the slide or while
			// already open is ignored.
			if (Math.Round(infoHeader.TranslationY) == 0)
			{
				if (!contactModal.IsVisible)
				{
					// When hidden, the modal is first parked below the screen so it slides up from
					// the bottom.
					contactModal.TranslationY = Application.Current.MainPage.Height;
					contactModal.IsVisible = true;
				}
				var height = infoHeader.Height;
                if (Device.OS == TargetPlatform.Android)
                {
                    // Android stops 5 units short of the header height. Other platforms shift the
                    // title left by the back button width.
                    height = height - 5;
                } else
                {
                    infoHeader.title.TranslationX = -infoHeader.backButton.Width;
                }

				contactModal.TranslateTo(0, height, 275, Easing.SinOut);
				if (Device.OS == TargetPlatform.iOS)
				{
					DependencyService.Get<IStatusBar>().HideStatusBar();
				}
				infoHeader.TranslateTo(0, infoHeader.Height, 275, Easing.SinOut);
			}
		}

		public static void ShowHelpPage()
		{
			// Uses the same rest check and slide as ShowContactModal, applied to the help header
			// and content.
			if (Math.Round(helpHeader.TranslationY) == 0)
			{
				if (!helpContent.IsVisible)
				{
					helpContent.TranslationY = Application.Current.MainPage.Height;
					helpContent.IsVisible = true;
				}
				var height = helpHeader.Height;
                if (Device.OS == TargetPlatform.Android)
                {
                    height -= 5;
                }
                else
                {
                    helpHeader.title.TranslationX = -helpHeader.backButton.Width;
                }
				helpContent.TranslateTo(0, height, 275, Easing.SinOut);

				if (Device.OS == TargetPlatform.iOS)
				{
					DependencyService.Get<IStatusBar>().HideStatusBar();
				}
				helpHeader.TranslateTo(0, helpHeader.Height, 275, Easing.SinOut);
			}
		}

		public static async void HideContactModal()
		{
			// Runs only when the header sits exactly at its open offset. The modal is hidden after
			// the header's slide back has been awaited.
			if (infoHeader.TranslationY == infoHeader.Height)
			{
				contactModal.TranslateTo(0, Application.Current.MainPage.Height, 275, Easing.SinIn);
				await infoHeader.TranslateTo(0, 0, 275, Easing.SinIn);

				if (Device.OS == TargetPlatform.iOS)
				{
					DependencyService.Get<IStatusBar>().ShowStatusBar();
				}
				contactModal.IsVisible = false;
			}
		}

		public static async void HideHelpPage()
		{
			// Mirrors HideContactModal for the help page. Content is hidden only after the header
			// returns to zero.
			if (helpHeader.TranslationY == helpHeader.Height)
			{
				helpContent.TranslateTo(0, Application.Current.MainPage.Height, 275, Easing.SinIn);
				await helpHeader.TranslateTo(0, 0, 275, Easing.SinIn);

				if (Device.OS == TargetPlatform.iOS)
				{
					DependencyService.Get<IStatusBar>().ShowStatusBar();
				}
				helpContent.IsVisible = false;
			}
		}

		public static void ShowFilterModal()
		{
			// The modal is made visible before fading in, and in HideFilterModal it is hidden only
			// after the fade out, so both fades can be seen.
			boltApplicationPopup.filterModal.IsVisible = true;
			boltApplicationPopup.filterModal.FadeTo(1, 150, Easing.Linear);
		}

		public static async void HideFilterModal()
		{
			await boltApplicationPopup.filterModal.FadeTo(0, 150, Easing.Linear);
			boltApplicationPopup.filterModal.IsVisible = false;
		}

		/// <summary>
		/// Rebuilds the location list from the full set on every change, so narrowing and widening
		/// both work. Filters are applied in order: compressor, then search words, then group
		/// switches.
		/// </summary>
		public static void OnApplicationFilterChange(System.Object sender, EventArgs e)
		{
			//If bolt application list changes, load from original list.
			bool frameFilter = boltApplicationPopup.filterModal.frameSwitch.IsToggled;
			bool cylinderFilter = boltApplicationPopup.filterModal.cylinderSwitch.IsToggled; //cylinder filters check boltgroupid = 2

			string searchText = boltApplicationPopup.filterBar.Text;
			TorqueData.filteredApplications = TorqueData.BoltApplications.Where(x =>
			{
				//base filter - compressor// add 999999 check for ANSI flange. This is a fast and dirty way to get this implemented. 
				return (TorqueData.filteredTorqueResults.Find(y => (x.BoltUseId == y.BoltUseId) && (y.CompressorModelId == selectedCompressor.CompressorModelId)) != null) || (x.BoltUseId == 999999);
			}).ToList();

			// An empty box or the "Search..." placeholder applies no text filter.
			if ((searchText != null) && (searchText != "") && (searchText != "Search..."))
			{
				// Each space-separated word must appear in the description, case-insensitively, so
				// "head bolt" keeps only entries containing both. An empty word from a double
				// space matches everything.
				string[] substrings = searchText.Split(' ');
				foreach (string sub in substrings)
				{
					TorqueData.filteredApplications = TorqueData.filteredApplications.Where(x =>
					{
						return x.BoltUseDescription.ToUpper().Contains(sub.ToUpper());
					}).ToList();
				}
			}

			TorqueData.filteredApplications = TorqueData.filteredApplications.Where(x =>
			{
				// Group 1 passes only with the frame switch on and group 2 only with the cylinder
				// switch on. Any other group id, or both switches off, removes every entry.
				return (x.BoltGroupId == 1 && frameFilter) || (x.BoltGroupId == 2 && cylinderFilter);
			}).ToList();

			boltApplicationPopup.applicationsList.ItemsSource = TorqueData.filteredApplications;
		}
    }
}
