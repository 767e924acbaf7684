/*
 * One test starts the app on a stored database that lacks its torque tables, first with no service
 * answering and then against the service. The other drives SegmentedButtons directly.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using Xunit;

namespace TorqueFinder.Tests
{
    public class RuleTests
    {
        /// <summary>
        /// A stored database with no torque tables, larger than the bundled copy.
        /// </summary>
        static string BrokenStorage()
        {
            var storage = Device.NewStorage();
            Directory.CreateDirectory(Path.Combine(storage, "Documents"));
            // The database is written under Documents with the name the app opens, and its only
            // version row is 63.
            using (var broken = new SQLite.SQLiteConnection(Path.Combine(storage, "Documents", "BoltTorqueAnalysis_v8.db")))
            {
                broken.Execute("CREATE TABLE tblErVersion (versionNumber TEXT)");
                broken.Execute("INSERT INTO tblErVersion VALUES ('63')");
                broken.Execute("CREATE TABLE tblOld (Text TEXT)");
                // Twenty thousand repeats of old row make the file larger than the bundled copy
                // and leave a marker to search the file for later.
                broken.Execute("INSERT INTO tblOld VALUES (?)", string.Concat(Enumerable.Repeat("old row ", 20000)));
            }
            return storage;
        }

        [Fact]
        public void ASyncWhoseTablesAreMissingResetsTheDatabaseAndTriesAgain()
        {
            var offline = BrokenStorage();
            // With nothing answering, the app must still show the KX2 model.
            Assert.Contains("] KX2\n", Device.RunIn(offline, null, Device.After(Device.Finder, "screen")));

            var storage = BrokenStorage();
            using (var service = new TorqueService())
            {
                var output = Device.RunIn(storage, service.ApiUrl, Device.After(Device.Finder, "screen", "tap \\uE6BD", "tap 302,56", "screen"));

                Assert.Contains("] KX2\n", output);
                Assert.Contains("] PQ9\n", output);
                Assert.Contains("Values are up to date as of: " + DateTime.Now.ToString("MMM d, yyyy", new CultureInfo("en-US")), output);
            }
            // The raw bytes are searched, so leftover old rows would be found even outside any
            // table.
            var stored = Encoding.ASCII.GetString(File.ReadAllBytes(Path.Combine(storage, "Documents", "BoltTorqueAnalysis_v8.db")));
            Assert.DoesNotContain("old row", stored);
        }

        [Fact]
        public void SegmentedButtonsInRadioModeKeepOnePressedAndASecondClickReleasesIt()
        {
            // Xamarin.Forms must be initialised before its buttons can be built in the test
            // process.
            Forms.Init(new TorqueFinder.Droid.MainActivity(), null);
            // Three buttons with the second argument true, which the test name calls radio mode.
            // Clicking the second releases the first.
            var segmented = new SegmentedButtons(3, true);
            var first = segmented.GetButton(0);
            var second = segmented.GetButton(1);

            ((IButtonController)first).SendClicked();
            ((IButtonController)second).SendClicked();
            Assert.False(first.isPressed);
            Assert.True(second.isPressed);
            Assert.Single(segmented.selectedButtons);

            ((IButtonController)second).SendClicked();
            Assert.False(second.isPressed);
            Assert.Empty(segmented.selectedButtons);
        }
    }
}
