/*
 * Holds one shared string constant, EmtpyAsp, set to three zeros.
 */
namespace Telbezo.Data.Medi.Cqrs
{
    public static class Constants
    {
        public const string EmtpyAsp = "000";
    }
}
