/*
 * Defines the string keys for claim types as constants, grouped into user details, role,
 * administrative app and organisation keys, caller-supplied ids and session context.
 */
namespace Telbezo.Medi;

/// <summary>
/// Being const, these strings are compiled into each caller, so changing a value needs every caller
/// rebuilt.
/// </summary>
public static class TdClaimTypes
{
	// Benutzer
	public const string GivenName  = "given_name";    // Vorname
	public const string FamilyName = "family_name";   // Nachname
	public const string Gender     = "gender";        // Geschlecht

	public const string Role = "role";

	// Vorerst nur administratives
	public const string App     = "app";
	public const string App_Oid = "app_oid";
	public const string Org     = "org";
	public const string Org_Oid = "org_oid";
	// soll vom CALLER geliefert werden
	public const string PatientId = "patient_id";
	public const string PflegerId = "pfleger_id";

	public const string HostId     = "host_id";
	public const string UseCase    = "use_case";
	public const string SessionId  = "session_id";
	public const string Db         = "db";
	public const string PValue     = "pvalue"; // Projectvalue
}
