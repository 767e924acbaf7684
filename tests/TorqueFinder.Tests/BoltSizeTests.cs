/*
 * Sorting BoltSize objects must order them by size value, with the numbered #10 ahead of every
 * fractional and whole-inch size.
 */
using System.Linq;
using Xunit;

namespace TorqueFinder.Tests
{
    public class BoltSizeTests
    {
        [Fact]
        public void SizesOrderByTheirValueWithNumberedSizesFirst()
        {
            var sizes = new[] { "1-1/4", "1/2", "1", "#10", "3/8" }
                .Select(d => new BoltSize { BoltSizeDescription = d }).ToList();

            sizes.Sort();

            Assert.Equal(new[] { "#10", "3/8", "1/2", "1", "1-1/4" }, sizes.Select(s => s.BoltSizeDescription));
        }
    }
}
