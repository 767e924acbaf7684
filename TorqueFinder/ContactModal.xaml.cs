/*
 * Builds a tabbed panel with three content tabs (contacts, links, about) and a three-button bar
 * that switches between them. Tapping a bar button calls the matching Select method. That method
 * returns at once if its tab is already showing. Otherwise it greys every button through
 * DeselectAll, sets the shared header title, colours its own button and moves the selector strip
 * under it. It then cross-fades from the visible tab to its own. The bar sits at the bottom on iOS
 * and at the top elsewhere, and its height includes a bottom safe-area inset that OnAppearing
 * refreshes.
 */
using System;
using Xamarin.Forms;
using System.Linq;

namespace TorqueFinder
{
	public class ContactModal : ContentView
	{
		BoxView selector;
		public ContactsTab contactsTab;
		public LinksTab linksTab;
		public AboutTab aboutTab;

		StackLayout contactStack;
		StackLayout linkStack;
		StackLayout aboutStack;
		bool isIOS;

		AbsoluteLayout buttonsLayout;
		/// <summary>
		/// Only the contacts tab starts visible; the links and about tabs start hidden at opacity
		/// 0, matching the contact button's highlighted colour and the selector's start at x = 0.
		/// </summary>
		public ContactModal(){
			linksTab = new LinksTab ();
			linksTab.Opacity = 0;
			linksTab.IsVisible = false;

			aboutTab = new AboutTab ();
			aboutTab.IsVisible = false;
			aboutTab.Opacity = 0;

			contactsTab = new ContactsTab ();

			isIOS = Device.OS == TargetPlatform.iOS;
			double unitSize;
			// Only iOS phones use Medium; every other device, Android phones included, uses Large.
			// The button captions are 0.63 of this size.
			if (Device.Idiom == TargetIdiom.Phone && Device.OS == TargetPlatform.iOS) {
				unitSize = Device.GetNamedSize (NamedSize.Medium, typeof(Label));
			} else {
				unitSize = Device.GetNamedSize (NamedSize.Large, typeof(Label));
			}

			contactStack = new StackLayout{
				VerticalOptions = LayoutOptions.Fill,
				Padding = new Thickness(0,3,0,0),
				Spacing = 3,
				Children = {
					new IconLabel{
						// Text captions show only on iOS, so elsewhere each button is its icon
						// alone, aligned to the top of its stack instead of pushed toward the
						// bottom.
						HorizontalOptions = LayoutOptions.Center,
						VerticalOptions = isIOS ? LayoutOptions.EndAndExpand : LayoutOptions.StartAndExpand,
						Text = "\uE685",
						isTabButton = true,
						FontSize = unitSize,
						TextColor = Color.FromHex ("16416e"),
					},
					new Label_Regular{ Text = "Contact", HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.StartAndExpand, FontSize= unitSize*0.63, TextColor = Color.FromHex ("16416e"),
						IsVisible = isIOS
					},
				}
			};

			var contactsTapGesture = new TapGestureRecognizer ();
			contactsTapGesture.Tapped += (sender, e) => {
				SelectContacts ();
			};
			contactStack.GestureRecognizers.Add (contactsTapGesture);


			linkStack = new StackLayout{
				VerticalOptions = LayoutOptions.Fill,
				Spacing = 3,
				Padding = new Thickness(0,3,0,0),
				Children = {
					new IconLabel{
						HorizontalOptions = LayoutOptions.Center,
						VerticalOptions = isIOS ? LayoutOptions.EndAndExpand : LayoutOptions.StartAndExpand,
						isTabButton = true,
						Text = "\uE6DE",
						FontSize = unitSize,
						TextColor = Color.FromHex ("999")
					},
					new Label_Regular{ 
						BackgroundColor = Color.Transparent,
						Text = "Links",
						HorizontalOptions = LayoutOptions.Center,
						VerticalOptions = LayoutOptions.StartAndExpand,
						FontSize = unitSize*0.63,
						TextColor = Color.FromHex ("888888"),
						IsVisible = isIOS
					}
				}
			};

			var linksTapGesture = new TapGestureRecognizer ();
			linksTapGesture.Tapped += (sender, e) => {
				SelectLinks ();
			};
			linkStack.GestureRecognizers.Add (linksTapGesture);

			aboutStack = new StackLayout{
				VerticalOptions = LayoutOptions.Fill,
				Spacing = 3,
				Padding = new Thickness(0,3,0,0),
				Children = {
					new IconLabel{
						HorizontalOptions = LayoutOptions.Center,
						VerticalOptions = isIOS ? LayoutOptions.EndAndExpand : LayoutOptions.StartAndExpand,
						isTabButton = true,
						Text = "\uE6BD",
						FontSize = unitSize,
						TextColor = Color.FromHex ("999")
					},
					new Label_Regular{ Text = "Info", HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.StartAndExpand, FontSize= unitSize*0.63, TextColor = Color.FromHex ("888"),
						IsVisible = isIOS
					},
				}
			};

			var infoTapGesture = new TapGestureRecognizer ();
			infoTapGesture.Tapped += (sender, e) => {
				SelectAbout ();
			};
			aboutStack.GestureRecognizers.Add (infoTapGesture);

			selector = new BoxView {
				BackgroundColor = Color.FromHex("16416e"),
			};

			var buttonBorder = new BoxView {
				BackgroundColor = Color.FromHex ("cccccc")
			};

			// The constant gives the starting inset; OnAppearing replaces it with the value
			// reported by IInfoService.
			int iosSafeAreaBottom = Constants.SAFE_AREA_BOTTOM;
			// The height is two and a half medium font sizes plus the inset: with a medium size of
			// 16 and an inset of 34 it is 2.5 × 16 + 34 = 74. The bottom padding keeps the buttons
			// above the inset.
			buttonsLayout = new AbsoluteLayout {
				BackgroundColor = Color.FromHex("f9f9f9"),
				HeightRequest = 2.5 * Device.GetNamedSize (NamedSize.Medium, typeof(Label)) + iosSafeAreaBottom,
				Padding = new Thickness(0,0,0,iosSafeAreaBottom)
			};
			// The border's height of 1 is absolute because its flags make only position and width
			// proportional, so it is a one-unit line. It sits at the top of the bar on iOS and at
			// the bottom elsewhere.
			buttonsLayout.Children.Add (buttonBorder, new Rectangle (0, isIOS ? 0 : 1.01, 1.01, 1.0), AbsoluteLayoutFlags.None);
			// With all flags proportional, the selector spans a third of the bar near its bottom.
			// Its height is 0 on iOS and 9% of the bar elsewhere.
			buttonsLayout.Children.Add (selector, new Rectangle (0, 0.98, 0.33333, isIOS ? 0 : 0.09), AbsoluteLayoutFlags.None);
			// Proportional x values of 0, 0.5 and 1 with width 0.33 place the three buttons left,
			// centre and right.
			buttonsLayout.Children.Add (contactStack, new Rectangle (0, 0.5, 0.33, 1), AbsoluteLayoutFlags.None);
			buttonsLayout.Children.Add (linkStack, new Rectangle (0.5, 0.5, 0.33, 1), AbsoluteLayoutFlags.None);
			buttonsLayout.Children.Add (aboutStack, new Rectangle (1, 0.5, 0.33, 1), AbsoluteLayoutFlags.None);


			AbsoluteLayout.SetLayoutFlags (selector, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags (buttonBorder, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
			AbsoluteLayout.SetLayoutFlags (contactStack, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags (linkStack, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutFlags (aboutStack, AbsoluteLayoutFlags.All);

			contactsTab.BackgroundColor = Color.White;


			// The bar is at the top outside iOS, so the tabs there are pushed down by its height.
			// On iOS they start at the top.
			double buttonsOffset = isIOS ? 0 : buttonsLayout.HeightRequest;
			var modalLayout = new AbsoluteLayout{
				BackgroundColor = Color.White
			};
			// Only size is proportional for the tabs, so their y values are absolute units. Each
			// tab fills 90% of the height, and the contacts tab starts 10 units lower than the
			// others.
			modalLayout.Children.Add (contactsTab,new Rectangle(0,10+buttonsOffset,1,0.9), AbsoluteLayoutFlags.None);
			modalLayout.Children.Add (linksTab, new Rectangle(0,buttonsOffset,1, 0.9), AbsoluteLayoutFlags.None);
			// The about tab's x is proportional as well, so with width 0.8 and x 0.5 it is centred
			// horizontally.
			modalLayout.Children.Add (aboutTab, new Rectangle(0.5,buttonsOffset,0.8,0.9), AbsoluteLayoutFlags.None);

			// The height is absolute, taken from the bar's current HeightRequest; OnAppearing
			// reapplies these bounds once the inset is updated.
			modalLayout.Children.Add (buttonsLayout,new Rectangle(0,isIOS ? 1 : 0,1, buttonsLayout.HeightRequest), AbsoluteLayoutFlags.None);
			AbsoluteLayout.SetLayoutFlags (buttonsLayout, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);

			AbsoluteLayout.SetLayoutFlags (contactsTab, AbsoluteLayoutFlags.SizeProportional);
			AbsoluteLayout.SetLayoutFlags (linksTab, AbsoluteLayoutFlags.SizeProportional);
			AbsoluteLayout.SetLayoutFlags (aboutTab, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.SizeProportional);

			if (Device.OS == TargetPlatform.iOS) {
				// This strip is added last, so it is drawn above the other children. Its height of
				// 1 is absolute because only its width is proportional.
				var frostBox = new BoxView{BackgroundColor = Color.FromHex("f0f0f2")};
				modalLayout.Children.Add (frostBox, new Rectangle(0,0,1,1), AbsoluteLayoutFlags.None);
				AbsoluteLayout.SetLayoutFlags (frostBox, AbsoluteLayoutFlags.WidthProportional);
			}

			Content = modalLayout;
		}
		/// <summary>
		/// Re-reads the safe-area inset when the screen appears and reapplies it to the bar's
		/// height, padding and layout bounds.
		/// </summary>
		public void OnAppearing(){
			// SetLayoutBounds must follow the new HeightRequest, because the bounds height is
			// absolute and would otherwise keep the old value.
			int iosSafeAreaBottom = (int)DependencyService.Get<IInfoService>().SAFE_AREA_BOTTOM;
			buttonsLayout.HeightRequest = 2.5 * Device.GetNamedSize (NamedSize.Medium, typeof(Label)) + iosSafeAreaBottom;
			buttonsLayout.Padding = new Thickness(0,0,0,iosSafeAreaBottom);
			AbsoluteLayout.SetLayoutBounds (buttonsLayout, new Rectangle(0,isIOS ? 1 : 0,1, buttonsLayout.HeightRequest));
		}

		/// <summary>
		/// The selector's x is its own width times the button index: 0 for contacts, 1 for links, 2
		/// for about. Its y keeps it one unit above the bar's bottom edge, and a duration of 0
		/// moves it at once.
		/// </summary>
		public async void SelectLinks(){
			if (linksTab.IsVisible)
				return;

			DeselectAll ();
			TorqueFinderController.infoHeader.title.Text = "Links";
			(linkStack.Children [0] as IconLabel).TextColor = Color.FromHex ("16416e");
			(linkStack.Children [1] as Label_Regular).TextColor = Color.FromHex ("16416e");
			selector.LayoutTo(new Rectangle(selector.Width,buttonsLayout.Height - (selector.Height + 1) ,selector.Width,selector.Height), 0);

			// The tab is shown at opacity 0 before the old tab fades out over 100 ms and is
			// hidden. The new tab then fades in over 150 ms; this last fade is not awaited.
			linksTab.Opacity = 0;
			linksTab.IsVisible = true;
			if (contactsTab.IsVisible) {
				await contactsTab.FadeTo (0, 100);
				contactsTab.IsVisible = false;
			} else if (aboutTab.IsVisible) {
				await aboutTab.FadeTo (0, 100);
				aboutTab.IsVisible = false;
			}
			linksTab.FadeTo (1, 150);

		}

		public async void SelectContacts(){
			if (contactsTab.IsVisible)
				return;

			DeselectAll ();
			TorqueFinderController.infoHeader.title.Text = "Contact";
			(contactStack.Children [0] as IconLabel).TextColor = Color.FromHex ("16416e");
			(contactStack.Children [1] as Label_Regular).TextColor = Color.FromHex ("16416e");
			selector.LayoutTo(new Rectangle(0, buttonsLayout.Height - (selector.Height + 1) ,selector.Width,selector.Height), 0);
			contactsTab.Opacity = 0;
			contactsTab.IsVisible = true;
			if (linksTab.IsVisible) {
				await linksTab.FadeTo (0, 100);
				linksTab.IsVisible = false;
			} else if (aboutTab.IsVisible) {
				await aboutTab.FadeTo (0, 100);
				aboutTab.IsVisible = false;
			}
			contactsTab.FadeTo (1, 150);
		}

		public async void SelectAbout(){
			if (aboutTab.IsVisible)
				return;

			DeselectAll ();
			// The about tab's header reads "App Info" even though its button caption is "Info".
			TorqueFinderController.infoHeader.title.Text = "App Info";
			(aboutStack.Children [0] as IconLabel).TextColor = Color.FromHex ("16416e");
			(aboutStack.Children [1] as Label_Regular).TextColor = Color.FromHex ("16416e");
			selector.LayoutTo(new Rectangle(selector.Width * 2,buttonsLayout.Height - (selector.Height + 1) ,selector.Width,selector.Height), 0);

			aboutTab.Opacity = 0;
			aboutTab.IsVisible = true;
			if (linksTab.IsVisible) {
				await linksTab.FadeTo (0, 100);
				linksTab.IsVisible = false;
			} else if (contactsTab.IsVisible) {
				await contactsTab.FadeTo (0, 100);
				contactsTab.IsVisible = false;
			}
			aboutTab.FadeTo (1, 150);
		}

		/// <summary>
		/// Resets all three icons to the inactive grey. The captions are reset only on iOS, since
		/// they are hidden on other platforms.
		/// </summary>
		async void DeselectAll (){
			(contactStack.Children [0] as IconLabel).TextColor = Color.FromHex ("999");
			(linkStack.Children [0] as IconLabel).TextColor = Color.FromHex ("999");
			(aboutStack.Children [0] as IconLabel).TextColor = Color.FromHex ("999");

			if (isIOS) {
				(contactStack.Children [1] as Label_Regular).TextColor = Color.FromHex ("888");
				(linkStack.Children [1] as Label_Regular).TextColor = Color.FromHex ("888");
				(aboutStack.Children [1] as Label_Regular).TextColor = Color.FromHex ("888");
			}
		}
	}
}
