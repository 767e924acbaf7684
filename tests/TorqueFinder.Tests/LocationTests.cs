using System.Text.RegularExpressions;
using Xunit;

namespace TorqueFinder.Tests
{
    public class LocationTests
    {
        [Fact]
        public void TheAnsiFlangeRowShowsOnceAlsoAfterCheckForUpdatesAndOpensItsGuidance()
        {
            var output = Device.Run(Device.After(Device.Finder, "tap KX2", "tap Select Fastener Location", "screen", "tap \\uE910",
                "tap \\uE6BD", "tap 302,56", "tap Check For Updates", "wait 500", "tap \\uE608",
                "tap JR6", "tap Select Fastener Location", "screen", "tap ANSI Flange to Cylinder Nozzle", "tap See ER-127"));

            var screens = output.Split("> screen");
            Assert.Single(Regex.Matches(screens[1], @"\] ANSI Flange to Cylinder Nozzle\n"));
            Assert.Single(Regex.Matches(screens[2], @"\] ANSI Flange to Cylinder Nozzle\n"));
            Assert.Matches(@"\[open\] https://\S+/ER-127/", output);
        }

        [Fact]
        public void ANoteKeepsTheTextAfterItsLastErLink()
        {
            var output = Device.Run(Device.After(Device.Finder, "tap KX2", "tap Select Fastener Location", "tap Valve Cap",
                "tap Socket Head Cap Screw Gr 8", "screen"));

            Assert.Contains("] ER-40 only\n", output);
        }
    }
}
