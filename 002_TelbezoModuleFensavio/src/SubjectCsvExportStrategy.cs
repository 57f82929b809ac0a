namespace Telbezo.Module.Fensavio;

/// <summary>
/// The CSV export of the subjects of a service report; the report view models are handed a
/// factory of it (AutofacModule2 registers it), none of them calls it yet.
/// </summary>
public class SubjectCsvExportStrategy
{
}
