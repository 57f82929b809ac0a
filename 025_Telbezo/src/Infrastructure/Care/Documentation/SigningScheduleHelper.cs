using Telbezo.Data.Care.Signing;

namespace Telbezo.Infrastructure.Care.Documentation;

public static class SigningScheduleHelper
{
    /// <summary>
    /// What was documented when the schedule was signed (the note of its token); empty while it
    /// is not signed.
    /// </summary>
    public static string GetText(SigningSchedule? signingSchedule) => signingSchedule?.TaskToken?.Note ?? string.Empty;
}
