/*
 * Drives the torque result panel from touches on a BoxView. On finger lift, the panel's current
 * position decides whether it closes or snaps back. Every motion event is also passed to a
 * GestureBoxListener, which closes the panel on a downward fling or a tap and forwards scroll
 * distances to TorqueFinderController.
 */
using System;
using Android.Views;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using TorqueFinder.Droid;

[assembly: ExportRenderer(typeof(TorqueFinder.GestureBox), typeof(GestureBoxRenderer))]
namespace TorqueFinder.Droid
{
    public class GestureBoxRenderer : BoxRenderer
    {
        private readonly GestureBoxListener _listener;
        private readonly Android.Views.GestureDetector _detector;

        public GestureBoxRenderer()
        {
            _listener = new GestureBoxListener();

            _detector =
                new Android.Views.GestureDetector(_listener);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<BoxView> e)
        {
            base.OnElementChanged(e);

            // Detach and first attach are handled separately. When the new element is null the
            // handlers are removed; when there is no old element they are added. A renderer moving
            // between two elements keeps its single subscription.
            if (e.NewElement == null)
            {
                GenericMotion -= HandleGenericMotion;
                Touch -= HandleTouch;
            }

            if (e.OldElement == null)
            {
                GenericMotion += HandleGenericMotion;
                Touch += HandleTouch;
            }
        }

        private void HandleTouch(object sender, Android.Views.View.TouchEventArgs e)
        {
            if (e.Event.Action == Android.Views.MotionEventActions.Up)
            {
                Grid grid = TorqueFinderController.torqueFinderViewGrid;
                double height = TorqueFinderController.torqueResultPopup.showHeight;

                // Closes once the grid has risen less than half the shown height, and otherwise
                // snaps. With showHeight 400 the limit is -200: a grid at Y 0 translated to -150
                // closes, while one translated to -300 snaps back.
                if (grid.Y + grid.TranslationY >= -height/2)
                {
                    if (!TorqueFinderController.closeTriggered) 
                        TorqueFinderController.CloseTorqueResult();
                }
                else
                {
                    TorqueFinderController.SnapTorqueResult();
                }
            }

            // Runs after the release check, so the detector still sees the Up event and can report
            // a fling or tap from the same gesture.
            _detector.OnTouchEvent(e.Event);
        }

        private void HandleGenericMotion(object sender, Android.Views.View.GenericMotionEventArgs e)
        {
            _detector.OnTouchEvent(e.Event);
        }
    }
}
