/*
 * Overload resolution picks the second method for Nullable arguments, which returns true; every
 * other argument returns false.
 */
namespace Telbezo.Infrastructure
{
    public static class ValueTypeHelper
    {
        public static bool IsNullable<T>(T t)
        {
            return false;
        }

        public static bool IsNullable<T>(T? t) where T : struct
        {
            return true;
        }
    }
}
