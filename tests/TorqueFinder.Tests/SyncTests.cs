/*
 * A launch with the service address syncs the later release, so PQ9 and ER-64 appear. Check For
 * Updates then gets No Update Needed and must leave those rows as they were.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace TorqueFinder.Tests
{
    public class SyncTests
    {
        [Fact]
        public void SyncStoresTheLaterReleaseAndALaterCheckFindsNoUpdate()
        {
            using (var service = new TorqueService())
            {
                var output = Device.RunIn(Device.NewStorage(), service.ApiUrl, Device.After(Device.Finder,
                    "screen", "tap \\uE6BD", "tap 302,56", "screen", "tap Check For Updates", "wait 1500", "screen", "tap \\uE608", "screen"));

                Assert.Contains("] PQ9", output);
                // Exact counts of two catch rows that the second check duplicated or dropped.
                Assert.Equal(2, Regex.Matches(output, @"\] ER-64").Count);
                Assert.Contains("Values are up to date as of: " + System.DateTime.Now.ToString("MMM d, yyyy", new System.Globalization.CultureInfo("en-US")), output);
                Assert.Equal(2, Regex.Matches(output, @"\] PQ9").Count);
            }
        }
    }
}
