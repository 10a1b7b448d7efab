using System;

namespace torneTec.Veos.Libraries.VeosCore.Tools
{
    /// <summary>
    /// Provides different tools and helpers for the C#-internal data type representation for problems with floating numbers.
    /// </summary>
    public static class DataTypesHelper
    {
        /// <summary>
        /// Checks if two doubles are equal - NaN is considered to be equal to NaN.
        /// </summary>
        /// <param name="value1">The first value to compare.</param>
        /// <param name="value2">The second value to compare.</param>
        /// <remarks>
        /// Solves the problem that (double-equals), due to rounding errors during calculation of two values, returns false
        /// -- even if they (obviously) should be equal.
        /// Two finite values are treated as equal if their difference is not greater than 1e-16 or, for larger
        /// values, than one machine epsilon (2^-52) relative to the smaller magnitude.
        /// Infinities of the same sign are equal.
        /// <para><b>Attention: for NaN and NaN this method returns true, while the "default" ("classic")
        /// == would return false</b></para>
        /// </remarks>
        public static bool DoublesEqual(double value1, double value2)
        {
            // This check comes first because NaN fails every comparison below. For example,
            // Math.Abs(NaN - NaN) <= 1e-16 is false.
            if (double.IsNaN(value1) && double.IsNaN(value2))
            {
                return true;
            }

            if (double.IsPositiveInfinity(value1) && double.IsPositiveInfinity(value2))
            {
                return true;
            }

            if (double.IsNegativeInfinity(value1) && double.IsNegativeInfinity(value2))
            {
                return true;
            }

            // Infinities of opposite sign reach this point. Their difference would be an infinity
            // or NaN, so they are rejected here.
            if (double.IsInfinity(value1) && double.IsInfinity(value2))
            {
                return false;
            }

            // The tolerance grows with the values, so values above 1 that differ by a rounding error
            // are equal as well. For example, 1.1 + 2.2 and 3.3 are equal. The smaller magnitude keeps
            // an infinity from widening the tolerance against a finite value.
            return (Math.Abs(value1 - value2) <= Math.Max(1e-16, Math.Pow(2, -52) * Math.Min(Math.Abs(value1), Math.Abs(value2))));
        }
    }
}
