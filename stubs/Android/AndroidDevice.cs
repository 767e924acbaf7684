// Stand-in for the Android device: it launches the app's launcher activity, keeps the app's private
// storage in one folder (made the process's HOME), shows the app's screen as text and takes touch
// and the other commands that a person gives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Android.Device
{
    public class AndroidDevice
    {
        public const double Width = 360, Height = 640, Density = 3;
        public static AndroidDevice Current { get; private set; }

        readonly Dictionary<VisualElement, IVisualElementRenderer> renderers = new Dictionary<VisualElement, IVisualElementRenderer>();
        readonly List<AlertArguments> alerts = new List<AlertArguments>();
        Android.App.Activity activity;
        Page shownPage;
        long clock;

        /// <summary>
        /// The app's private storage is the folder given; it becomes the process's HOME.
        /// </summary>
        public AndroidDevice(string storage)
        {
            // .NET on Linux puts Personal and MyDocuments at $HOME/Documents, and only once it exists.
            Directory.CreateDirectory(Path.Combine(storage, "Documents"));
            Environment.SetEnvironmentVariable("HOME", Path.GetFullPath(storage));
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("en-US");
            Current = this;
        }

        static MainLoop Loop
        {
            get { return HeadlessPlatformServices.Loop; }
        }

        /// <summary>
        /// Starts the activity of the app marked MainLauncher = true.
        /// </summary>
        public void Launch(Assembly app)
        {
            Android.App.Application.AppAssembly = app;
            var launcher = app.GetTypes().First(t => t.GetCustomAttribute<Android.App.ActivityAttribute>()?.MainLauncher == true);
            Loop.Invoke(() => Start(launcher));
            Settle();
        }

        internal void Start(Type activityType)
        {
            activity = (Android.App.Activity)Activator.CreateInstance(activityType);
            activity.Create();
        }

        internal void Show(Xamarin.Forms.Application application)
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) => alerts.Add(args));
            application.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Xamarin.Forms.Application.MainPage))
                    ShowPage(application.MainPage);
            };
            ShowPage(application.MainPage);
        }

        void ShowPage(Page page)
        {
            if (shownPage != null)
                ((IPageController)shownPage).SendDisappearing();
            shownPage = page;
            page.DescendantAdded += (sender, e) => Enable(e.Element);
            Enable(page);
            page.Layout(new Rectangle(0, 0, Width, Height));
            ((IPageController)page).SendAppearing();
        }

        /// <summary>
        /// Puts an element on the platform: Forms measures and lays it out, and it gets the renderer
        /// that the head registers for its type or a base type.
        /// </summary>
        void Enable(Element element)
        {
            if (element is VisualElement visual && !visual.IsPlatformEnabled)
            {
                visual.IsPlatformEnabled = true;
                var rendererType = Registrar.Registered.GetHandlerTypeForObject(visual);
                if (rendererType != null && typeof(IVisualElementRenderer).IsAssignableFrom(rendererType))
                {
                    var renderer = (IVisualElementRenderer)Activator.CreateInstance(rendererType);
                    renderers[visual] = renderer;
                    renderer.SetElement(visual);
                }
            }
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                Enable(child);
        }

        /// <summary>
        /// Runs one command on the app's main thread and lets the work that it started run; returns
        /// what it shows.
        /// </summary>
        public string Execute(string command)
        {
            var parts = command.Trim().Split(new[] { ' ' }, 2);
            var argument = parts.Length > 1 ? parts[1] : "";
            string output = "";
            switch (parts[0])
            {
                case "wait":
                    Thread.Sleep(int.Parse(argument));
                    break;
                case "network":
                    Android.Net.ConnectivityManager.AirplaneMode = argument == "off";
                    break;
                case "sleep":
                    Loop.Invoke(() => activity.Pause());
                    break;
                case "resume":
                    Loop.Invoke(() => activity.Resume());
                    break;
                case "":
                case "quit":
                    break;
                default:
                    Loop.Invoke(() => output = Run(parts[0], argument));
                    break;
            }
            Settle();
            return output;
        }

        void Settle()
        {
            for (int i = 0; i < 20; i++)
                Loop.Invoke(() => { });
        }

        string Run(string name, string argument)
        {
            switch (name)
            {
                case "screen":
                    return string.Join(Environment.NewLine, Screen().Select(t => "[" + t.X + "," + t.Y + "] " + t.Text)) + Environment.NewLine;
                case "tap":
                    var target = Regex.IsMatch(argument, @"^\d+,\d+$") ? ParsePoint(argument) : FindText(argument);
                    if (target == null)
                        return "[error] not on screen: " + argument + Environment.NewLine;
                    Tap(target.Value);
                    return "";
                case "swipe":
                    var points = argument.Split(' ');
                    Swipe(ParsePoint(points[0]), ParsePoint(points[1]), points.Length > 2 ? int.Parse(points[2]) : 300);
                    return "";
                case "type":
                    var bar = Walk().LastOrDefault(n => n.Element is SearchBar && n.Shown && OnScreen(n.Center));
                    if (bar == null)
                        return "[error] no search bar on screen" + Environment.NewLine;
                    ((SearchBar)bar.Element).Text = argument;
                    return "";
                default:
                    return "[error] unknown command: " + name + Environment.NewLine;
            }
        }

        static Point ParsePoint(string text)
        {
            var xy = text.Split(',');
            return new Point(double.Parse(xy[0], CultureInfo.InvariantCulture), double.Parse(xy[1], CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Where a person taps the text: its point, or where that is covered, the first point down
        /// its view at which the touch reaches the view or a parent of it.
        /// </summary>
        Point? FindText(string text)
        {
            var found = Screen().FirstOrDefault(t => t.Text.Trim() == text);
            if (found.Text == null)
                return null;
            var point = new Point(found.X, found.Y);
            if (found.Order < 0)
                return point;
            var nodes = Walk();
            var node = nodes[found.Order];
            foreach (var y in new[] { point.Y }.Concat(Enumerable.Range((int)node.Rect.Top, (int)node.Rect.Height).Select(y => y + 0.5)))
            {
                var hit = HitTest(new Point(point.X, y), nodes)?.Element;
                if (hit == node.Element || (hit != null && IsParent(hit, node.Element)))
                    return new Point(point.X, y);
            }
            return point;
        }

        static bool IsParent(Element parent, Element element)
        {
            for (var e = element.Parent; e != null; e = e.Parent)
                if (e == parent)
                    return true;
            return false;
        }

        class Node
        {
            public VisualElement Element;
            public Rectangle Rect, Clip;
            public bool Visible, Shown, InScroll, InputTransparent;
            public int Order;
            public ListView List;
            public int Row;
            public Point Center { get { return Rect.Center; } }
        }

        /// <summary>
        /// The page's views in the order they are drawn, with their places on the screen.
        /// </summary>
        List<Node> Walk()
        {
            var nodes = new List<Node>();
            if (shownPage != null)
                Walk(shownPage, 0, 0, true, true, false, false, new Rectangle(-1e6, -1e6, 2e6, 2e6), nodes);
            return nodes;
        }

        /// <summary>
        /// Adds the element and its children; a scroll view clips what it draws to its bounds.
        /// </summary>
        void Walk(Element element, double x, double y, bool visible, bool shown, bool inScroll, bool transparent, Rectangle clip, List<Node> nodes)
        {
            var visual = element as VisualElement;
            if (visual == null)
                return;
            Enable(visual);
            visible &= visual.IsVisible;
            shown &= visible && visual.Opacity > 0;
            transparent |= visual.InputTransparent;
            var node = new Node
            {
                Element = visual,
                Rect = new Rectangle(x + visual.X + visual.TranslationX, y + visual.Y + visual.TranslationY, visual.Width, visual.Height),
                Visible = visible, Shown = shown, InScroll = inScroll, InputTransparent = transparent, Order = nodes.Count, Clip = clip
            };
            nodes.Add(node);
            double childX = node.Rect.X, childY = node.Rect.Y;
            if (visual is ScrollView scroll)
            {
                childX -= scroll.ScrollX;
                childY -= scroll.ScrollY;
                inScroll = true;
                clip = Rectangle.Intersect(clip, node.Rect);
            }
            if (visual is ListView list)
            {
                clip = Rectangle.Intersect(clip, node.Rect);
                var rowHeight = list.RowHeight > 0 ? list.RowHeight : 44;
                var templated = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                var count = (list.ItemsSource as IList)?.Count ?? 0;
                for (int i = 0; i < count; i++)
                {
                    if (!(templated[i] is ViewCell cell) || cell.View == null)
                        continue;
                    Enable(cell.View);
                    if (cell.View.Width != list.Width || cell.View.Height != rowHeight)
                        cell.View.Layout(new Rectangle(0, 0, list.Width, rowHeight));
                    var first = nodes.Count;
                    Walk(cell.View, childX, childY + i * rowHeight, visible, shown, true, transparent, clip, nodes);
                    nodes[first].List = list;
                    nodes[first].Row = i;
                }
                return;
            }
            foreach (var child in ((IElementController)visual).LogicalChildren.ToList())
                Walk(child, childX, childY, visible, shown, inScroll, transparent, clip, nodes);
        }

        static bool OnScreen(Point p)
        {
            return p.X >= 0 && p.X < Width && p.Y >= 0 && p.Y < Height;
        }

        /// <summary>
        /// The nearest point on the screen: a view scrolled out of it is covered where its scroll
        /// view is.
        /// </summary>
        static Point Clamp(Point p)
        {
            return new Point(Math.Min(Math.Max(p.X, 0), Width - 1), Math.Min(Math.Max(p.Y, 0), Height - 1));
        }

        static bool Opaque(VisualElement element)
        {
            var color = element is BoxView box && box.Color != Color.Default ? box.Color : element.BackgroundColor;
            return color != Color.Default && color.A >= 1;
        }

        static string TextOf(VisualElement element)
        {
            switch (element)
            {
                case Label label:
                    return label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
                case Xamarin.Forms.Button button:
                    return button.Text;
                case SearchBar bar:
                    return string.IsNullOrEmpty(bar.Text) ? bar.Placeholder : bar.Text;
                case WebView web:
                    var html = (web.Source as HtmlWebViewSource)?.Html ?? "";
                    return Regex.Replace(WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(html, @"<style[\s\S]*?</style>", " "), "<[^>]*>", " ")), @"\s+", " ").Trim();
            }
            return null;
        }

        /// <summary>
        /// The middle of a text as it is drawn in its view: a label's text is aligned in its box.
        /// </summary>
        static Point TextPoint(Node node, string text)
        {
            if (!(node.Element is Label label))
                return node.Center;
            var rect = node.Rect;
            var width = Math.Min(text.Length * label.FontSize * 0.5, rect.Width);
            var height = Math.Min(Math.Ceiling(text.Length * label.FontSize * 0.5 / Math.Max(1, rect.Width)) * label.FontSize * 1.2, rect.Height);
            return new Point(Align(label.HorizontalTextAlignment, rect.X, rect.Width, width), Align(label.VerticalTextAlignment, rect.Y, rect.Height, height));
        }

        static double Align(TextAlignment alignment, double start, double room, double size)
        {
            return alignment == TextAlignment.Start ? start + size / 2 : alignment == TextAlignment.End ? start + room - size / 2 : start + room / 2;
        }

        static string Printable(string text)
        {
            var printed = new StringBuilder();
            foreach (var c in text)
                printed.Append(c >= ' ' && c <= '~' ? c.ToString() : "\\u" + ((int)c).ToString("X4"));
            return printed.ToString();
        }

        /// <summary>
        /// Where each tappable span of a label lies, the label's text being laid out line by line
        /// from its left edge.
        /// </summary>
        static IEnumerable<(Span Span, int Start, Point Point)> Spans(Label label, Rectangle rect)
        {
            if (label.FormattedText == null)
                yield break;
            double charWidth = label.FontSize * 0.5, lineHeight = label.FontSize * 1.2;
            var perLine = Math.Max(1, (int)(rect.Width / charWidth));
            var start = 0;
            foreach (var span in label.FormattedText.Spans)
            {
                var length = (span.Text ?? "").Length;
                var column = start % perLine + Math.Min(length, perLine - start % perLine) / 2.0;
                if (span.GestureRecognizers.Count > 0)
                    yield return (span, start, new Point(rect.X + column * charWidth, rect.Y + (start / perLine + 0.5) * lineHeight));
                start += length;
            }
        }

        /// <summary>
        /// The texts on the screen, top to bottom, with an open alert on top.
        /// </summary>
        List<(int X, int Y, string Text, int Order)> Screen()
        {
            var nodes = Walk();
            var texts = new List<(Point Point, string Text, int Order)>();
            foreach (var node in nodes.Where(n => n.Shown))
            {
                var text = TextOf(node.Element);
                if (!string.IsNullOrEmpty(text))
                    texts.Add((TextPoint(node, text), text, node.Order));
                if (node.Element is Label label)
                    texts.AddRange(Spans(label, node.Rect).Select(s => (s.Point, s.Span.Text, node.Order)));
            }
            var screen = texts.Where(t => (nodes[t.Order].InScroll || OnScreen(t.Point))
                    && !nodes.Skip(t.Order + 1).Any(n => n.Shown && Opaque(n.Element) && Rectangle.Intersect(n.Rect, n.Clip).Contains(Clamp(t.Point))))
                .Select(t => ((int)Math.Round(t.Point.X), (int)Math.Round(t.Point.Y), Printable(t.Text), t.Order))
                .OrderBy(t => t.Item2).ThenBy(t => t.Item1).ToList();
            foreach (var alert in alerts)
                screen.AddRange(AlertTexts(alert).Select(t => ((int)t.Point.X, (int)t.Point.Y, Printable(t.Text), -1)));
            return screen;
        }

        static IEnumerable<(Point Point, string Text, bool? Result)> AlertTexts(AlertArguments alert)
        {
            yield return (new Point(180, 260), alert.Title, null);
            yield return (new Point(180, 300), alert.Message, null);
            if (alert.Accept != null)
                yield return (new Point(270, 360), alert.Accept, true);
            if (alert.Cancel != null)
                yield return (new Point(alert.Accept != null ? 90 : 270, 360), alert.Cancel, false);
        }

        /// <summary>
        /// The first view at the point, from the top down, that takes touch.
        /// </summary>
        Node HitTest(Point point, List<Node> nodes)
        {
            foreach (var node in Enumerable.Reverse(nodes))
            {
                if (!node.Visible || node.InputTransparent || !node.Rect.Contains(point))
                    continue;
                var element = node.Element;
                if (TouchListener(element) != null || Taps(element).Any()
                    || (element is Label label && Spans(label, node.Rect).Any())
                    || element is Xamarin.Forms.Button || element is Switch || node.List != null)
                    return node;
            }
            return null;
        }

        /// <summary>
        /// The element's renderer where a Touch listener is subscribed to it, else null.
        /// </summary>
        Android.Views.View TouchListener(VisualElement element)
        {
            return renderers.TryGetValue(element, out var renderer) && renderer.View.HasTouchListener ? renderer.View : null;
        }

        static IEnumerable<TapGestureRecognizer> Taps(VisualElement element)
        {
            return (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>() ?? Enumerable.Empty<TapGestureRecognizer>();
        }

        void Tap(Point point)
        {
            if (alerts.Count > 0)
            {
                var alert = alerts.Last();
                var button = AlertTexts(alert).FirstOrDefault(t => t.Result != null && Math.Abs(t.Point.X - point.X) < 45 && Math.Abs(t.Point.Y - point.Y) < 20);
                if (button.Result != null)
                {
                    alerts.Remove(alert);
                    alert.SetResult(button.Result.Value);
                }
                return;
            }
            var nodes = Walk();
            var node = HitTest(point, nodes);
            if (node == null)
                return;
            var element = node.Element;
            var listener = TouchListener(element);
            if (listener != null)
            {
                Touch(listener, node, new[] { point, point }, 50);
                return;
            }
            var recognizer = Taps(element).FirstOrDefault();
            if (recognizer != null)
                recognizer.SendTapped((View)element);
            else if (element is Label label)
            {
                double charWidth = label.FontSize * 0.5, lineHeight = label.FontSize * 1.2;
                var perLine = Math.Max(1, (int)(node.Rect.Width / charWidth));
                var offset = (int)((point.Y - node.Rect.Y) / lineHeight) * perLine + (int)((point.X - node.Rect.X) / charWidth);
                var span = Spans(label, node.Rect).LastOrDefault(s => s.Start <= offset);
                span.Span?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault()?.SendTapped(label);
            }
            else if (element is Xamarin.Forms.Button button)
            {
                ((IButtonController)button).SendPressed();
                ((IButtonController)button).SendReleased();
                ((IButtonController)button).SendClicked();
            }
            else if (element is Switch toggle)
                toggle.IsToggled = !toggle.IsToggled;
            else if (node.List != null)
                ((IListViewController)node.List).NotifyRowTapped(node.Row, ((ITemplatedItemsView<Cell>)node.List).TemplatedItems[node.Row]);
        }

        void Swipe(Point from, Point to, int milliseconds)
        {
            var nodes = Walk();
            var node = HitTest(from, nodes);
            var listener = node == null ? null : TouchListener(node.Element);
            if (listener != null)
                Touch(listener, node, Enumerable.Range(0, 11).Select(i => new Point(from.X + (to.X - from.X) * i / 10, from.Y + (to.Y - from.Y) * i / 10)).ToArray(), milliseconds);
        }

        /// <summary>
        /// Feeds a view the motion events of a touch along the points: down, moves, up, in pixels
        /// relative to the view.
        /// </summary>
        void Touch(Android.Views.View view, Node node, Point[] points, int milliseconds)
        {
            // Event times come from this device's own counter, which jumps 1000 ms before each
            // gesture and then advances by the gesture's length. On Android, a MotionEvent's time
            // is taken from the system uptime clock instead.
            var start = clock += 1000;
            for (int i = 0; i < points.Length; i++)
            {
                var action = i == 0 ? Android.Views.MotionEventActions.Down : i == points.Length - 1 ? Android.Views.MotionEventActions.Up : Android.Views.MotionEventActions.Move;
                var time = start + milliseconds * i / (points.Length - 1);
                view.DispatchTouchEvent(new Android.Views.MotionEvent(action, (float)((points[i].X - node.Rect.X) * Density), (float)((points[i].Y - node.Rect.Y) * Density), time));
            }
            clock += milliseconds;
        }
    }
}
