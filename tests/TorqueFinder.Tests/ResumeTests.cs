/*
 * Checks when resuming offers Check For Updated Torques. There is no offer right after launch and
 * one once the last sync is 30 days old. No silences it until a further seven days pass, and both
 * Yes and Check For Updates reset the clock. Parallel runs are turned off for the whole assembly
 * because this test changes the TORQUE_API_URL variable and a static date in this process.
 */
using System;
using Android.Device;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TorqueFinder.Tests
{
    /// <summary>
    /// Runs the app in this process, so that the test can move the time of its last sync back.
    /// </summary>
    public class ResumeTests
    {
        [Fact]
        public void AfterThirtyDaysAwayResumeOffersASyncAndNoAsksAgainSevenDaysLater()
        {
            using (var service = new TorqueService())
            {
                Environment.SetEnvironmentVariable("TORQUE_API_URL", "http://127.0.0.1:9/api/");
                var device = new AndroidDevice(Device.NewStorage());
                device.Launch(typeof(TorqueFinder.Droid.SplashActivity).Assembly);
                foreach (var command in Device.Finder)
                    device.Execute(command);

                device.Execute("sleep");
                device.Execute("resume");
                Assert.DoesNotContain("Check For Updated Torques", device.Execute("screen"));

                TorqueData.appOpenDate = DateTime.Now.AddDays(-30);
                device.Execute("sleep");
                device.Execute("resume");
                Assert.Contains("] Check For Updated Torques\n", device.Execute("screen"));
                device.Execute("tap No");

                device.Execute("resume");
                Assert.DoesNotContain("Check For Updated Torques", device.Execute("screen"));
                // Moving the last sync back seven more days brings the offer back after No.
                TorqueData.appOpenDate = TorqueData.appOpenDate.AddDays(-7);
                device.Execute("resume");
                Assert.Contains("] Check For Updated Torques\n", device.Execute("screen"));

                // The service address is set only now, so the Yes tap syncs against it and loads
                // PQ9.
                Environment.SetEnvironmentVariable("TORQUE_API_URL", service.ApiUrl);
                device.Execute("tap Yes");
                device.Execute("wait 2000");
                Assert.Contains("] PQ9\n", device.Execute("screen"));
                Assert.True(DateTime.Now - TorqueData.appOpenDate < TimeSpan.FromMinutes(1));

                // A manual Check For Updates also counts as a sync, so the next resume stays
                // silent even with a 30-day-old date.
                TorqueData.appOpenDate = DateTime.Now.AddDays(-30);
                foreach (var command in new[] { "tap \\uE6BD", "tap 302,56", "tap Check For Updates", "wait 1500", "resume" })
                    device.Execute(command);
                Assert.DoesNotContain("Check For Updated Torques", device.Execute("screen"));
            }
        }
    }
}
