/*
 * Three app processes share one storage folder: OK keeps the Need Help? alert coming, while Don't
 * Show Again switches it off for good.
 */
using Xunit;

namespace TorqueFinder.Tests
{
    public class HelpAlertTests
    {
        [Fact]
        public void OkKeepsAskingAndDontShowAgainIsRememberedAcrossARestart()
        {
            var storage = Device.NewStorage();
            string[] accept = { "tap I Accept", "wait 2000", "screen" };

            Assert.Contains("] Need Help?", Device.RunIn(storage, null, Device.After(accept, "tap OK")));
            Assert.Contains("] Need Help?", Device.RunIn(storage, null, Device.After(accept, "tap Don't Show Again")));
            // On the third launch the model list shows with no alert.
            var third = Device.RunIn(storage, null, accept);
            Assert.Contains("] KX2", third);
            Assert.DoesNotContain("Need Help?", third);
        }
    }
}
