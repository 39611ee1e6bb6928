/*
 * Tests AngleDeg's conversion between decimal degrees and degrees, minutes and seconds, and its
 * equality operators.
 */
using System.Globalization;
using GALMEZA.Library;
using Xunit;

namespace GALMEZA.Tests
{
    public class AngleDegTests
    {
        [Fact]
        public void ConvertsDecimalDegreesBothWays()
        {
            AngleDeg angle = new AngleDeg(12.5125);
            // 0.5125° is 30.75', which gives 30' and 0.75 × 60 = 45".
            Assert.Equal("12° 30' 45.0000\"", angle.ToString(CultureInfo.InvariantCulture));
            Assert.Equal(12.5125, angle.ToDec(), 10);
            Assert.True(angle == new AngleDeg(12, 30, 45));
        }

        [Fact]
        public void NegativeAngleFloorsTheDegreesAndKeepsMinutesPositive()
        {
            // The degrees are floored to -13 and the remaining +0.5° becomes 30', so -13 + 30/60
            // gives back -12.5.
            AngleDeg angle = new AngleDeg(-12.5);
            Assert.True(angle == new AngleDeg(-13, 30, 0));
            Assert.Equal(-12.5, angle.ToDec(), 10);
            Assert.True(angle != new AngleDeg(-13, 30, 0.0001));
        }
    }
}
