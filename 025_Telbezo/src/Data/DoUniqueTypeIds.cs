/*
 * Holds string identifiers for data object types. Some values carry an F= prefix and others are
 * bare names.
 */
namespace Telbezo.Data;

public static class DoUniqueTypeIds
{
    public const string Address = "F=address";
    public const string Personenstammblatt = "F=HKPVPersonenstammblatt";
    public const string FensavioStammdaten = "F=fensaviostammdaten";

    public const string Absences = "F=AbsencesDO";
    public const string EmployeeMasterdata = "F=EmployeeMasterdata";
    public const string GKKBestellung = "GKKBestellung";
    public const string Vmgr = "Vmgr";
    public const string Contributions = "Contributions";
    /// <summary>
    /// The stored value differs from the constant name, so compare against the string and not the
    /// name.
    /// </summary>
    public const string VodamepReportLog = "HkpvReportLog";
    public const string VodamepReportData = "VodamepData";

    public const string LogBook = "LogBook";
}
