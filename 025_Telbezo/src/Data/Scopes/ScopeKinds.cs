/*
 * Short string codes name each kind of scope, such as master data, absences, branches, care plan
 * and documentation.
 */
namespace Telbezo.Data.Scopes
{
    public class ScopeKinds
    {
        public const string ClientMasterData = "cmd";
        public const string EmployeeMasterData = "emd";
        public const string Personenstammblatt = "ps";
        public const string Absences = "a";
        public const string Branches = "b";
        public const string Careplan = "pp";
        public const string CareDoku = "dok";
        public const string RNote = "rnote";
    }
}
