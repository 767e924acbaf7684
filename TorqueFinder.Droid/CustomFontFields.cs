/*
 * Android renderers give the shared labels, buttons and search bar the app's own typefaces and
 * fixed dip text sizes, and route swipes and taps on contact rows and the result panel to static
 * members of TorqueFinderController. The assembly attributes map each shared control type to the
 * renderer that draws it. Typefaces are either taken from static fields on MainActivity or loaded
 * from the app's assets each time a renderer attaches. Each gesture renderer owns a
 * GestureDetector that is fed from the native view's touch events, and a listener that acts on the
 * gestures it recognises. The renderer stores the current element in the listener's public sender
 * field, and the listener uses that field to decide what a gesture means.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using TorqueFinder;
using TorqueFinder.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Graphics;
using ButtonRenderer = Xamarin.Forms.Platform.Android.ButtonRenderer;
using Android.Widget;

[assembly: ExportRenderer(typeof(TorqueFinder.Label), typeof(CustomFontLabel_Droid))]
[assembly: ExportRenderer(typeof(IconButton), typeof(IconButton_Droid))]
[assembly: ExportRenderer(typeof(IconLabel), typeof(IconLabel_Droid))]
[assembly: ExportRenderer(typeof(ContactSlidingLabel), typeof(ContactSlidingLabelRenderer))]
[assembly: ExportRenderer(typeof(ContactSlidingBox), typeof(ContactSlidingBoxRenderer))]
[assembly: ExportRenderer(typeof(Label_Regular), typeof(CustomFontLabel_Regular_Droid))]
[assembly: ExportRenderer(typeof(Label_Black), typeof(CustomFontLabel_Black_Droid))]
[assembly: ExportRenderer(typeof(MenuIconButton), typeof(MenuIconButton_Droid))]
[assembly: ExportRenderer(typeof(SearchBar), typeof(SearchBar_Droid))]

namespace TorqueFinder.Droid
{
    public class CustomFontLabel_Droid : LabelRenderer
    {
        /// <summary>
        /// Replaces the default face with the shared semi-bold typeface, then binds the label's
        /// font refresh event. Moving the handler from the old element to the new one keeps a
        /// reused renderer from reacting to a label it no longer draws.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Label> e)
        {
            base.OnElementChanged(e);
            var label = Control; //the underlying native control
            label.Typeface = MainActivity.semiBoldFont;
            if (e.OldElement != null)
                ((Label)e.OldElement).OnRefreshFontFamily -= RefreshFontFamily;
            if (Element != null)
            {
                Label itemSender = Element as Label;
                // Dip units do not follow the user's system font scale, unlike sp, so a FontSize
                // of 14 gives the same physical size under any accessibility text setting.
                label.SetTextSize(Android.Util.ComplexUnitType.Dip, (float)itemSender.FontSize);
                // The handler re-applies the semi-bold face whenever the label raises
                // OnRefreshFontFamily, so a later font change made by shared code does not stick
                // on this label; it is removed when the renderer leaves the label.
                itemSender.OnRefreshFontFamily += RefreshFontFamily;
            }
        }

        void RefreshFontFamily(object sender, EventArgs ev)
        {
            Control.Typeface = MainActivity.semiBoldFont;
        }

        /// <summary>
        /// Only FontSize is mirrored after attach. Other property changes go to the base renderer,
        /// which can reset the size but not this typeface.
        /// </summary>
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == "FontSize")
            {
                Label itemSender = Element as Label;
                Control.SetTextSize(Android.Util.ComplexUnitType.Dip, (float)itemSender.FontSize);
            }
        }
    }

    /// <summary>
    /// Reads the font file from assets on every attach instead of using a cached MainActivity
    /// field.
    /// </summary>
    public class CustomFontButton_Droid : ButtonRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Button> e)
        {
            base.OnElementChanged(e);
            var btn = Control; //the underlying native control
            var typeface = Typeface.CreateFromAsset(Xamarin.Forms.Forms.Context.Assets, "SourceSansPro-Regular.otf");
            btn.Typeface = typeface; // Simple assignment to the typeface object
        }
    }

    /// <summary>
    /// Registered above for IconButton. With no overrides, it draws exactly like the stock
    /// Xamarin.Forms button renderer.
    /// </summary>
    public class IconButton_Droid : ButtonRenderer
    {
        
    }

    public class IconLabel_Droid : LabelRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Label> e)
        {
            base.OnElementChanged(e);
            var label = Control; //the underlying native control
            var typeface = Typeface.CreateFromAsset(Xamarin.Forms.Forms.Context.Assets, "Evtalin-Icons.ttf");

            label.Typeface = typeface;
            // Every icon label gets the icon font. Only labels that are not tab buttons and do not
            // show that one glyph are shrunk to 10 dip; the others keep the size the base renderer
            // set.
            if (((IconLabel)e.NewElement).Text != "\ue6b7" && !((IconLabel)e.NewElement).isTabButton)
            {
                label.SetTextSize(Android.Util.ComplexUnitType.Dip, 10);
            }
        }
    }

    /// <summary>
    /// One listener instance serves one renderer. Its sender is the element currently drawn, so a
    /// single class handles labels and boxes and branches on the sender's exact runtime type.
    /// </summary>
    public class ContactSlidingLabelListener : Android.Views.GestureDetector.SimpleOnGestureListener
    {
        public object sender;

        public override bool OnFling(Android.Views.MotionEvent e1, Android.Views.MotionEvent e2, float velocityX, float velocityY)
        {
            // A horizontal fling faster than 150 pixels per second switches departments in either
            // direction. The signed velocity is passed on so the tab can tell left from right. A
            // slower fling on a phone label is treated as a request to dial.
            if(Math.Abs(velocityX) > 150)
            {
                TorqueFinderController.contactModal.contactsTab.SwitchDepartments(velocityX, sender);
            }
            else if(sender.GetType() == typeof(PhoneLabel))
            {
                var label = sender as Label;
                // Dials only the last 14 characters of the text. For example, a label reading
                // "Main: (800) 555-0100" dials "(800) 555-0100". Text shorter than 14 characters
                // makes Substring throw.
                Device.OpenUri(new Uri("tel:" + label.Text.Substring(label.Text.Length - 14)));
            }
            return base.OnFling(e1, e2, velocityX, velocityY);
        }

        public override bool OnSingleTapConfirmed(Android.Views.MotionEvent e)
        {
            // For a box sender this cast yields null. That null is only dereferenced inside the
            // branches that matched an exact label type, so taps on boxes fall through to the base
            // call.
            var label = sender as Label;
            if (sender.GetType() == typeof(PhoneLabel))
            {
                string eventName = "Phone Label Tapped";
                Dictionary<string, string> eventProperties = new Dictionary<string, string>
                {
                    { "Phone Number",  label.Text },
                };
                // Each tap is logged to App Center Analytics, with the label text as the event
                // property, before the dialer, mail client or browser is opened.
                Microsoft.AppCenter.Analytics.Analytics.TrackEvent(eventName, eventProperties);

                Device.OpenUri(new Uri("tel:" + label.Text));
            }
            else if (sender.GetType() == typeof(EmailLabel))
            {
                string eventName = "Email Label Tapped";
                Dictionary<string, string> eventProperties = new Dictionary<string, string>
                {
                    { "Email Address",  label.Text },
                };
                Microsoft.AppCenter.Analytics.Analytics.TrackEvent(eventName, eventProperties);

                Device.OpenUri(new Uri("mailto:" + label.Text));
            }
            else if(sender.GetType() == typeof(WebsiteLabel))
            {
                string eventName = "Website Label Tapped";
                Dictionary<string, string> eventProperties = new Dictionary<string, string>
                {
                    { "URL",  label.Text },
                };
                Microsoft.AppCenter.Analytics.Analytics.TrackEvent(eventName, eventProperties);

                Device.OpenUri(new Uri(label.Text ?? ""));
            }

            return base.OnSingleTapConfirmed(e);
        }
    }

    /// <summary>
    /// The detector sees the view's Touch and GenericMotion events, which OnElementChanged
    /// subscribes, with the listener's sender set to the element.
    /// </summary>
    public class ContactSlidingLabelRenderer : LabelRenderer
    {
        private readonly ContactSlidingLabelListener _listener;
        private readonly Android.Views.GestureDetector _detector;

        public ContactSlidingLabelRenderer()
        {
            _listener = new ContactSlidingLabelListener();

            _detector =
                new Android.Views.GestureDetector(_listener);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Label> e)
        {
            base.OnElementChanged(e);

            // Runs on every element change so the listener always acts for the current element.
            // The event hookup below happens only on the first attach, so a reused renderer never
            // gets a second pair of handlers.
            _listener.sender = e.NewElement;
            if (e.OldElement == null)
            {
                GenericMotion += HandleGenericMotion;
                Touch += HandleTouch;
            }
        }

        private void HandleTouch(object sender, Android.Views.View.TouchEventArgs e)
        {
            // Touch and GenericMotion both feed the same detector, so flings and confirmed taps
            // are recognised from whichever stream delivers the motion.
            _detector.OnTouchEvent(e.Event);
        }

        private void HandleGenericMotion(object sender, Android.Views.View.GenericMotionEventArgs e)
        {
            _detector.OnTouchEvent(e.Event);
        }
    }

    /// <summary>
    /// Same wiring as the label renderer, applied to a BoxView. Because its sender is never a
    /// phone, email or website label, only the fast horizontal fling does anything here.
    /// </summary>
    public class ContactSlidingBoxRenderer : BoxRenderer
    {
        private readonly ContactSlidingLabelListener _listener;
        private readonly Android.Views.GestureDetector _detector;

        public ContactSlidingBoxRenderer()
        {
            _listener = new ContactSlidingLabelListener();

            _detector =
                new Android.Views.GestureDetector(_listener);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<BoxView> e)
        {
            base.OnElementChanged(e);

            _listener.sender = e.NewElement;
            if (e.OldElement == null)
            {
                GenericMotion += HandleGenericMotion;
                Touch += HandleTouch;
            }
        }

        private void HandleTouch(object sender, Android.Views.View.TouchEventArgs e)
        {
            _detector.OnTouchEvent(e.Event);
        }

        private void HandleGenericMotion(object sender, Android.Views.View.GenericMotionEventArgs e)
        {
            _detector.OnTouchEvent(e.Event);
        }
    }

    public class CustomFontLabel_Regular_Droid : LabelRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Label> e)
        {
            base.OnElementChanged(e);
            var label = Control; //the underlying native control
            // Typeface is the shared regular face from MainActivity. The size is read from the
            // element once, at attach time.
            var regular = MainActivity.regularFont;
            label.Typeface = regular;
            var fieldSender = Element as Label_Regular;
            label.SetTextSize(Android.Util.ComplexUnitType.Dip, (float)fieldSender.FontSize);
        }
    }

    public class GestureBoxListener : Android.Views.GestureDetector.SimpleOnGestureListener
    {
        public override bool OnFling(Android.Views.MotionEvent e1, Android.Views.MotionEvent e2, float velocityX, float velocityY)
        {
            // Android's Y velocity is positive for downward motion. A downward fling faster than
            // 750 pixels per second closes the result, unless a close is already under way.
            if (e2.GetY() > 0 && velocityY > 750 && !TorqueFinderController.closeTriggered)
            {
                TorqueFinderController.CloseTorqueResult();
            }

            return base.OnFling(e1, e2, velocityX, velocityY);
        }

        public override bool OnScroll(Android.Views.MotionEvent e1, Android.Views.MotionEvent e2, float distanceX, float distanceY)
        {
            // Passes the incremental vertical scroll distance on every scroll step, so the
            // controller can drag the result panel with the finger.
            TorqueFinderController.OnTorqueResultScroll(distanceY);
            return base.OnScroll(e1, e2, distanceX, distanceY);
        }

        public override bool OnSingleTapConfirmed(Android.Views.MotionEvent e)
        {
            // Any confirmed single tap closes the result, whatever the current close state.
            TorqueFinderController.CloseTorqueResult();
            return base.OnSingleTapConfirmed(e);
        }
    }

    public class CustomFontLabel_Black_Droid : LabelRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Label> e)
        {
            base.OnElementChanged(e);
            var label = Control; //the underlying native control
            // Same as the regular renderer, but uses the shared black-weight typeface.
            var black = MainActivity.blackFont;
            label.Typeface = black;
            var fieldSender = Element as Label_Black;
            label.SetTextSize(Android.Util.ComplexUnitType.Dip, (float)fieldSender.FontSize);
        }
    }

    public class MenuIconButton_Droid : ButtonRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Button> e)
        {
            base.OnElementChanged(e);
            
            // Clears the native button's built-in padding so the 28-dip icon glyph set below has
            // the whole button area.
            Control.SetPadding(0, 0, 0, 0);
            var btn = Control; //the underlying native control
            var typeface = Typeface.CreateFromAsset(Xamarin.Forms.Forms.Context.Assets, "Evtalin-Icons.ttf");
            btn.Typeface = typeface;
            btn.SetTextSize(Android.Util.ComplexUnitType.Dip, 28);
        }
    }

    /// <summary>
    /// Splash theme shows while the launcher activity starts; it hands off to MainActivity straight
    /// away and finishes, so back from the main screen leaves the app.
    /// </summary>
    [Android.App.Activity(Theme = "@style/Theme.Splash", Icon = "@drawable/appIcon", MainLauncher = true, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize,
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class SplashActivity : Android.App.Activity
    {
        /// <summary>
        /// ConfigurationChanges on the attribute keeps rotation from recreating this activity, so
        /// the hand-off runs once per launch.
        /// </summary>
        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            StartActivity(typeof(MainActivity));
            Finish();
        }
    }
}
