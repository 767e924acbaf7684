/*
 * On first launch the app shows the disclaimer and logs App Launched. After I Accept, the bundled
 * models and the Need Help? alert appear.
 */
using Xunit;

namespace TorqueFinder.Tests
{
    public class StartTests
    {
        [Fact]
        public void LaunchShowsTheDisclaimerThenTheBundledModelsAndTheHelpAlert()
        {
            var output = Device.Run("screen", "tap I Accept", "wait 2000", "screen");

            // Model names are looked for only after I Accept, so the disclaimer text cannot
            // satisfy them.
            var finder = output.Substring(output.IndexOf("I Accept"));
            Assert.Contains("] Disclaimer", output);
            Assert.Contains("[analytics] App Launched {Has Network Connection=True, Language=en, Data Revision=63}", output);
            foreach (var model in new[] { "] KX2", "] KX4", "] JR6", "] LM8", "] Need Help?" })
                Assert.Contains(model, finder);
            Assert.DoesNotContain("KX2:4", output);
        }
    }
}
