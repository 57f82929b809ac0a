/*
 * Names the reason systems "POP" and "NANDA" and checks, case-sensitively, whether a system is one
 * of them; null gives false.
 */
namespace Telbezo.Data
{
    public static class StdReasonSystems
    {
        public const string POP = "POP";
        public const string NANDA = "NANDA";

        public static bool IsPdReason(string? system)
        {
            return system != null && (system.Equals(POP) || system.Equals(NANDA));
        }
    }
}
