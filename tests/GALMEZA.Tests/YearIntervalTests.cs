/*
 * Checks YearInterval and ValidYearIntervalList. Interval bounds are inclusive and a null bound
 * means open-ended. The list accepts only non-empty, ordered intervals that neither repeat nor
 * overlap an existing one, and prints them sorted.
 */
using GALMEZA.Library;
using Xunit;
using Status = GALMEZA.Library.ValidYearIntervalList.AddSafeStatusEnum;

namespace GALMEZA.Tests
{
    public class YearIntervalTests
    {
        [Fact]
        public void ListRefusesBadAndOverlappingIntervals()
        {
            ValidYearIntervalList list = new ValidYearIntervalList();
            // Each refusal returns a status naming its reason; sharing the year 2010 counts as
            // overlap, and 1990 with an open end overlaps 2000–2010.
            Assert.Equal(Status.Success, list.AddSafe(2000, 2010));
            Assert.Equal(Status.Duplicity, list.AddSafe(2000, 2010));
            Assert.Equal(Status.IntervalIn, list.AddSafe(2010, 2015));
            Assert.Equal(Status.IntervalIn, list.AddSafe(1990, null));
            Assert.Equal(Status.InvalidInterval, list.AddSafe(2020, 2015));
            Assert.Equal(Status.InvalidIsEmpty, list.AddSafe(null, null));
            Assert.Equal(Status.Success, list.AddSafe(null, 1999));
            Assert.Equal(Status.Success, list.AddSafe(2011, null));
            // Intervals print sorted by start, with an open bound written as an empty side, e.g.
            // -1999.
            Assert.Equal("-1999;2000-2010;2011-", list.ToString());
            Assert.True(list.IsContains(1500) && list.IsContains(2010) && list.IsContains(3000));
            Assert.False(new ValidYearIntervalList().IsContains(2000));
        }

        [Fact]
        public void OverlapCoversStartEndAndEnclosure()
        {
            YearInterval mine = new YearInterval(2000, 2010);
            Assert.True(mine.IsIn(2000) && mine.IsIn(2010));
            Assert.False(mine.IsIn(1999) || mine.IsIn(2011));
            Assert.True(mine.IsIn(new YearInterval(2005, 2020)));
            Assert.True(mine.IsIn(new YearInterval(1990, 2005)));
            Assert.True(mine.IsIn(new YearInterval(1995, 2020)));
            Assert.True(mine.IsIn(new YearInterval(2003, 2004)));
            Assert.False(mine.IsIn(new YearInterval(2011, 2015)));
            // IsIn with an interval is true for any overlap, including containment either way; a
            // null start reaches back without limit.
            Assert.True(new YearInterval(null, 2000).IsIn(new YearInterval(1000, 1001)));
        }

        [Fact]
        public void EqualityComparesBoundsAndNulls()
        {
            YearInterval none = null;
            Assert.True(new YearInterval(2000, null) == new YearInterval(2000, null));
            Assert.True(new YearInterval(2000, null) != new YearInterval(2000, 2000));
            // == treats two null references as equal, and a default interval differs from null on
            // either side.
            Assert.True(none == null && none != new YearInterval());
            Assert.False(new YearInterval() == none);
            Assert.Equal(new YearInterval(1, 2).GetHashCode(), new YearInterval(1, 2).GetHashCode());
        }
    }
}
