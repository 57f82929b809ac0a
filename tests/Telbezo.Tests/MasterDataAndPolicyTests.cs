/*
 * Checks the permission policy, master data and care rules. TdPolicy turns the claims built by
 * User into permission sets, and Clean normalises Fensavio and identification data. MKKPLogic
 * cleans service codes, task tokens are checked against the caller's subject id, and an engagement
 * entry lays out plan tasks per day.
 */
using System.Security.Claims;
using Telbezo.Common.Interval;
using Telbezo.Common.Policy;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.Care.Signing;
using Telbezo.Data.DataObject.Withs;
using Telbezo.Data.Fensavio;
using Telbezo.Data.LVCode.MKKP;
using Telbezo.Data.Org;
using Telbezo.Data.Policy;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Care.Engagements;

namespace Telbezo.Tests;

/// <summary>
/// Rules of the master data (Fensavio, identification), the permission policy, the
/// MKKP service codes and the engagement days.
/// </summary>
public class MasterDataAndPolicyTests
{
    /// <summary>
    /// Builds a principal from subjectid, role and feature claims; a null subject id leaves out the
    /// subjectid claim, and the policy answers that with PolicyResult.Empty.
    /// </summary>
    static ClaimsPrincipal User(Guid? subjectId, string[] roles, params string[] features) =>
        new(new ClaimsIdentity(
            (subjectId is { } id ? [new Claim("subjectid", id.ToString())] : Array.Empty<Claim>())
            .Concat(roles.Select(r => new Claim("role", r)))
            .Concat(features.Select(f => new Claim("feature", f))), "test"));

    [Fact]
    public async Task PolicyGrantsCareUnlessVerwaltungAndStripsAdminFromTrainees()
    {
        var policy = new TdPolicy();

        var carer = (await policy.Evaluate(User(Guid.NewGuid(), [], "Vmgr"))).Permissions;
        Assert.Equal(Permissions.Login | Permissions.Care | Permissions.Doc | Permissions.Org | Permissions.Coordination, carer);

        var office = (await policy.Evaluate(User(Guid.NewGuid(), ["Verwaltung"], "Delegation"))).Permissions;
        // The Verwaltung role gets no Care, Doc or Org; the Delegation feature adds Delegation.
        Assert.Equal(Permissions.Login | Permissions.Delegation, office);

        var seed = (await policy.Evaluate(User(InitialSeedHelper.SubjectIdDaniel, ["Auszubildend"]))).Permissions;
        // The seed subject from InitialSeedHelper gets every permission, but the Auszubildend role
        // still removes Admin.
        Assert.Equal(Permissions.ALL & ~Permissions.Admin, seed);

        Assert.Same(PolicyResult.Empty, await policy.Evaluate(User(null, [])));
    }

    [Fact]
    public void FensavioCleanMovesLegacyCareAllowancesAndKeepsTheLastOfADay()
    {
        var day = new LocalDate(2024, 5, 2);
        var data = new FensavioStammdaten { OtherReferrer = "Nachbar", ValmetraReferrer = ValmetraReferrer.SelfReferrer };
        data.ObsoleteEntries.Add(new FensavioStammdatenEntry { FieldId = "21", Date = day, Value = "3" });
        data.CareAllowances.Add(new CareAllowanceEntry { Date = day.AddHours(10), Value = CareAllowance.L4 });
        data.CareAllowances.Add(new CareAllowanceEntry { Value = CareAllowance.L1 });

        ((IWithClean)data).Clean();

        // After Clean, only L3 is left, taken from the legacy field 21 entry with value 3. The L4
        // of the same day and the undated L1 are gone, and OtherReferrer is emptied.
        Assert.Empty(data.ObsoleteEntries);
        Assert.Equal([CareAllowance.L3], data.CareAllowances.Select(x => x.Value));
        Assert.Equal(string.Empty, data.OtherReferrer);

        data.ObsoleteEntries.Add(new FensavioStammdatenEntry { FieldId = "21", Date = day, Value = "drei" });
        // A legacy value that is not a number makes Clean throw.
        Assert.ThrowsAny<Exception>(() => ((IWithClean)data).Clean());
    }

    [Fact]
    public void FensavioDataExportsOnlyAValidInsuranceNumber()
    {
        string Ssn(string number) => new FensavioStammdaten { VersicherungsNummer = number }
            .GetData().Single(x => x.Code == DataEntryCodes.Ssn).Value;

        // A valid number is rewritten as four digits, a space and six digits; "1238 010180" is
        // rejected and exported as empty, as is the eight-digit "12370101".
        Assert.Equal("1237 010180", Ssn("1237-01.01.80"));
        Assert.Equal(string.Empty, Ssn("1238 010180"));
        Assert.Equal(string.Empty, Ssn("12370101"));
    }

    [Fact]
    public void IdentificationIsPaddedToSixDigitsAndIndexed()
    {
        var identification = new Identification { Identity = "42" };
        identification.Clean();
        Assert.Equal("000042", identification.Identity);
        Assert.Equal([new SubjectIndex(SubjectIndexTypes.Identity, "000042")], identification.GetIndexes());

        identification.Identity = "A-7";
        identification.Clean();
        // A value with non-digits such as "A-7" is cleared instead of padded.
        Assert.Equal(string.Empty, identification.Identity);
    }

    [Fact]
    public void MkkpCodeKeepsEightOverNineAndGivesNineAPlace()
    {
        var logic = new MKKPLogic();
        // Non-numbers are dropped and the codes are sorted; with 8 present, 9 is dropped. Without
        // 8, a 9 is written with a bracketed value, and a code already in that form is kept.
        Assert.Equal("1,3,8", logic.CleanCode("3,1,9,8,x"));
        Assert.Equal("2,9 (6)", logic.CleanCode("9,2"));
        Assert.Equal("9 (2)", logic.CleanCode("9 (2)"));
        Assert.Equal(string.Empty, logic.CleanCode(""));
    }

    [Fact]
    public void TokenOfAnotherOwnerOrDeletedIsReadOnly()
    {
        var owner = Guid.NewGuid();
        var principal = new TelbezoClaimsPrincipalWrapper(User(owner, []), "http://127.0.0.1");
        var calculator = new TaskTokenPermissionCalculator();

        // Only the owner of a token that is not deleted gets all; a foreign owner or a deleted
        // token gives read.
        Assert.Equal(PermissionTaskToken.all, calculator.GetPermission(new TToken { OwnerId = owner.ToUidEx() }, principal));
        Assert.Equal(PermissionTaskToken.read, calculator.GetPermission(new TToken { OwnerId = Uid.NewGuid() }, principal));
        Assert.Equal(PermissionTaskToken.read, calculator.GetPermission(new TToken { OwnerId = owner.ToUidEx(), Deleted = true }, principal));
    }

    [Fact]
    public void EngagementEntryHasADayPerDateWithTimedSlotsInOrder()
    {
        var from = new LocalDate(2024, 3, 4);
        var task = new PlanTaskDefinition { Keyword = "Waschen", Interval = "täglich", Timing = "abends, 8", From = from, To = from.AddDays(10) };

        // Covers three days, 4 to 6 March, each with both timings; the numeric timing 8 becomes
        // 08:00 and sorts before "abends".
        var entry = new EngagementEntry(Uid.NewGuid(), "Client", [task], from, from.AddDays(2), false, TimingContext.Default);

        Assert.Equal(3, entry.Items.Length);
        Assert.All(entry.Items, item => Assert.Equal(["08:00", "abends"], item.Engaged.Select(x => x.Timing)));
    }
}
