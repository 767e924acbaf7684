using System;
using Xamarin.Forms;

namespace TorqueFinder
{
	public class TorqueResultPopupView : ContentView
	{
		//variables
		public TorqueResult torqueResult;
		Label usValue;
		Label metricValue;
		Label lubricant;
		Label torqueAndTurn1, torqueAndTurn2, turnLabel1, turnLabel2, notes, specialModifier, erLabel, measurementUnit;
		public double showHeight;
		public Image dropShadow;
		StackLayout usStack, metricStack, noteStack;
		ContentView lubricantView;
		ScrollView noteScrollView;
		StackLayout specialModifierLinkStack;
		StackLayout torqueTurnStack1, torqueTurnStack2;
		public Grid grid;
		StackLayout instructionStack;

		#region Event Handling

		public event EventHandler ResultLayoutChanged;

		public event EventHandler Test;

		#endregion

		#region Constructors
		/// <summary>
		/// Constructor for TorqueResultPopupView
		/// </summary>
		public TorqueResultPopupView(TorqueResult result)
		{
			// GenerateLayout has to run first, because InitFontSizes and SetTorqueResult write to
			// the labels and stacks it creates. InitFontSizes also reads
			// Application.Current.MainPage, so the main page must already exist when this view is
			// built.
			Content = GenerateLayout();
			InitFontSizes();

			SetTorqueResult(result);

			// Each grid layout pass is passed on as ResultLayoutChanged, so the owner can call
			// GetShowHeight again once the rows have real heights.
			grid.LayoutChanged += (sender, e) =>
			{
				if (ResultLayoutChanged != null)
					ResultLayoutChanged(this, EventArgs.Empty);
			};
		}
		#endregion
		/// <summary>
		/// Clear the currently displayed torque result
		/// </summary>
		public void ClearTorqueResult()
		{
			torqueResult = null;
			usValue.Text = "";
			metricValue.Text = "";
			lubricant.Text = "";
			torqueAndTurn1.Text = "";
			torqueAndTurn2.Text = "";
			turnLabel1.Text = "";
			turnLabel2.Text = "";
			notes.Text = "";
			specialModifier.Text = "";
			erLabel.Text = "";
			measurementUnit.Text = "";

			//Hide our current results.
			usValue.IsVisible = false;
			metricValue.IsVisible = false;
			lubricant.IsVisible = false;
			torqueAndTurn1.IsVisible = false;
			torqueAndTurn2.IsVisible = false;
			notes.IsVisible = false;
		}

		/// <summary>
		/// Set result to be displayed
		/// </summary>
		/// <param name="result">The result to be displayed</param>
		public void SetTorqueResult(TorqueResult result)
		{
			// See if we can get a metric conversion from the desired measurement unit
			Double? metricConversion = TorqueData.Database.GetMetricConversion(result);
			// Remove the visibility of torque and turn.
			HideTorqueAndTurn();

			// Set the torqueResult variable
			torqueResult = result;

			// Populate our labels based on the query on the database
			usValue.Text = result.TorqueResultValue.ToString() ?? "";
			// metricConversion is nullable, and a null compared with > 0 is false. So null, zero
			// and negative conversions all show "N/A".
			metricValue.Text = metricConversion > 0 ? metricConversion.ToString() ?? "" : "N/A";
			lubricant.Text = TorqueData.Lubrications.Find(x => x.LubricationId == result.LubricationId).LubricationDescription;
			measurementUnit.Text = TorqueData.MeasurementUnits.Find(x => x.MeasurementUnitId == torqueResult.MeasurementUnitId).MeasurementUnitDescription;


			// Set our torque modifiers to be not visible
			specialModifier.IsVisible = false;
			specialModifierLinkStack.IsVisible = false;

			// Default the height and show lubrication
			showHeight = usStack.Height + lubricantView.Height;

			// If notes exist, populate notes and show them
			if (result.NoteId > 0)
			{
				notes.Text = TorqueData.TorqueNotes.Find(x => result.NoteId == x.NoteId).NoteDescription;
				notes.Opacity = 1;
				// A HeightRequest of -1 clears any fixed height that GetShowHeight gave the note
				// scroll view, so it sizes to its content again.
				noteScrollView.HeightRequest = -1;
				// This adds a small margin based on the note font, e.g. a font size of 18 adds 3.
				showHeight += noteStack.Height + notes.FontSize / 6;
				lubricantView.Padding = 0;
			}
			else
			{
				// The bottom safe-area padding sits on whichever row is lowest. With no note, the
				// lubricant row gets it. With a note, the note's ContentView already has it, so
				// the lubricant padding is zero.
				lubricantView.Padding = new Thickness(0, 0, 0, Constants.SAFE_AREA_BOTTOM);

			}

			// If the torque result value is greater than 0 and there is a torque modifier,
			// populate torque and turn and show the labels for everything.
			if (result.TorqueResultValue > 0 && result.TorqueModifierId > 0)
			{
				// The modifier description is shown without its first character. For example
				// "+1/2" is shown as "1/2" after the "+" label. The description must therefore
				// have at least one character. Both turn labels share the same text.
				ShowTorqueAndTurn();

				// Populate torque and turn
				torqueAndTurn2.Text = torqueAndTurn1.Text = TorqueData.TorqueModifiers.Find(x => x.TorqueModifierId == torqueResult.TorqueModifierId).TorqueModifierDescription ?? "";

				// Remove + from torque and turn label
				torqueAndTurn1.Text = torqueAndTurn2.Text = torqueAndTurn1.Text.Substring(1);
			}
			// Else, it displays special torque modifiers, like hand wrench tight, see note, finger tight
			else if (result.TorqueResultValue == 0)
			{
				specialModifierLinkStack.IsVisible = false;
				specialModifier.Text = TorqueData.TorqueModifiers.Find(x => x.TorqueModifierId == result.TorqueModifierId).TorqueModifierDescription;
				specialModifier.IsVisible = true;
				// These branches match the description text exactly, including case.
				if (specialModifier.Text == "Hand Wrench Tight")
				{
					specialModifier.FontSize = 32;
				}
				else if (specialModifier.Text == "See Note" && notes.Text.Contains("See ER-"))
				{
					specialModifier.IsVisible = false;
					specialModifierLinkStack.IsVisible = true;
					// The reference runs from "ER-" to the next space or the end of the note, e.g.
					// "See ER-123 for details" gives "ER-123". A trailing period is kept here.
					int startIndex = notes.Text.IndexOf("ER-");
					int i = startIndex;
					while (i < notes.Text.Length && notes.Text[i] != ' ') { i++; }
					erLabel.Text = notes.Text.Substring(startIndex, i - startIndex);
				}
				else
				{
					specialModifier.FontSize = 36;

				}
				// The special modifier takes the place of the value row, so its height replaces
				// usStack's height in the total.
				showHeight += specialModifier.Height - usStack.Height;
			}

			// Clamp showHeight to a certain range
			var screenService = DependencyService.Get<IInfoService>();
			var screenHeight = screenService.DeviceScreenHeight;

			// This keeps 85 units of the screen free, e.g. a screen height of 800 caps the view at
			// 715.
			if (showHeight > screenHeight - 85)
				showHeight = screenHeight - 85;

			// Create links for end of the note
			if (result.NoteId > 0 && IsErLinkRequired(notes.Text))
			{
				// Setting FormattedText replaces the plain note text with spans, so the ER
				// references become tappable links.
				notes.FormattedText = GetNoteWithLinks(notes.Text);
			}
			// Set all labels to be visible
			usValue.RefreshFontFamily();
			usValue.IsVisible = true;
			metricValue.IsVisible = true;
			lubricant.IsVisible = true;
			torqueAndTurn1.IsVisible = true;
			torqueAndTurn2.IsVisible = true;
			notes.IsVisible = true;
		}

		/// <summary>
		/// Get the preferred size to show the TorqueResultPopupView
		/// </summary>
		/// <returns>The preferred size to show the TorqueResultPopupView</returns>
		public double GetShowHeight()
		{
			// This recomputes the height from measured heights, which are only meaningful after
			// layout. It reads torqueResult, so it must not be called after ClearTorqueResult.
			double showHeightTemp = usStack.Height + lubricantView.Height;
			if (torqueResult.NoteId > 0)
				showHeightTemp += noteStack.Height + notes.FontSize / 6;
			if (torqueResult.TorqueResultValue <= 0 || torqueResult.TorqueModifierId <= 0)
			{
				// Only one of the special modifier and the link stack is visible at a time, and
				// the visible one sets the top row height.
				if (torqueResult.TorqueResultValue == 0 && specialModifier.IsVisible)
					showHeightTemp += specialModifier.Height - usStack.Height;
				else if (torqueResult.TorqueResultValue == 0 && specialModifierLinkStack.IsVisible)
					showHeightTemp += specialModifierLinkStack.Height - usStack.Height;
			}

			var screenService = DependencyService.Get<IInfoService>();
			var screenHeight = screenService.DeviceScreenHeight;

			if (showHeightTemp > screenHeight - 85)
			{
				showHeightTemp = screenHeight - 85;
				// When clamped, the note scroll view gets the space that is left, e.g. 715 - 120 -
				// 40 = 555 for a 120-high top row and a 40-high lubricant row.
				noteScrollView.HeightRequest = showHeightTemp - Math.Max(usStack.Height, specialModifier.Height) - lubricantView.Height;
			}
			showHeight = showHeightTemp;
			return showHeightTemp;
		}

		/// <summary>
		/// Modifies usStack and metricStack to hide torque and turn value and label
		/// </summary>
		public void HideTorqueAndTurn()
		{
			// This depends on GenerateLayout's child order. Child 0 is the horizontal stack
			// [value, "+", torque-and-turn stack], so indexes 1 and 2 are the "+" label and the
			// turn stack.
			StackLayout usValueRow = (StackLayout)usStack.Children[0];
			StackLayout metricValueRow = (StackLayout)metricStack.Children[0];
			usValueRow.Children[1].IsVisible = false;
			usValueRow.Children[2].IsVisible = false;
			metricValueRow.Children[1].IsVisible = false;
			metricValueRow.Children[2].IsVisible = false;
		}

		/// <summary>
		/// Modifies usStack and metricStack to show torque and turn value and label
		/// </summary>
		public void ShowTorqueAndTurn()
		{
			StackLayout usValueRow = (StackLayout)usStack.Children[0];
			StackLayout metricValueRow = (StackLayout)metricStack.Children[0];
			usValueRow.Children[1].IsVisible = true;
			usValueRow.Children[2].IsVisible = true;
			metricValueRow.Children[1].IsVisible = true;
			metricValueRow.Children[2].IsVisible = true;
		}

		/// <summary>
		/// Initializes the font sizes of the torque result popup view.
		/// </summary>
		public void InitFontSizes()
		{
			var mainPageHeight = Application.Current.MainPage.Height;
			// Fonts scale with the page height, e.g. a height of 700 gives a value font of 54.6, a
			// turn amount of 23.5 and a "Turn" label of 19.1.
			usValue.FontSize = mainPageHeight * .078;
			metricValue.FontSize = mainPageHeight * .078;
			lubricant.FontSize = mainPageHeight * .035;
			torqueAndTurn1.FontSize = torqueAndTurn2.FontSize = usValue.FontSize * .43;
			turnLabel1.FontSize = turnLabel2.FontSize = usValue.FontSize * .35;
			torqueTurnStack1.HeightRequest = torqueTurnStack2.HeightRequest = usValue.FontSize;
			// The negative spacing pulls the "Turn" label up under the turn amount, so the pair
			// fits within the value's font height.
			torqueTurnStack1.Spacing = torqueTurnStack2.Spacing = -(usValue.FontSize * .17);
			torqueTurnStack1.Padding = torqueTurnStack2.Padding = new Thickness(0, usValue.FontSize*.07, 0, 0);
			notes.FontSize = mainPageHeight * .033;
			notes.WidthRequest = Application.Current.MainPage.Width - 20;
			specialModifier.FontSize = mainPageHeight * .070;
		}

		/// <summary>
		/// Determines if note has links to document to render.
		/// </summary>
		/// <returns><c>true</c>, note is Er note, <c>false</c> otherwise.</returns>
		bool IsErLinkRequired(string note)
		{
			return note.Contains("ER-");
		}

		/// <summary>
		/// Gets a Formatted string with the required hyperlinks required to go to Er note directly
		/// </summary>
		/// <returns>The note with links.</returns>
		/// <param name="note">Note.</param>
		FormattedString GetNoteWithLinks(string note)
		{
			FormattedString str = new FormattedString();
			int i = 0;
			string noteToProcess = note;
			do
			{
				// Each pass adds the plain text before "ER-", then a link span that runs up to the
				// next space. The loop continues while the rest still holds "ER-". For example
				// "See ER-1 and ER-2." gives "See ", link "ER-1", " and ", link "ER-2".
				int startIndex = noteToProcess.IndexOf("ER-");
				str.Spans.Add(new Span()
				{
					Text = noteToProcess.Substring(0, startIndex),
					TextColor = Color.Black
				});

				i = startIndex;
				while (startIndex < noteToProcess.Length && noteToProcess[startIndex] != ' ') { startIndex++; }
				var linkSpan = new Span()
				{
					Text = noteToProcess.Substring(i, startIndex - i),
					TextColor = Color.FromHex("0072c6"),
					FontAttributes = FontAttributes.Bold,
					TextDecorations = TextDecorations.Underline,
					FontFamily = "SourceSansPro-Bold",
					FontSize = notes.FontSize
				};

				// Check if the link span has a period at the end. If yes, remove the period.
				if (linkSpan.Text.IndexOf('.') == linkSpan.Text.Length - 1)
				{
					linkSpan.Text = linkSpan.Text.Substring(0, linkSpan.Text.Length - 1);
				}

				var tapRecognizer = new TapGestureRecognizer();
				// linkSpan is a fresh local in each pass, so each tap opens the reference of its
				// own span.
				var command = new Command(() => Device.OpenUri(new Uri("https://www.vendor-support.example/support/ER/?er=" + linkSpan.Text)));
				tapRecognizer.Tapped += (sender, e) =>
				{
					command.Execute(sender);
				};
				linkSpan.GestureRecognizers.Add(tapRecognizer);

				str.Spans.Add(linkSpan);
				i = startIndex;
				noteToProcess = noteToProcess.Substring(i);
			}
			while (IsErLinkRequired(noteToProcess));
			// This appends any text left after the last link as plain black text.
			if (noteToProcess.Length > 0)
			{
				str.Spans.Add(new Span()
				{
					Text = noteToProcess,
					TextColor = Color.Black
				});

			}
			return str;
		}

		/// <summary>
		/// Generates the layout for the torque result popup view.
		/// </summary>
		/// <returns>The layout.</returns>
		AbsoluteLayout GenerateLayout()
		{
			double defaultLabelFontSize;
			// Tablets use the Small named size and phones use Large, which sets the unit labels
			// and the top padding of the stacks.
			if (Device.Idiom == TargetIdiom.Tablet)
			{
				defaultLabelFontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
			}
			else
			{
				defaultLabelFontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
			}

			specialModifier = new Label()
			{
				XAlign = TextAlignment.Center,
				TextColor = Color.White,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				YAlign = TextAlignment.Center,
				BackgroundColor = Color.FromHex("0072c6")
			};

			erLabel = new Label()
			{
				TextColor = Color.White,
				FontSize = 36,
				YAlign = TextAlignment.Center,
				BackgroundColor = Color.FromHex("0072c6")
			};
			specialModifierLinkStack = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.FromHex("0072c6"),
				IsVisible = false,
				Children = {
					new StackLayout{
						Padding = 0,
						Orientation = StackOrientation.Horizontal,
						VerticalOptions = LayoutOptions.CenterAndExpand,
						HorizontalOptions = LayoutOptions.CenterAndExpand,
						Spacing = 0,
						Children = {
							new StackLayout
							{
								Padding = 0,
								VerticalOptions = LayoutOptions.Center,
								Children = {
									new Label
									{
										Text = "Refer to:  ",
										TextColor = Color.White,
										FontSize = 30,
										YAlign = TextAlignment.Center,
									}
								}
							},
							new StackLayout
							{
								Padding = new Thickness(0,0,0,2),
								BackgroundColor = Color.White,
								Orientation = StackOrientation.Vertical,
								VerticalOptions = LayoutOptions.Center,
								Spacing = 0,
								Children = {
									erLabel
								}
							}
						}
					}
				}
			};
			var tapGestureRecognizer = new TapGestureRecognizer();
			tapGestureRecognizer.Tapped += (sender, e) =>
			{
				Device.OpenUri(new Uri("https://www.vendor-support.example/support/ER/?er=" + erLabel.Text));
			};
			specialModifierLinkStack.GestureRecognizers.Add(tapGestureRecognizer);
			// One recognizer serves both the stack and the label inside it, so a tap anywhere on
			// the link area opens the same erLabel reference.
			erLabel.GestureRecognizers.Add(tapGestureRecognizer);
			torqueAndTurn1 = new Label()
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				YAlign = TextAlignment.End,
				BackgroundColor = Color.FromHex("0072c6"),
				TextColor = Color.White
			};

			torqueAndTurn2 = new Label()
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				YAlign = TextAlignment.End,
				BackgroundColor = Color.FromHex("0072c6"),
				TextColor = Color.White
			};

			turnLabel1 = new Label()
			{
				Text = "Turn",
				TextColor = Color.White,
				VerticalOptions = LayoutOptions.StartAndExpand,
				YAlign = TextAlignment.Start
			};

			measurementUnit = new Label()
			{
				Text = "",
				FontSize = defaultLabelFontSize,
				TextColor = Color.White,
				XAlign = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.Fill
			};

			// Initializes the initial stack that has torque and turn value that looks like "143" with "+1 turn" right below it.
			torqueTurnStack1 = new StackLayout()
			{
				Padding = new Thickness(0, 0, 0, 0),
				HorizontalOptions = LayoutOptions.Center,
				Children = {
					torqueAndTurn1,
					turnLabel1
				}
			};
			usValue = new Label()
			{
				Text = "N/A",
				FontSize = 40,
				HorizontalTextAlignment = TextAlignment.Center,
				TextColor = Color.White
			};

			// Initializes the DIN/US stack that has the torque (DIN/US) number
			// For Metric, the unit would be N x m, while the DIN/US would have Nm
			usStack = new StackLayout()
			{
				Padding = new Thickness(0, defaultLabelFontSize / 2, 0, 0),
				Spacing = -5,
				BackgroundColor = Color.FromHex("0072c6"),
				HorizontalOptions = LayoutOptions.Fill,
				Children =
				{
					new StackLayout
					{
						Padding = 0,
						Spacing = 5,
						Orientation = StackOrientation.Horizontal,
						HorizontalOptions = LayoutOptions.Center,
						Children = {
							usValue,
							new Label
							{
								Text = "+",
								FontSize = defaultLabelFontSize*2,
								TextColor = Color.White,
                                YAlign = TextAlignment.Center
                            },
							torqueTurnStack1,
						}
					},
					measurementUnit
				}
			};

			turnLabel2 = new Label()
			{
				Text = "Turn",
				TextColor = Color.White,
				VerticalOptions = LayoutOptions.StartAndExpand,
				YAlign = TextAlignment.Start
			};
			torqueTurnStack2 = new StackLayout()
			{
				Padding = new Thickness(0, 0, 0, 0),
				HorizontalOptions = LayoutOptions.Center,
				Children = {
					torqueAndTurn2,
					turnLabel2,
				}
			};

			metricValue = new Label()
			{
				Text = "N/A",
				FontSize = 40,
				HorizontalTextAlignment = TextAlignment.Center,
				TextColor = Color.White
			};
			metricStack = new StackLayout()
			{
				Padding = new Thickness(0, defaultLabelFontSize / 2, 0, 2),
				Spacing = -5,
				BackgroundColor = Color.FromHex("0072c6"),
				HorizontalOptions = LayoutOptions.Fill,
				Children =
				{
					new StackLayout
					{
						Padding = 0,
						Spacing = 5,
						Orientation = StackOrientation.Horizontal,
						HorizontalOptions = LayoutOptions.Center,
						Children = {
							metricValue,
							new Label
							{
								Text = "+",
								FontSize = defaultLabelFontSize*2,
								TextColor = Color.White,
                                YAlign = TextAlignment.Center
                            },
							torqueTurnStack2
						}
					},
					new Label
					{
						Text = "N x m",
						FontSize = defaultLabelFontSize,
						TextColor = Color.White,
						XAlign = TextAlignment.Center,
						HorizontalOptions = LayoutOptions.Fill
					}
				}
			};

			lubricant = new Label()
			{
				XAlign = TextAlignment.Center,
				YAlign = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.Fill,
				BackgroundColor = Color.FromHex("153f6c"),
				TextColor = Color.White,
				VerticalOptions = LayoutOptions.Fill
			};

			// Initializes lubricant to be blue
			lubricantView = new ContentView()
			{
				Content = lubricant,
				BackgroundColor = Color.FromHex("153f6c")
			};

			// Initializes notes to be black
			notes = new Label()
			{
				YAlign = TextAlignment.Center,
				TranslationX = defaultLabelFontSize / 2,
				TextColor = Color.Black
			};

			noteStack = new StackLayout()
			{
				Orientation = StackOrientation.Horizontal,
				Padding = new Thickness(0, 1, 0, 0),
				VerticalOptions = LayoutOptions.Fill,
				Children =
				{
					new BoxView(){WidthRequest = 5, BackgroundColor = Color.FromHex("be202f")},
					new ContentView(){Padding = new Thickness(0,0,0,Constants.SAFE_AREA_BOTTOM), Content = notes}
				}
			};

			dropShadow = new Image()
			{
				Source = "dropShadowTop.png",
				Aspect = Aspect.Fill,
				Opacity = .9
			};

			// Create the Grid for the TorqueResultPopup
			grid = new Grid()
			{
				BackgroundColor = Color.White,
				RowSpacing = 1,
				ColumnSpacing = 2,
				RowDefinitions =
				{
					new RowDefinition { Height = GridLength.Auto},
					new RowDefinition { Height = GridLength.Auto},
					new RowDefinition { Height = GridLength.Auto},
					new RowDefinition { Height = GridLength.Auto}
				},
				ColumnDefinitions = {
					new ColumnDefinition {Width = new GridLength(1,GridUnitType.Star)},
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star)},
				}
			};
			grid.VerticalOptions = LayoutOptions.Fill;

			noteScrollView = new ScrollView
			{
				Content = noteStack
			};

			grid.Children.Add(usStack, 0, 0);
			grid.Children.Add(metricStack, 1, 0);
			// The special modifier and the link stack both cover row 0 across both columns, on top
			// of usStack and metricStack. Their IsVisible setting decides which content shows. Row
			// 1 is left empty.
			grid.Children.Add(specialModifier, 0, 2, 0, 1);
			grid.Children.Add(specialModifierLinkStack, 0, 2, 0, 1);
			grid.Children.Add(lubricantView, 0, 2, 2, 3);
			grid.Children.Add(noteScrollView, 0, 2, 3, 4);

			var al = new AbsoluteLayout();
			// The grid fills the whole AbsoluteLayout through its proportional flags. The drop
			// shadow spans the full width at a fixed height of 25 along the top edge.
			al.Children.Add(grid, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.None);
			al.Children.Add(dropShadow, new Rectangle(0, 0, 1, 25), AbsoluteLayoutFlags.None);
			AbsoluteLayout.SetLayoutFlags(grid, AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.HeightProportional);
			AbsoluteLayout.SetLayoutFlags(dropShadow, AbsoluteLayoutFlags.WidthProportional);
			al.BackgroundColor = Color.Pink;
			return al;
		}
	}
}
