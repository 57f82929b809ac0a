/*
 * Loads the tenant list for Vmgr once with GetOriginsQuery and caches it for all callers. An async
 * lock with a second check inside makes concurrent first calls run the query only once.
 */
using System;
using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Connect;
using Telbezo.Utils;

namespace Telbezo.Module.Administration.VereinsManager;

public class VmgrTenantProvider
{
  private readonly ICmdQryEngine _cmdQryEngine;
  private readonly AsyncLock _lock = new();
  private string[] _vmgrTenants;

  public VmgrTenantProvider(ICmdQryEngine engine)
  {
    _cmdQryEngine = engine;
  }

  /// <summary>
  /// Return tenants for Vmgr or empty array.
  /// </summary>
  /// <returns>never null</returns>
  public async Task<string[]> GetTenants()
  {
    await EnsureOrigins();
    // If the query returned null, the cache stays null, so the next call queries again.
    return _vmgrTenants ?? Array.Empty<string>();
  }

  private async Task EnsureOrigins()
  {
    // Fast path: once the list is loaded, no lock is taken.
    if (_vmgrTenants != null)
    {
      return;
    }

    using (await _lock.LockAsync())
    {
      // prüfen, da vorher gelockt worden sein könnte
      if (_vmgrTenants != null)
      {
        return;
      }

      var query = new GetOriginsQuery();
      _vmgrTenants = await _cmdQryEngine.QueryEx<string>(query);
      if (_vmgrTenants is null)
      {
        this.Log().Warn("_vmgrTenants == null");
      }
    }
  }
}
