/*
 * Checks gestures through Device.Run: taps and drags on the torque result panel, and taps and
 * swipes on the contacts screen.
 */
using Xunit;

namespace TorqueFinder.Tests
{
    public class TouchTests
    {
        [Fact]
        public void TheTorqueResultClosesOnATapOrADragDownAndSnapsOpenOnADragUp()
        {
            // After 180,100 closes the result, 3/8" is tapped again and dragged up from 100 to 60,
            // which must leave it showing. Dragging down from 100 to 400 must close it.
            var output = Device.Run(Device.After(Device.Finder, "tap KX2", "tap Select Fastener Location", "tap Connecting Rod Cap",
                "tap Socket Head Cap Screw Gr 8", "tap 3/8\"", "screen", "tap 180,100", "screen",
                "tap 3/8\"", "swipe 180,100 180,60 1000", "screen", "swipe 180,100 180,400 2000", "screen"));

            var screens = Device.Screens(output);
            Assert.Contains("] Mineral Oil", screens[1]);
            Assert.DoesNotContain("] Mineral Oil", screens[2]);
            Assert.Contains("] Mineral Oil", screens[3]);
            Assert.DoesNotContain("] Mineral Oil", screens[4]);
        }

        [Fact]
        public void ContactLabelsOpenTheirAddressesAndASwipeChangesTheDepartment()
        {
            // The phone tap logs its analytics event before opening a tel: address, while the mail
            // and web labels open mailto: and the plain address. Each leftward swipe moves to the
            // next department.
            var output = Device.Run(Device.After(Device.Finder, "tap \\uE6BD", "tap 1 (555)010-0100", "tap arc@company.example",
                "tap http://www.company.example/ARC/", "swipe 300,300 60,300 200", "screen", "swipe 300,300 60,300 200", "screen"));

            Assert.Contains("[analytics] Phone Label Tapped {Phone Number=1 (555)010-0100}\n[open] tel:1 (555)010-0100", output);
            Assert.Contains("[open] mailto:arc@company.example", output);
            Assert.Contains("[open] http://www.company.example/ARC/", output);
            var screens = Device.Screens(output);
            Assert.Contains("] parts@company.example", screens[1]);
            Assert.DoesNotContain("] arc@company.example", screens[1]);
            Assert.Contains("] info@company.example", screens[2]);
        }
    }
}
