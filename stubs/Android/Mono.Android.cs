// Stand-in for the Mono.Android types that the Android head calls (no Android device or workload
// can be had here): called members only. Resources, assets and the manifest are read from the
// files that the head copies beside its build.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.Util
{
    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2
    }

    public class DisplayMetrics
    {
        /// <summary>
        /// These are fixed at 1080 by 1920 pixels at density 3, whatever the machine, where Android
        /// reports the real display; InfoService_Android therefore reads 360 by 640 units.
        /// </summary>
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 1920;
        public float Density { get; set; } = 3;
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public byte A, R, G, B;

        public Color(byte r, byte g, byte b, byte a = 255)
        {
            R = r; G = g; B = b; A = a;
        }

        public static Color Black { get { return new Color(0, 0, 0); } }
        public static Color White { get { return new Color(255, 255, 255); } }
    }

    public class Typeface
    {
        public string Path { get; private set; }

        /// <summary>
        /// Opens the font file from the app's assets, as Android does; a missing asset throws.
        /// </summary>
        public static Typeface CreateFromAsset(Android.Content.Res.AssetManager assets, string path)
        {
            using (assets.Open(path)) { }
            return new Typeface { Path = path };
        }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        ScreenSize = 1024
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Portrait = 1
    }

    public class PackageInfo
    {
        public string PackageName { get; set; }
        public string VersionName { get; set; }
    }

    public class PackageManager
    {
        /// <summary>
        /// The flags are ignored, and any package name gets the manifest's version name, where
        /// Android throws PackageManager.NameNotFoundException for a package that is not installed.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            return new PackageInfo { PackageName = packageName, VersionName = Android.App.Application.Manifest.VersionName };
        }
    }
}

namespace Android.Content.Res
{
    public class AssetManager
    {
        public Stream Open(string fileName)
        {
            return File.OpenRead(System.IO.Path.Combine(Android.App.Application.AppDirectory, "Assets", fileName));
        }
    }

    public class Resources
    {
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        /// <summary>
        /// A raw id is the value of a field of the app's Resource.Raw class; its file is
        /// Resources/raw/&lt;field name&gt;.* beside the app.
        /// </summary>
        public Stream OpenRawResource(int id)
        {
            var raw = Android.App.Application.AppAssembly.GetTypes().First(t => t.Name == "Raw" && t.DeclaringType != null && t.DeclaringType.Name == "Resource");
            var field = raw.GetFields(BindingFlags.Public | BindingFlags.Static).First(f => (int)f.GetValue(null) == id);
            var folder = System.IO.Path.Combine(Android.App.Application.AppDirectory, "Resources", "raw");
            return File.OpenRead(Directory.GetFiles(folder, field.Name + ".*").First());
        }

        /// <summary>
        /// Platform-internal ids are not known to this device, so they resolve to 0, Android's
        /// "not found".
        /// </summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            return 0;
        }
    }
}

namespace Android.Content
{
    public class Context
    {
        public Android.Content.Res.AssetManager Assets { get; } = new Android.Content.Res.AssetManager();
        public Android.Content.Res.Resources Resources { get { return Android.App.Application.SharedResources; } }
        public Android.Content.PM.PackageManager PackageManager { get; } = new Android.Content.PM.PackageManager();
        public string PackageName { get { return Android.App.Application.Manifest.PackageName; } }

        public object GetSystemService(string name)
        {
            // Only "connectivity" gives a service, and any other name gives null, where Android
            // returns the matching system service.
            return name == "connectivity" ? Android.Net.ConnectivityManager.Instance : null;
        }
    }
}

namespace Android.Net
{
    public enum ConnectivityType
    {
        Mobile = 0,
        Wifi = 1
    }

    public class NetworkInfo
    {
        public enum State
        {
            Connected,
            Disconnected
        }

        public bool IsConnected { get; internal set; }

        public State GetState()
        {
            return IsConnected ? State.Connected : State.Disconnected;
        }
    }

    /// <summary>
    /// Reports the machine's network (an interface other than loopback that is up), unless the
    /// device is in airplane mode.
    /// </summary>
    public class ConnectivityManager
    {
        internal static readonly ConnectivityManager Instance = new ConnectivityManager();
        public static bool AirplaneMode { get; set; }

        static bool MachineConnected
        {
            get
            {
                return !AirplaneMode && System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces().Any(n =>
                    n.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up
                    && n.NetworkInterfaceType != System.Net.NetworkInformation.NetworkInterfaceType.Loopback);
            }
        }

        public NetworkInfo ActiveNetworkInfo
        {
            get { return MachineConnected ? new NetworkInfo { IsConnected = true } : null; }
        }

        public NetworkInfo GetNetworkInfo(ConnectivityType type)
        {
            // Wifi reports the machine's network, and Mobile never reports connected, unlike
            // Android, where each type reports its own link.
            return new NetworkInfo { IsConnected = type == ConnectivityType.Wifi && MachineConnected };
        }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public string Icon { get; set; }
        public bool MainLauncher { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
    }

    /// <summary>
    /// The app's process: its assembly, the folder it runs from, its manifest and its context.
    /// </summary>
    public class Application : Android.Content.Context
    {
        public static Android.Content.Context Context { get; } = new Application();
        internal static Android.Content.Res.Resources SharedResources { get; } = new Android.Content.Res.Resources();
        internal static Assembly AppAssembly { get; set; }

        internal static string AppDirectory
        {
            get { return System.IO.Path.GetDirectoryName(AppAssembly.Location); }
        }

        internal static (string PackageName, string VersionName) Manifest
        {
            get
            {
                var manifest = XElement.Load(System.IO.Path.Combine(AppDirectory, "Properties", "AndroidManifest.xml"));
                XNamespace android = "http://schemas.android.com/apk/res/android";
                return ((string)manifest.Attribute("package"), (string)manifest.Attribute(android + "versionName"));
            }
        }
    }

    public class Activity : Android.Content.Context
    {
        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState)
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnResume()
        {
        }

        public void StartActivity(Type type)
        {
            // Creates the new activity and runs its OnCreate at once, inside this call, without
            // pausing the caller. Android only queues the start, and the caller's OnPause comes
            // before the new activity's OnCreate.
            Android.Device.AndroidDevice.Current.Start(type);
        }

        /// <summary>
        /// The device keeps no back stack, only the activity started last, so there is nothing to
        /// remove.
        /// </summary>
        public void Finish()
        {
        }

        internal void Create()
        {
            OnCreate(null);
        }

        internal void Pause()
        {
            OnPause();
        }

        internal void Resume()
        {
            OnResume();
        }
    }
}

namespace Android.Views
{
    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3
    }

    /// <summary>
    /// One touch event, in pixels relative to the view that gets it, with its time in ms.
    /// </summary>
    public class MotionEvent
    {
        readonly float x, y;

        public MotionEvent(MotionEventActions action, float x, float y, long eventTime)
        {
            Action = action;
            this.x = x;
            this.y = y;
            EventTime = eventTime;
        }

        public MotionEventActions Action { get; private set; }
        public long EventTime { get; private set; }

        public float GetX()
        {
            return x;
        }

        public float GetY()
        {
            return y;
        }
    }

    public class View
    {
        public View() : this(Android.App.Application.Context)
        {
        }

        public View(Android.Content.Context context)
        {
            Context = context;
        }

        public Android.Content.Context Context { get; private set; }

        /// <summary>
        /// The device never releases a view; a renderer's override runs only when it is called.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Defaults to 0, where Android's default is View.NO_ID (-1).
        /// </summary>
        public int Id { get; set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public bool HorizontalScrollBarEnabled { get; set; } = true;
        public bool VerticalScrollBarEnabled { get; set; } = true;
        public Android.Graphics.Color BackgroundColor { get; private set; }

        public event EventHandler<TouchEventArgs> Touch;
        public event EventHandler<GenericMotionEventArgs> GenericMotion;

        public bool HasTouchListener
        {
            get { return Touch != null; }
        }

        public bool DispatchTouchEvent(MotionEvent e)
        {
            var args = new TouchEventArgs(true, e);
            // With no Touch subscriber, Handled stays true, and ViewGroup does not pass the event
            // to its children. On Android, an unhandled touch goes to the view's own OnTouchEvent,
            // and a ViewGroup dispatches to its children.
            Touch?.Invoke(this, args);
            return args.Handled;
        }

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public void SetBackgroundColor(Android.Graphics.Color color)
        {
            BackgroundColor = color;
        }

        public virtual View FindViewById(int id)
        {
            return Id == id && id != 0 ? this : null;
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }
            public MotionEvent Event { get; private set; }
        }

        public class GenericMotionEventArgs : EventArgs
        {
            public GenericMotionEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }
            public MotionEvent Event { get; private set; }
        }
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        public ViewGroup() { }

        public ViewGroup(Android.Content.Context context) : base(context) { }

        public int ChildCount
        {
            get { return children.Count; }
        }

        public View GetChildAt(int index)
        {
            return children[index];
        }

        public void AddView(View child)
        {
            children.Add(child);
        }

        public override View FindViewById(int id)
        {
            return base.FindViewById(id) ?? children.Select(c => c.FindViewById(id)).FirstOrDefault(v => v != null);
        }
    }

    /// <summary>
    /// Works out a single tap, a scroll (the distance since the last event, in pixels) and a
    /// fling (its velocity in pixels a second) from the motion events it is fed.
    /// </summary>
    public class GestureDetector
    {
        /// <summary>
        /// These are fixed pixel thresholds, where Android takes touch slop and fling velocity from
        /// ViewConfiguration, scaled to the display's density.
        /// </summary>
        const float TouchSlop = 24;
        const float MinimumFlingVelocity = 150;
        const long TapTimeout = 300;

        readonly SimpleOnGestureListener listener;
        MotionEvent down, last;
        bool scrolling;

        public GestureDetector(SimpleOnGestureListener listener)
        {
            this.listener = listener;
        }

        public bool OnTouchEvent(MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    down = last = e;
                    scrolling = false;
                    return listener.OnDown(e);
                case MotionEventActions.Move:
                    if (down == null)
                        return false;
                    if (!scrolling && Math.Abs(e.GetX() - down.GetX()) < TouchSlop && Math.Abs(e.GetY() - down.GetY()) < TouchSlop)
                        return false;
                    scrolling = true;
                    var handled = listener.OnScroll(down, e, last.GetX() - e.GetX(), last.GetY() - e.GetY());
                    last = e;
                    return handled;
                case MotionEventActions.Up:
                    if (down == null)
                        return false;
                    var start = down;
                    down = null;
                    if (!scrolling)
                        return e.EventTime - start.EventTime < TapTimeout && listener.OnSingleTapConfirmed(e);
                    // The velocity is averaged over the whole gesture, unlike Android's
                    // VelocityTracker, which weighs the latest movement. For example, 600 pixels
                    // in 500 ms gives 600 / 0.5 = 1200 pixels a second.
                    var seconds = Math.Max(1, e.EventTime - start.EventTime) / 1000f;
                    var velocityX = (e.GetX() - start.GetX()) / seconds;
                    var velocityY = (e.GetY() - start.GetY()) / seconds;
                    if (Math.Abs(velocityX) > MinimumFlingVelocity || Math.Abs(velocityY) > MinimumFlingVelocity)
                        return listener.OnFling(start, e, velocityX, velocityY);
                    return false;
            }
            return false;
        }

        public class SimpleOnGestureListener
        {
            public virtual bool OnDown(MotionEvent e)
            {
                return false;
            }

            public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
            {
                return false;
            }

            public virtual bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
            {
                return false;
            }

            public virtual bool OnSingleTapConfirmed(MotionEvent e)
            {
                return false;
            }
        }
    }
}

namespace Android.Widget
{
    public class FrameLayout : Android.Views.ViewGroup
    {
        public FrameLayout(Android.Content.Context context) : base(context) { }
    }

    public class TextView : Android.Views.View
    {
        public TextView(Android.Content.Context context) : base(context) { }

        public Android.Graphics.Typeface Typeface { get; set; }
        public float TextSize { get; private set; }
        public Android.Graphics.Color TextColor { get; private set; }

        public void SetTextSize(Android.Util.ComplexUnitType unit, float size)
        {
            // The unit is ignored and the number is stored as given, where Android converts Sp or
            // Dip to pixels by the display's scale.
            TextSize = size;
        }

        public void SetTextColor(Android.Graphics.Color color)
        {
            TextColor = color;
        }
    }

    public class Button : TextView
    {
        public Button(Android.Content.Context context) : base(context) { }
    }

    public class EditText : TextView
    {
        public EditText(Android.Content.Context context) : base(context) { }
    }

    public class SearchView : FrameLayout
    {
        public SearchView(Android.Content.Context context) : base(context)
        {
            AddView(new EditText(context));
        }
    }
}
