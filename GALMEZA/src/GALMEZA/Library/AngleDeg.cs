/*
 * Stores an angle as whole degrees, whole minutes and fractional seconds, converts it from and to
 * decimal degrees, and formats it as D° M' S.SSSS". Equality compares the three parts exactly.
 */
using System;

namespace GALMEZA.Library
{
    public struct AngleDeg
    {
        internal static string FormatString = "{0}° {1}' {2:0.0000}\"";


        int _Degrees;
        int _Minutes;
        double _Seconds;

        public AngleDeg(int degrees, int minutes, double seconds)
        {
            _Degrees = degrees;
            _Minutes = minutes;
            _Seconds = seconds;
        }

        public AngleDeg(double angleDec)
        {
            // For example, 12.5125 floors to 12°, 0.5125×60 gives 30.75 minutes, 0.75×60 gives 45
            // seconds, and the minutes then floor to 30. Rounding trims binary noise. Flooring
            // keeps minutes positive for negatives: -12.5 becomes -13° 30' 0".
            double degrees = Math.Floor(angleDec);
            double minutes = Math.Round((angleDec - degrees) * 60, 10);
            double seconds = Math.Round((minutes - Math.Floor(minutes)) * 60, 8);
            minutes = Math.Floor(minutes);

            _Degrees = Convert.ToInt32(degrees);
            _Minutes = Convert.ToInt32(minutes);
            _Seconds = seconds;
        }

        public int Degrees
        {
            get { return _Degrees; }
            set { _Degrees = value; }
        }

        public int Minutes
        {
            get { return _Minutes; }
            set { _Minutes = value; }
        }

        public double Seconds
        {
            get { return _Seconds; }
            set { _Seconds = value; }
        }

        public double ToDec()
        {
            // Reverses the decimal constructor: 30 minutes and 45 seconds add 1845/3600 = 0.5125
            // degrees.
            return Degrees + (Minutes * 60.0 + Seconds) / 3600;
        }

        public override string ToString()
        {
            return ToString(System.Globalization.CultureInfo.CurrentCulture);
        }

        public string ToString(IFormatProvider provider)
        {
            return string.Format(provider, FormatString, Degrees, Minutes, Seconds);
        }

        public static bool operator ==(AngleDeg obj1, AngleDeg obj2)
        {
            if ((Object)obj1 != null) return obj1.Equals(obj2);
            if ((Object)obj2 != null) return obj2.Equals(obj1);
            return true;
        }

        public static bool operator !=(AngleDeg obj1, AngleDeg obj2)
        {
            if ((Object)obj1 != null) return !obj1.Equals(obj2);
            if ((Object)obj2 != null) return !obj2.Equals(obj1);
            return false;
        }

        public override bool Equals(object obj)
        {
            if (Degrees.Equals(((AngleDeg)obj).Degrees))
                if (Minutes.Equals(((AngleDeg)obj).Minutes))
                    if (Seconds.Equals(((AngleDeg)obj).Seconds))
                        return true;
            return false;
        }

        public override int GetHashCode()
        {
            // Rounds the decimal angle to an int, so equal values share a hash and nearby angles
            // collide.
            return Convert.ToInt32(ToDec());
        }
    }
}
