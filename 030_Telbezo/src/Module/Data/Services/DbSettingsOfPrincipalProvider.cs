using System.Collections.Generic;
using System.Threading.Tasks;
using Google.Protobuf;
using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Settings;

namespace Telbezo.Module.Data.Services;

/// <summary>Automatic switching between the Settings of the active subject.</summary>
public class DbSettingsOfPrincipalProvider : IDbSettingsProvider
{
    private readonly ICmdQryEngine _cmdQryEngine;
    private readonly IAuthenticationContext _authenticationContext;
    private readonly Dictionary<Uid, DbSettingsProvider> _dbSettingsProviders;
    
    /// <summary>
    /// Keeps one settings provider per subject so switching subjects switches settings.
    /// </summary>
    public DbSettingsOfPrincipalProvider(ICmdQryEngine cmdQryEngine, IAuthenticationContext authenticationContext)
    {
        _cmdQryEngine = cmdQryEngine;
        _authenticationContext = authenticationContext;
        _dbSettingsProviders = new Dictionary<Uid, DbSettingsProvider>();
    }

    public async Task<T?> GetSettings<T>(string key) where T : IMessage, new() =>
        await (await GetSettingsProvider())
        .GetSettings<T>(key);

    public async Task<string> GetValue(string key) =>
        await (await GetSettingsProvider())
        .GetValue(key);
        
    public async Task SetSettings(string key, string value) =>
        await (await GetSettingsProvider())
        .SetSettings(key, value);

    public async Task SetSettings<T>(string key, T value) where T : IMessage, new() =>
        await (await GetSettingsProvider())
        .SetSettings(key, value);

    /// <summary>
    /// The principal is read on every call, so a change of subject takes effect on the next access.
    /// Access to the dictionary is locked, so concurrent first access for a subject is safe.
    /// </summary>
    async Task<IDbSettingsProvider> GetSettingsProvider()
    {
        var principal = await _authenticationContext.GetPrincipal();
        var openSubjectUid = principal.GetSubjectId();
        
        lock (_dbSettingsProviders)
        {
            if (!_dbSettingsProviders.ContainsKey(openSubjectUid))
            {
                _dbSettingsProviders.Add(openSubjectUid, new DbSettingsProvider(_cmdQryEngine, openSubjectUid));
            }

            return _dbSettingsProviders[openSubjectUid];
        }
    }
}
