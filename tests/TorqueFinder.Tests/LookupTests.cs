/*
 * Walks the torque lookup from model through location, fastener type and size. It checks the
 * result panel's fields and ER links, plus the clearance panel of a model.
 */
using Xunit;

namespace TorqueFinder.Tests
{
    public class LookupTests
    {
        [Fact]
        public void EachResultShowsItsValueUnitMetricLubricantNoteAndModifier()
        {
            // As TouchTests shows, a tap at 180,100 closes the result panel between one lookup and
            // the next.
            var output = Device.Run(Device.After(Device.Finder, "tap KX2", "tap Select Fastener Location", "tap Connecting Rod Cap",
                "tap Socket Head Cap Screw Gr 8", "tap 3/8\"", "screen", "tap ER-56", "tap 180,100",
                "tap 367,499", "screen", "tap 180,100", "tap 1-1/4\"", "screen", "tap 180,100",
                "tap Connecting Rod Cap", "tap Main Bearing Cap", "tap Stud", "screen", "tap 180,100",
                "tap Main Bearing Cap", "tap Cylinder Head", "tap Stud", "screen", "tap Refer to:  "));

            var screens = Device.Screens(output);
            // (?s) lets .* span lines, so the pattern requires these sizes and then 24, 16, 13, 20
            // and 7 in this order, whatever lies between them.
            Assert.Matches(@"(?s)\] #10\n.*\] 3/8""\n.*\] 1/2""\n.*\] 1/2""\n.*\] 1-1/4""\n.*\] 24\n.*\] 16\n.*\] 13\n.*\] 20\n.*\] 7\n", screens[1]);
            foreach (var text in new[] { "] 45\n", "] 61\n", "] ft-lb\n", "] Mineral Oil\n", "] Tighten in a cross pattern. See ER-56 for the sequence.\n" })
                Assert.Contains(text, screens[1]);
            Assert.Contains("> tap ER-56\n[open] https://www.vendor-support.example/support/ER/?er=ER-56\n", output);
            Assert.Contains("] 120\n", screens[2]);
            Assert.Contains("] N/A\n", screens[2]);
            Assert.Contains("] 900\n", screens[3]);
            // Screen 3 must show 1/2 on a line before Turn, with any lines between.
            Assert.Matches(@"\] 1/2\n(.*\n)*.*\] Turn\n", screens[3]);
            Assert.Contains("] Hand Wrench Tight\n", screens[4]);
            // The analytics event for the Stud lookup must end with Fastener Size=1.
            Assert.Contains("Fastener Type=Stud, Fastener Size=1}\n", output);
            Assert.Contains("] Refer to:  \n", screens[5]);
            Assert.Contains("] ER-127\n", screens[5]);
            // Tapping Refer to:, its two trailing spaces included, opens the ER-127 page and is
            // the last thing printed.
            Assert.EndsWith("> tap Refer to:  \n[open] https://www.vendor-support.example/support/ER/?er=ER-127\n", output);
        }

        [Fact]
        public void TheClearancePanelNamesTheModelAndShowsItsClearancesOnATap()
        {
            // Each tap on the clearance label toggles: the first swaps the model name for its
            // clearance table, the second brings the name back.
            var output = Device.Run(Device.After(Device.Finder, "tap JR6", "screen", "tap JR6 Clearance Values", "screen", "tap JR6 Clearance Values", "screen"));

            var screens = Device.Screens(output);
            Assert.Contains("] JR6 Clearance Values\n", screens[1]);
            Assert.DoesNotContain("Crosshead to Guide", screens[1]);
            Assert.Contains("] JR6 Clearances Part Clearance Crosshead to Guide 0.030 in\n", screens[2]);
            Assert.DoesNotContain("] JR6\n", screens[2]);
            Assert.DoesNotContain("Crosshead to Guide", screens[3]);
            Assert.Contains("] JR6\n", screens[3]);
        }
    }
}
