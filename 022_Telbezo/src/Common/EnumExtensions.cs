/*
 * Tests the flag bits of an enum value against another value, converting both to Int64.
 */
using System;

namespace Telbezo.Common
{
    public static class EnumExtensions
    {
        public static bool Contains(this Enum en1, Enum en2, bool containsAny = false)
        {
            return en1.Contains(Convert.ToInt64(en2), containsAny);
        }

        /// <summary>
        /// Without containsAny, every bit of en2 must be set in en1; with it, one shared bit is
        /// enough. Example: 0b101 against 0b110 gives false and true respectively. A zero en2 gives
        /// true and false.
        /// </summary>
        public static bool Contains(this Enum en1, long en2, bool containsAny = false)
        {
            if (containsAny)
            {
                return (Convert.ToInt64(en1) & en2) != 0;
            }
            else
            {
                return (Convert.ToInt64(en1) & en2) == Convert.ToInt64(en2);
            }
        }
    }
}
