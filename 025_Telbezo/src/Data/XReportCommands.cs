/*
 * Holds a fixed set of command names as string constants, grouped into viewing, report notes,
 * master data, plans, wounds and forms. Because they are const, their values are copied at compile
 * time into every assembly that uses them, so changing a value means rebuilding those callers too.
 */
namespace Telbezo.Data
{
    /// <summary>
    /// Every value except the two keywords matches its member name exactly. Keep new entries
    /// unique, since two constants sharing a value could not be told apart by code that compares
    /// the strings.
    /// </summary>
    public static class XReportCommands
    {
        public const string ViewReports = "ViewReports";
        public const string ViewDocs = "ViewDocs";
        public const string ViewVersions = "ViewVersions";
        public const string ViewVersions2 = "ViewVersions2";
        public const string ViewVersionsOfObjectId = "ViewVersionsOfObjectId";

        public const string PrintRNote = "PrintRNote";
        public const string ChangePinRNote = "ChangePinRNote";
        public const string EditRNote = "EditRNote";
        /// <summary>
        /// These two keyword values differ from their member names, so unlike the other values they
        /// cannot be derived from the names.
        /// </summary>
        public const string CreateRNoteImageKeyword = "Bild";
        public const string CreateRNoteKeyword = "Bericht";
        public const string RemoveRNote = "RemoveRNote";
        public const string ViewPinned = "ViewPinned";
        public const string CreateRNote = "CreateRNote";
        public const string Sign = "Sign";
        public const string ChangeSigningView = "ChangeSigningView";

        public const string EditMasterdataClient = "EditMasterdataClient";
        public const string EditMasterdataEmployee = "EditMasterdataEmployee";
        public const string EditFensavio = "EditFensavio";
        public const string EditBranchesClient = "EditBranchesClient";
        public const string EditBranchesEmployee = "EditBranchesEmployee";
        public const string EditAbsences = "EditAbsences";
        public const string EditPersonenstammblatt = "EditPersonenstammblatt";
        public const string EditBranch = "EditBranch";
        public const string EditGroups = "EditGroups";
        public const string EditBranchName = "EditBranchName";

        public const string CreatePlan = "CreatePlan";
        public const string RemovePlan = "RemovePlan";
        public const string SortPlans = "SortPlans";
        public const string EditReason = "EditReason";
        public const string EditTasks = "EditTasks";

        public const string CreateWound = "CreateWound";
        public const string HideWound = "HideWound";
        public const string ChangeWound = "ChangeWound";
        public const string PrintWound = "PrintWound";
        public const string CreateWoundNoChange = "CreateWoundNoChange";
        public const string DokuSelectDate = "DokuSelectDate";

        public const string CreateForm = "CreateForm";
        public const string ShowDelegation = "ShowDelegation";
    }
}
