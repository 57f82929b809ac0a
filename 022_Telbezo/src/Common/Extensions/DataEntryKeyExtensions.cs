using Telbezo.Data.Care.Signing;

namespace Telbezo.Common.Extensions
{
    public static class DataEntryKeyExtensions
    {
        /// <summary>
        /// The display name of a recorded time span kind (e.g. "valmetra_e" gives "Fahrzeit");
        /// other keys are shown as they are.
        /// </summary>
        public static string ConvertKey2Name(this string key) => DCSpansHelper.ConvertKey2Name(key);
    }
}
