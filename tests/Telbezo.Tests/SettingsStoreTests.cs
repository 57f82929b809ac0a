/*
 * SignedIn supplies a principal carrying a "subjectid" claim. SettingsEngine is a fake engine that
 * keeps one GetSettingsResult per subject id string, with the empty string used when there is no
 * subject. The SettingService test writes a user setting and a global setting, then reads them
 * back through a second service instance. It also checks that a setting never written returns its
 * default. The DbSettingsProvider test checks that unchanged text values send no command and that
 * a provider built with a subject reads and writes under it.
 */
using System.Security.Claims;
using Google.Protobuf;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Session;
using Telbezo.Data.Fensavio;
using Telbezo.Data.Kpv;
using Telbezo.Data.Settings;
using Telbezo.Infrastructure;
using Telbezo.Module.Data.Settings;

namespace Telbezo.Tests;

/// <summary>
/// The settings store (DbSettingsProvider) through SettingService and the setting definitions,
/// against an engine that keeps the settings per subject as the backend does.
/// </summary>
/// <summary>Signed in as the given subject (also for CareScopesTests and PolicyPermissionsTests).</summary>
internal sealed class SignedIn(Guid subjectId) : IAuthenticationContext
{
    /// <summary>
    /// The principal carries only a "subjectid" claim holding the given Guid, so settings code that
    /// looks up the user gets exactly this id.
    /// </summary>
    public Task<ITelbezoPrincipal?> GetPrincipal() => Task.FromResult<ITelbezoPrincipal?>(
        new TelbezoClaimsPrincipalWrapper(new ClaimsPrincipal(new ClaimsIdentity([new Claim("subjectid", subjectId.ToString())], "test")), "http://127.0.0.1"));
    public Task<string> GetAccessToken() => Task.FromResult(string.Empty);
    public Task<DateTimeOffset?> GetAccessTokenExpiresAt() => Task.FromResult<DateTimeOffset?>(null);
}

public class SettingsStoreTests
{
    private sealed class SettingsEngine : ICmdQryEngine
    {
        /// <summary>
        /// Keyed by the subject id's string form, or by the empty string for settings without a
        /// subject.
        /// </summary>
        public Dictionary<string, GetSettingsResult> Stored { get; } = [];
        public List<SetSettingsCommand> Commands { get; } = [];

        public Task<ICmdResult> ExecuteAsync(ICmd cmd)
        {
            // The cast means any other command type throws InvalidCastException.
            var set = (SetSettingsCommand)cmd;
            Commands.Add(set);
            var result = new GetSettingsResult();
            // The stored result for that key is replaced as a whole by this command's values, not
            // merged with what was there.
            result.Values.Add(set.Values);
            Stored[set.SubjectId?.ToString() ?? ""] = result;
            return Task.FromResult<ICmdResult>(CommandResult.CreateSuccess());
        }

        public Task<IQueryResult> QueryAsync(IQuery query)
        {
            var get = (GetSettingsQuery)query;
            // An unknown subject returns an empty result, so reads of unset settings fall back to
            // their defaults.
            var found = Stored.TryGetValue(get.SubjectId?.ToString() ?? "", out var r) ? r : new GetSettingsResult();
            return Task.FromResult<IQueryResult>(get.PackOne(found));
        }
    }

    [Fact]
    public async Task UserSettingsGoUnderTheSubjectAndGlobalOnesUnderNone()
    {
        var user = Guid.NewGuid();
        var engine = new SettingsEngine();
        var service = new SettingService(engine, new SignedIn(user));

        var from = new SettingsLeistungFrom { Date = new LocalDate(2024, 1, 15) };
        Assert.True(await service.SetSetting(SettingDefinitionProvider.SettingFrom, from));
        await service.SetSetting(SettingDefinitionProvider.ContributionsSettingsDef, new ContributionsSettings { ExportPath = "exports" });

        // The first setting is user-scoped, so its command carries the signed-in user's id.
        Assert.Equal(user.ToUidEx(), engine.Commands[0].SubjectId);
        Assert.Equal(["FensavioConnectViewModel_Leistung_From"], engine.Commands[0].Values.Keys);
        // The contributions setting is global, so its command has no subject and lands under the
        // empty key.
        Assert.Null(engine.Commands[1].SubjectId);
        Assert.Equal(["ContributionsSettings"], engine.Commands[1].Values.Keys);

        // A second service instance makes the reads below go through the engine's stored results.
        var fresh = new SettingService(engine, new SignedIn(user));
        Assert.Equal(from, await fresh.GetSetting(SettingDefinitionProvider.SettingFrom));
        Assert.Equal("exports", (await fresh.GetSetting(SettingDefinitionProvider.ContributionsSettingsDef)).ExportPath);
        // SettingFrom40 was never written, so a default instance is expected, compared by value.
        Assert.Equal(new SettingsLeistungFrom40(), await fresh.GetSetting(SettingDefinitionProvider.SettingFrom40));
    }

    [Fact]
    public async Task TextValuesAreWrittenOnlyWhenTheyChange()
    {
        var engine = new SettingsEngine();
        // A provider built without a subject reads and writes under the empty key.
        var provider = new DbSettingsProvider(engine);

        // Nothing is stored yet, so the value reads as string.Empty.
        Assert.Equal(string.Empty, await provider.GetValue("view"));
        await provider.SetSettings("view", "3tage");
        await provider.SetSettings("view", "3tage");
        await provider.SetSettings("other", "");
        await provider.SetSettings("view", "woche");

        // Only two commands are sent: "3tage" once, and "woche". The repeated "3tage" matches the
        // current value, and "" for "other" matches the empty default.
        Assert.Equal(2, engine.Commands.Count);
        // Values travel as protobuf ByteStrings and are read back as UTF-8 text.
        Assert.Equal("3tage", engine.Commands[0].Values["view"].ToStringUtf8());
        Assert.Equal("woche", await new DbSettingsProvider(engine).GetValue("view"));

        // a subject's provider writes under that subject
        var subject = Uid.NewGuid();
        // This provider writes under the subject's id instead of the empty key.
        await new DbSettingsProvider(engine, subject).SetSettings("view", "tag");
        Assert.Equal(subject, engine.Commands[^1].SubjectId);
        Assert.Equal("tag", await new DbSettingsProvider(engine, subject).GetValue("view"));
    }
}
