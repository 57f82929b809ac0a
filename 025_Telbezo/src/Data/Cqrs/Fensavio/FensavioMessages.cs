namespace Telbezo.Data.Cqrs.Fensavio;

/// <summary>
/// Checks the Vodamep report of the month before it is sent.
/// </summary>
public sealed partial class ValidateVodamepReportQuery : IQuery<ValidateVodamepReportResult>;

public sealed partial class SendVodamepReportCommand : ICmd;
