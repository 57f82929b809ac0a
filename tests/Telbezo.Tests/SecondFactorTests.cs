/*
 * Checks SecondFactorCapabilityAnalyser in two cases. A user whose only Yubikey entry is too short
 * gets null, meaning no second factor. A user with Yubikey, TOTP and FIDO2 data gets a result that
 * requires one. The checks also confirm that this result keeps its tenant, subject, name and FIDO2
 * data through a JSON round trip.
 */
using System.Text.Json;
using Telbezo.Identity.Db;
using Telbezo.Identity.Login;
using Telbezo.Identity.SecondFactor;

namespace Telbezo.Tests;

public class SecondFactorTests
{
    [Fact]
    public void A_user_needs_a_second_factor_only_with_one_and_the_pending_login_survives_the_session()
    {
        var analyser = new SecondFactorCapabilityAnalyser();
        // The Yubikey text holds just one entry that is too short, and no other factor is set.
        Assert.Null(analyser.Analyse(new User { Id = 7, Yubikey = "tooshort" }, "demo"));

        // The Yubikey field is a comma-separated list mixing one 12-character entry with one short
        // entry.
        var user = new User { Id = 7, UserName = "anb", FamilyName = "Berg", GivenName = "Anna", Yubikey = "cccccbhkevjb, tooshort", TOTPKey = "JBSWY3DPEHPK3PXP" };
        user.Fido2Devices.Add(new Fido2Device { Id = 3, UserId = 7, CredentialId = [1, 2, 3] });
        var result = analyser.Analyse(user, "demo");

        Assert.NotNull(result);
        Assert.True(result.RequiresSecondFactor());
        // Only the 12-character key is kept. The short entry is dropped, not reported.
        Assert.Equal(["cccccbhkevjb"], result.YubiKeys.Select(x => x.Key));
        Assert.Equal(3, result.SecondFactors.Count());

        // SecondFactorPage reads the pending login back from the session as JSON.
        var back = JsonSerializer.Deserialize<RequiresSecondFactorLoginResult>(JsonSerializer.Serialize(result))!;
        // The name is expected in the order family name, then given name.
        Assert.Equal(("demo", 7, "Berg Anna"), (back.Tenant, back.SubjectId, back.Name));
        Assert.Equal("#c", back.Fido2s.Single().DeviceId);
        // The credential bytes must come back unchanged after serialisation.
        Assert.Equal(new byte[] { 1, 2, 3 }, back.Fido2s.Single().CredentialId);
    }
}
