using System;

namespace TORRATIA.iRacingExtraProperties
{
    public static class Extensions
    {
        /// <summary>
        /// The value, kept within min and max.
        /// </summary>
        public static T Clamp<T>(T value, T min, T max) where T : IComparable<T>
        {
            if (value.CompareTo(min) < 0) return min;
            if (value.CompareTo(max) > 0) return max;
            return value;
        }
    }
}
