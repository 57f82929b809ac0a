/*
 * Each call picks a DbSettingsProvider, created on first use and then cached: one per subject id
 * for User settings, one shared for every other setting type. The subject is read from the current
 * principal on every call, so a different sign-in gets its own cached provider.
 */
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.DataObject;
using Telbezo.Data.Setting;
using Telbezo.Data.Settings;

namespace Telbezo.Infrastructure;

/// <summary>
/// Reads and writes settings through the settings store: User settings under the signed-in
/// subject, the others for the whole tenant.
/// </summary>
public class SettingService : ISettingService
{
    private readonly ICmdQryEngine _cmdQryEngine;
    private readonly IAuthenticationContext _authenticationContext;
    /// <summary>
    /// Entries are never removed; a provider lives as long as this service.
    /// </summary>
    private readonly Dictionary<Uid, DbSettingsProvider> _subjectProviders = new();
    private DbSettingsProvider? _globalProvider;

    public SettingService(ICmdQryEngine cmdQryEngine, IAuthenticationContext authenticationContext)
    {
        _cmdQryEngine = cmdQryEngine;
        _authenticationContext = authenticationContext;
    }

    public async Task<T> GetSetting<T>(ISettingDef<T> settingDef) where T : class, IDataObject, new()
    {
        var provider = await GetProvider(settingDef.SettingType);
        return await provider.GetSettings<T>(settingDef.Name);
    }

    public async Task<bool> SetSetting<T>(ISettingDef<T> setting, T value) where T : class, IDataObject, new()
    {
        var provider = await GetProvider(setting.SettingType);
        await provider.SetSettings(setting.Name, value);
        // True whenever SetSettings completes; a failure shows only as an exception.
        return true;
    }

    private async Task<IDbSettingsProvider> GetProvider(SettingType settingType)
    {
        if (settingType == SettingType.User)
        {
            var subjectId = (await _authenticationContext.GetPrincipal())?.GetSubjectId();
            // With no principal or no subject id, a User setting falls through to the tenant-wide
            // provider and is read or written without a subject.
            if (subjectId != null)
            {
                if (!_subjectProviders.TryGetValue(subjectId, out var provider))
                {
                    provider = new DbSettingsProvider(_cmdQryEngine, subjectId);
                    _subjectProviders.Add(subjectId, provider);
                }
                return provider;
            }
        }
        return _globalProvider ??= new DbSettingsProvider(_cmdQryEngine);
    }
}
