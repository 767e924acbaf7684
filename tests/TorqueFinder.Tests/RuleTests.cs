using System.IO;
using Xamarin.Forms;
using Xunit;

namespace TorqueFinder.Tests
{
    public class RuleTests
    {
        [Fact]
        public void ASyncWhoseTablesAreMissingResetsTheDatabaseAndTriesAgain()
        {
            var storage = Device.NewStorage();
            Directory.CreateDirectory(Path.Combine(storage, "Documents"));
            using (var broken = new SQLite.SQLiteConnection(Path.Combine(storage, "Documents", "BoltTorqueAnalysis_v8.db")))
            {
                broken.Execute("CREATE TABLE tblErVersion (versionNumber TEXT)");
                broken.Execute("INSERT INTO tblErVersion VALUES ('63')");
            }

            using (var service = new TorqueService())
            {
                var output = Device.RunIn(storage, service.ApiUrl, Device.After(Device.Finder, "screen"));

                Assert.Contains("] KX2\n", output);
                Assert.Contains("] PQ9\n", output);
            }
        }

        [Fact]
        public void SegmentedButtonsInRadioModeKeepOnePressedAndASecondClickReleasesIt()
        {
            Forms.Init(new TorqueFinder.Droid.MainActivity(), null);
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
