/*
 * Each test drives the info or help screens through Device.Run and splits the output at every
 * screen command, so each assertion checks what one screen showed after the taps before it.
 */
using Xunit;

namespace TorqueFinder.Tests
{
    public class InfoTests
    {
        [Fact]
        public void ContactsTabsDepartmentsLinksAndInfoChangeWhatShowsAndBackClosesThem()
        {
            var output = Device.Run(Device.After(Device.Finder, "tap \\uE6BD", "screen", "tap Parts", "screen", "tap 182,56", "screen",
                "tap Product Manuals", "tap Technical Bulletins", "tap Engineering References", "tap 302,56", "screen", "tap ER-63",
                "tap \\uE608", "screen"));

            // screens[0] holds everything printed before the first screen command, so screens[1]
            // is the Contacts screen.
            var screens = Device.Screens(output);
            Assert.Contains("[220,28] Contacts\n", screens[1]);
            Assert.Contains("] arc@company.example\n", screens[1]);
            Assert.Contains("] parts@company.example\n", screens[2]);
            Assert.DoesNotContain("arc@company.example", screens[2]);
            Assert.Contains("[220,28] Links\n", screens[3]);
            Assert.DoesNotContain("parts@company.example", screens[3]);
            // Each link tap prints its open line with its analytics event directly after it. The
            // Technical Bulletins link is logged as CTBs.
            Assert.Contains("[open] https://www.compressor-maker.example/Support/Manuals/Product-Technical-Manuals/\n[analytics] Link Tapped {Link=Product Manuals}", output);
            Assert.Contains("[open] https://www.compressor-maker.example/Support/CTB/\n[analytics] Link Tapped {Link=CTBs}", output);
            Assert.Contains("[open] https://www.compressor-maker.example/Support/Engineering-References/\n[analytics] Link Tapped {Link=Engineering References}", output);
            Assert.Contains("[220,28] App Info\n", screens[4]);
            Assert.Contains("] Evtalin Torque Guide - V1.0.0\n", screens[4]);
            Assert.Contains("] ER-63\n", screens[4]);
            // An ER label on App Info opens its document address, with the ER number in the query.
            Assert.Contains("> tap ER-63\n[open] https://www.torque-docs.example/support/ER/?er=ER-63\n", output);
            Assert.Contains("] KX2\n", screens[5]);
            Assert.DoesNotContain("App Info", screens[5]);
        }

        [Fact]
        public void HelpOpensOneSectionAtATimeAndBackClosesIt()
        {
            // Opening a second help section must hide the first. Tapping the open section again
            // collapses it, leaving only the section titles.
            var output = Device.Run(Device.After(Device.Finder, "tap \\uE6CC", "tap How to use this app", "screen",
                "tap Fastener requirements", "screen", "tap Fastener requirements", "screen", "tap \\uE608", "screen"));

            var screens = Device.Screens(output);
            Assert.Contains("] Tap a compressor class", screens[1]);
            Assert.Contains("] Clean and de-burr all threads.\n", screens[2]);
            Assert.DoesNotContain("Tap a compressor class", screens[2]);
            Assert.DoesNotContain("Clean and de-burr", screens[3]);
            Assert.Contains("] Torque recommendations\n", screens[3]);
            Assert.Contains("] KX2\n", screens[4]);
            Assert.DoesNotContain("Torque recommendations", screens[4]);
        }
    }
}
