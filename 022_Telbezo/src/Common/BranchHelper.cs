namespace Telbezo.Common;

/// <summary>
/// Branch ids: the id of the organisation (its base id, whose last four bytes are zero) with the
/// two levels of the branch below it in those bytes, sub1 in bytes 12-13 and sub2 in bytes 14-15.
/// </summary>
public static class BranchHelper
{
    /// <summary>
    /// Sub1 of the branches in use, of the archive and of the bin.
    /// </summary>
    public const int Sub1Base = 1;
    public const int Sub1Archive = 2;
    public const int Sub1Bin = 3;

    public static Guid GetBranchId(this Guid baseId, int sub1, int sub2)
    {
        var bytes = baseId.ToByteArray();
        BitConverter.TryWriteBytes(bytes.AsSpan(12, 2), (ushort)sub1);
        BitConverter.TryWriteBytes(bytes.AsSpan(14, 2), (ushort)sub2);
        return new Guid(bytes);
    }

    public static Guid GetBranchBaseId(Guid branchId) => branchId.GetBranchId(0, 0);

    public static int GetSub1(Guid branchId) => BitConverter.ToUInt16(branchId.ToByteArray(), 12);

    public static int GetSub2(Guid branchId) => BitConverter.ToUInt16(branchId.ToByteArray(), 14);

    /// <summary>
    /// True when <paramref name="other"/> is <paramref name="branchId"/> or lies below it: same
    /// organisation, and each level that branchId sets (not zero) is the same.
    /// </summary>
    public static bool IsEqualOrSubBranch(Guid branchId, Guid other) =>
        GetBranchBaseId(branchId) == GetBranchBaseId(other)
        && (GetSub1(branchId) == 0 || GetSub1(branchId) == GetSub1(other)
            && (GetSub2(branchId) == 0 || GetSub2(branchId) == GetSub2(other)));
}
