/*
 * Exercises the fastener location list: its rows after a Check For Updates, its search box and
 * group switches, the alert on one location, and a note whose text follows its ER link.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace TorqueFinder.Tests
{
    public class LocationTests
    {
        [Fact]
        public void TheAnsiFlangeRowShowsOnceAlsoAfterCheckForUpdatesAndOpensItsGuidance()
        {
            // Device.Run sends Check For Updates to a loopback port where nothing answers. The JR6
            // list opened afterwards must still show the ANSI Flange row once.
            var output = Device.Run(Device.After(Device.Finder, "tap KX2", "tap Select Fastener Location", "screen", "tap \\uE910",
                "tap \\uE6BD", "tap 302,56", "tap Check For Updates", "wait 500", "tap \\uE608",
                "tap JR6", "tap Select Fastener Location", "screen", "tap ANSI Flange to Cylinder Nozzle", "tap See ER-127"));

            var screens = Device.Screens(output);
            // Single over the regex matches counts the row, so a doubled row gives two matches and
            // fails.
            Assert.Single(Regex.Matches(screens[1], @"\] ANSI Flange to Cylinder Nozzle\n"));
            Assert.Single(Regex.Matches(screens[2], @"\] ANSI Flange to Cylinder Nozzle\n"));
            Assert.Matches(@"\[open\] https://\S+/ER-127/", output);
        }

        [Fact]
        public void SearchAndGroupSwitchesNarrowTheLocationsAndLocation72ShowsTheSpiralockAlert()
        {
            var output = Device.Run(Device.After(Device.Finder, "tap KX2", "tap Select Fastener Location", "type CAP rod", "screen",
                "type cap", "tap \\uE662", "tap 266,347", "tap 0,0", "screen", "tap \\uE662", "tap 266,347", "tap 266,305", "tap 0,0", "screen",
                "tap Center Cap Screw Valve Assembly", "screen"));

            var screens = Device.Screens(output);
            Assert.EndsWith("] \\uE662\n[94,94] Connecting Rod Cap\n", screens[1]);
            Assert.Contains("] Connecting Rod Cap\n", screens[2]);
            Assert.Contains("] Main Bearing Cap\n", screens[2]);
            Assert.DoesNotContain("Valve Cap", screens[2]);
            Assert.DoesNotContain("Connecting Rod Cap", screens[3]);
            Assert.Contains("] Valve Cap\n", screens[3]);
            Assert.Contains("] Center Cap Screw Valve Assembly\n", screens[3]);
            Assert.Contains("] Attention\n", screens[4]);
            Assert.Contains("Spiralock", screens[4]);
        }

        [Fact]
        public void ANoteKeepsTheTextAfterItsLastErLink()
        {
            // The label ER-40 only is the note's text after its last ER link.
            var output = Device.Run(Device.After(Device.Finder, "tap KX2", "tap Select Fastener Location", "tap Valve Cap",
                "tap Socket Head Cap Screw Gr 8", "screen"));

            Assert.Contains("] ER-40 only\n", output);
        }
    }
}
