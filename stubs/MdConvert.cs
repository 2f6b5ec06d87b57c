// Stand-in for the maker's shared framework (Galrarix): lenient conversions.
using System;

namespace Galrarix
{
    public static class MdConvert
    {
        /// <summary>
        /// The value as an integer, or fallback when it is null, DBNull or not a number.
        /// </summary>
        public static int ToInt32(object value, int fallback)
        {
            if (value == null || value == DBNull.Value)
                return fallback;
            try
            {
                return Convert.ToInt32(value);
            }
            catch (Exception)
            {
                return fallback;
            }
        }
    }
}
