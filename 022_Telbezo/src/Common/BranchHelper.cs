namespace Telbezo.Common
{
    /// <summary>
    /// Branch ids derive from the id of the tenant's base branch: the last two bytes of the Guid
    /// hold the sub-branch numbers (sub1, sub2); both are 0 on the base branch itself.
    /// </summary>
    public static class BranchHelper
    {
        public const int Sub1Base = 0;
        public const int Sub1Archive = 98;
        public const int Sub1Bin = 99;

        public static int GetSub1(this Guid id) => id.ToByteArray()[14];

        public static Guid GetBranchBaseId(this Guid id) => GetBranchId(id, 0, 0);

        public static Guid GetBranchId(this Guid baseId, int sub1, int sub2)
        {
            var bytes = baseId.ToByteArray();
            bytes[14] = (byte)sub1;
            bytes[15] = (byte)sub2;
            return new Guid(bytes);
        }

        /// <summary>
        /// True for the branch itself and for the branches below it, e.g. every branch of the
        /// tenant is below its base branch.
        /// </summary>
        public static bool IsEqualOrSubBranch(this Guid branchId, Guid otherId)
        {
            if (branchId.GetBranchBaseId() != otherId.GetBranchBaseId()) return false;
            var parent = branchId.ToByteArray();
            var other = otherId.ToByteArray();
            return parent[14] == 0 || (parent[14] == other[14] && (parent[15] == 0 || parent[15] == other[15]));
        }
    }
}
