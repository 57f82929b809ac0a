/*
 * Null tests as extension methods, which also work on null receivers.
 */
namespace Telbezo
{
    public static class ObjectExtensions
    {
        public static bool IsNull(this object o) => o == null;

        public static bool NotNull(this object o) => o != null;
    }
}
