// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android is only built for
// Android): Forms.Init with headless platform services, FormsAppCompatActivity and the renderer
// bases that the head derives from, called members only.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    public static class Forms
    {
        public static Android.Content.Context Context { get; private set; }

        public static void Init(Android.Content.Context activity, Android.OS.Bundle bundle)
        {
            if (Context != null)
            {
                Context = activity;
                return;
            }
            Context = activity;
            DependencyService.Register<ISystemResourcesProvider, Platform.Android.HeadlessResourcesProvider>();
            Device.PlatformServices = new Platform.Android.HeadlessPlatformServices();
            // The idiom is fixed at Phone in this stub, whereas Xamarin.Forms on Android picks
            // Tablet when the device's smallest screen width is at least 600 dp.
            Device.SetIdiom(TargetIdiom.Phone);
            Device.Info = new Platform.Android.HeadlessDeviceInfo();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// The app's main thread: one loop on which the app's work, its timers and the device's commands
    /// all run, in the order they are due.
    /// </summary>
    public class MainLoop : SynchronizationContext
    {
        readonly List<(DateTime Due, long Order, Action Work)> items = new List<(DateTime, long, Action)>();
        long order;
        public Thread Thread { get; private set; }

        public MainLoop()
        {
            Thread = new Thread(Run) { IsBackground = true, Name = "main" };
            Thread.Start();
        }

        public void Enqueue(Action work, TimeSpan delay = default(TimeSpan))
        {
            lock (items)
            {
                items.Add((DateTime.UtcNow + delay, order++, work));
                Monitor.PulseAll(items);
            }
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            Enqueue(() => d(state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            Invoke(() => d(state));
        }

        /// <summary>
        /// Runs work on the loop and waits for it; its exception is thrown here.
        /// </summary>
        public void Invoke(Action work)
        {
            if (Thread.CurrentThread == Thread)
            {
                work();
                return;
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Enqueue(() =>
                {
                    try { work(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null)
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
        }

        void Run()
        {
            SetSynchronizationContext(this);
            while (true)
            {
                Action work;
                lock (items)
                {
                    while (true)
                    {
                        var now = DateTime.UtcNow;
                        var next = items.OrderBy(i => i.Due).ThenBy(i => i.Order).FirstOrDefault();
                        if (next.Work != null && next.Due <= now)
                        {
                            items.Remove(next);
                            work = next.Work;
                            break;
                        }
                        Monitor.Wait(items, next.Work == null ? Timeout.InfiniteTimeSpan : next.Due - now);
                    }
                }
                try
                {
                    work();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("[error] " + e);
                }
            }
        }
    }

    /// <summary>
    /// Animations end at once with their end value.
    /// </summary>
    class HeadlessTicker : Ticker
    {
        public override bool SystemEnabled
        {
            get { return false; }
        }

        protected override void EnableTimer()
        {
        }

        protected override void DisableTimer()
        {
        }
    }

    /// <summary>
    /// The display: 1080x1920 px at density 3.
    /// </summary>
    public class HeadlessDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize
        {
            get { return new Size(1080, 1920); }
        }

        public override Size ScaledScreenSize
        {
            get { return new Size(360, 640); }
        }

        public override double ScalingFactor
        {
            get { return 3; }
        }
    }

    public class HeadlessResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            return new ResourceDictionary();
        }
    }

    /// <summary>
    /// Platform Android, idiom Phone; text is measured from its length and font size (a character
    /// is half the font size wide, a line 1.2 times it high).
    /// </summary>
    public class HeadlessPlatformServices : IPlatformServices
    {
        public static MainLoop Loop { get; } = new MainLoop();

        public bool IsInvokeRequired
        {
            get { return Thread.CurrentThread != Loop.Thread; }
        }

        public OSAppTheme RequestedTheme
        {
            get { return OSAppTheme.Light; }
        }

        public string RuntimePlatform
        {
            get { return Device.Android; }
        }

        public void BeginInvokeOnMainThread(Action action)
        {
            Loop.Enqueue(action);
        }

        public Ticker CreateTicker()
        {
            return new HeadlessTicker();
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public string GetHash(string input)
        {
            return GetMD5Hash(input);
        }

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name)
        {
            return Color.Default;
        }

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            // The cancellation token is not passed on, so cancelling does not stop the download in
            // this stub.
            return new HttpClient().GetStreamAsync(uri);
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            // Isolated storage is not offered in this stub, unlike Xamarin.Forms on Android, which
            // returns a store for the app.
            throw new NotSupportedException();
        }

        public void OpenUriAction(Uri uri)
        {
            // The URI is only written to standard output, whereas Xamarin.Forms on Android opens
            // it with a view intent.
            Console.WriteLine("[open] " + uri);
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Loop.Enqueue(() =>
            {
                if (callback())
                    StartTimer(interval, callback);
            }, interval);
        }

        public void QuitApplication()
        {
        }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            var fontSize = (view as IFontElement)?.FontSize ?? 14;
            string text = null;
            if (view is Label label)
                text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
            else if (view is Button button)
                text = button.Text;
            // Views that are neither a Label nor a Button get a fixed size: a Switch is 50 by 30,
            // and any other view is 48 high and as wide as the width constraint, or 100 wide when
            // that constraint is infinite. Xamarin.Forms on Android measures the native view
            // instead.
            if (text == null && !(view is Label) && !(view is Button))
            {
                var width = double.IsInfinity(widthConstraint) ? 100 : widthConstraint;
                return new SizeRequest(new Size(view is Switch ? 50 : width, view is Switch ? 30 : 48));
            }
            // For example, a 20-character Label at font size 14 is 140 wide. With a width
            // constraint of 100 it wraps to ceil(1.4) = 2 lines, which makes it 100 wide and 2 ×
            // 14 × 1.2 = 33.6 high. A Button adds 32 to the width before the wrap check and 24 to
            // the height.
            var lineWidth = (text ?? "").Length * fontSize * 0.5 + (view is Button ? 32 : 0);
            var lines = 1.0;
            if (!double.IsInfinity(widthConstraint) && widthConstraint > 0 && lineWidth > widthConstraint)
            {
                lines = Math.Ceiling(lineWidth / widthConstraint);
                lineWidth = widthConstraint;
            }
            var size = new Size(lineWidth, lines * fontSize * 1.2 + (view is Button ? 24 : 0));
            // As on Android, a label may be squeezed to 10 wide, but not below its text's height.
            return new SizeRequest(size, view is Label ? new Size(Math.Min(10, size.Width), size.Height) : size);
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; private set; }
        public TElement NewElement { get; private set; }
    }

    public class VisualElementChangedEventArgs : ElementChangedEventArgs<VisualElement>
    {
        public VisualElementChangedEventArgs(VisualElement oldElement, VisualElement newElement) : base(oldElement, newElement)
        {
        }
    }

    public interface IVisualElementRenderer
    {
        global::Android.Views.View View { get; }
        void SetElement(VisualElement element);
    }

    public abstract class VisualElementRenderer<TElement> : global::Android.Widget.FrameLayout, IVisualElementRenderer where TElement : VisualElement
    {
        protected VisualElementRenderer() : base(Forms.Context)
        {
        }

        public TElement Element { get; private set; }

        public global::Android.Views.View View
        {
            get { return this; }
        }

        public void SetElement(VisualElement element)
        {
            var old = Element;
            if (old != null)
                old.PropertyChanged -= OnElementPropertyChanged;
            Element = (TElement)element;
            if (Element != null)
                Element.PropertyChanged += OnElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView>
        where TView : View where TNativeView : global::Android.Views.View
    {
        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
            AddView(control);
        }
    }

    public class LabelRenderer : ViewRenderer<Label, global::Android.Widget.TextView>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            if (Control == null)
                SetNativeControl(new global::Android.Widget.TextView(Context));
            base.OnElementChanged(e);
        }
    }

    public class ButtonRenderer : ViewRenderer<Button, global::Android.Widget.Button>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            if (Control == null)
                SetNativeControl(new global::Android.Widget.Button(Context));
            base.OnElementChanged(e);
        }
    }

    public class SearchBarRenderer : ViewRenderer<SearchBar, global::Android.Widget.SearchView>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<SearchBar> e)
        {
            if (Control == null)
                SetNativeControl(new global::Android.Widget.SearchView(Context));
            base.OnElementChanged(e);
        }
    }

    public class BoxRenderer : VisualElementRenderer<BoxView>
    {
    }

    /// <summary>
    /// In Xamarin.Forms on Android this renderer is a NestedScrollView. Here it is a FrameLayout
    /// that holds one inner FrameLayout, and its SetElement does not follow the element's property
    /// changes.
    /// </summary>
    public class ScrollViewRenderer : global::Android.Widget.FrameLayout, IVisualElementRenderer
    {
        public ScrollViewRenderer() : base(Forms.Context)
        {
            AddView(new global::Android.Widget.FrameLayout(Context));
        }

        public VisualElement Element { get; private set; }

        public global::Android.Views.View View
        {
            get { return this; }
        }

        public void SetElement(VisualElement element)
        {
            var old = Element;
            Element = element;
            OnElementChanged(new VisualElementChangedEventArgs(old, element));
        }

        protected virtual void OnElementChanged(VisualElementChangedEventArgs e)
        {
        }
    }

    /// <summary>
    /// Shows the application's MainPage on the device's screen and hands the activity's pause and
    /// resume to it as sleep and resume.
    /// </summary>
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        Application application;

        protected void LoadApplication(Application application)
        {
            this.application = application;
            global::Android.Device.AndroidDevice.Current.Show(application);
        }

        protected override void OnPause()
        {
            base.OnPause();
            application?.SendSleep();
        }

        protected override void OnResume()
        {
            base.OnResume();
            application?.SendResume();
        }
    }
}
