/*
 * Lets the user edit the Vmgr data object of one subject: StartEditBySubjectId loads or creates
 * it, fills the tenant choices, and shows the account name for the stored member number. If no
 * tenant is stored, one is picked from the list or guessed from the subject's address city.
 * Writing a text into MitgliedName starts an account search by name within the current tenant.
 * SetAccount then copies the chosen account's id into MitgliedNr and clears the result list.
 * StartEditBySubjectId has to run before the other properties are used, because they read Vmgr
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Caliburn.Micro;
using Telbezo.Data;
using Telbezo.Data.Cqrs.Connect;
using Telbezo.Data.DataObject;
using Telbezo.Data.Sewobe;
using Telbezo.Data.UnitOfWork;
using Telbezo.Infrastructure;
using Telbezo.Common;

using Telbezo.Data.Cqrs;
using Telbezo.Data.Read;
using Telbezo.Data.Adm;
using Telbezo.Data.Cqrs.Vmgr;
using static Telbezo.Data.Kpv.Contributions;

namespace Telbezo.Module.Administration.VereinsManager;

public class ConnectEditViewModel : ScreenTD, IDataObjectEditBySubjectIdVM
{
  private readonly IUnitOfWorkManager _uowManager;
  private readonly ICmdQryEngine _cmdQryEngine;
  private readonly VmgrTenantProvider _vmgrTenantProvider;
  private Uid _subjectId;

  private string _infoVmgr;
  private string _infoMitgliedNr;
  private string _infoMitgliedName;
  private string _info;
  private Account[] _accounts;
  private string[] _origins;

  private Task _autoLinkTask;
  private Vmgr _vmgr;

  public ConnectEditViewModel(IUnitOfWorkManager uowManager,
      ICmdQryEngine cmdQryEngine, VmgrTenantProvider vmgrTenantProvider)
  {
    _uowManager = uowManager;
    _cmdQryEngine = cmdQryEngine;
    _vmgrTenantProvider = vmgrTenantProvider;
  }

  public Vmgr Vmgr
  {
    get { return _vmgr; }
    private set { SetProperty(ref _vmgr, value); }
  }

  public int? MitgliedNr
  {
    get
    {
      // Zero stands for "no member", so the binding gets null and shows an empty field; the setter
      // turns null back into 0.
      if (Vmgr.MitgliedNr == 0)
      {
        return null;
      }
      else
      {
        return Vmgr.MitgliedNr;
      }
    }
    set
    {
      Vmgr.MitgliedNr = value ?? 0;
      NotifyOfPropertyChange(() => MitgliedNr);

      // The lookup is started without waiting for it, so InfoMitgliedNr changes after the setter
      // has returned.
      SetInfosMitglied();
    }
  }

  public string MitgliedName
  {
    get
    {
      // Nothing is stored here; a write only starts a search, and reading always gives an empty
      // text.
      return string.Empty;
    }
    set
    {
      FindAccounts(value);
    }
  }


  public string Tenant
  {
    get { return Vmgr.Tenant; }
    set
    {
      Vmgr.Tenant = value ?? string.Empty;
      // Accounts are queried per tenant, so a member number from the old tenant is cleared.
      Vmgr.MitgliedNr = 0;
      NotifyOfPropertyChange(() => Tenant);
      NotifyOfPropertyChange(() => MitgliedNr);
    }
  }

  public string InfoVmgr
  {
    get { return _infoVmgr; }
    set { SetProperty(ref _infoVmgr, value); }
  }

  public string InfoMitgliedNr
  {
    get { return _infoMitgliedNr; }
    set { SetProperty(ref _infoMitgliedNr, value); }
  }

  public string InfoMitgliedName
  {
    get { return _infoMitgliedName; }
    set { SetProperty(ref _infoMitgliedName, value); }
  }

  public string Info
  {
    get { return _info; }
    private set { SetProperty(ref _info, value); }
  }

  public Account[] Accounts
  {
    get => _accounts;
    set => SetProperty(ref _accounts, value);
  }

  public string[] Origins
  {
    get => _origins;
    set { SetProperty(ref _origins, value); }
  }


  internal Task AutoLinkTask
  {
    get => _autoLinkTask;
    private set { SetProperty(ref _autoLinkTask, value); }
  }

  public async Task<IEnumerable<IDataObject>> StartEditBySubjectId(IUnitOfWork uow, Uid subjectId)
  {
    _subjectId = subjectId;
    
    Vmgr = await uow.GetDataObjectOrNew<Vmgr>(subjectId);

    InfoMitgliedNr = string.Empty;
    InfoVmgr = string.Empty;
    InfoMitgliedName = string.Empty;
    Info = string.Empty;
    Accounts = null;

    string[] tenants =  await _vmgrTenantProvider.GetTenants();

    // With several tenants an empty entry goes first so "no tenant" can be chosen, e.g. {"a","b"}
    // gives {"", "a", "b"}; Union also drops duplicates.
    var newOrigins = (tenants.Length > 1) ? new string[] { "" }.Union(tenants) : tenants;
    Origins = newOrigins.ToArray();

    if (String.IsNullOrEmpty(Vmgr.Tenant))
    {
      // A single entry means exactly one tenant, so it is assigned directly; with no tenants the
      // value stays empty.
      if (Origins.Length == 1)
      {
        Vmgr.Tenant = Origins[0];
      }
      else if (Origins.Length > 1)
      {
        await AutoSetTenant();
      }
    }

    await SetInfosMitglied();

    return [Vmgr];
  }

  private async Task AutoSetTenant()
  {
    // A missing address or city gives an empty text, and the tenant is left unchanged.
    string? city = (await GetCity())?.ToLower();
    if (String.IsNullOrEmpty(city))
    {
      return;
    }

    // Umlauts are spelled out so the city can match tenant names written with ae, oe and ue.
    city = city.Replace("ä", "ae").Replace("ö", "oe").Replace("ü", "ue");

    string foundTenant = Origins.Where(x => string.Equals(city, x, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
    if (String.IsNullOrEmpty(foundTenant))
    {
      // Fallback: the first tenant that contains the lowercased city. This check is
      // case-sensitive.
      foundTenant = Origins.Where(x => !String.IsNullOrEmpty(x) && x.Contains(city)).FirstOrDefault();
    }

    if (!String.IsNullOrEmpty(foundTenant))
    {
      // Assigned through the property, which also resets MitgliedNr and notifies both bindings.
      Tenant = foundTenant;
    }
    else if (Origins.Contains("vorderland"))
    {
      Tenant = "vorderland";
    }
  }

  private async Task<string> GetCity()
  {
    Address address = (await _uowManager.DoA.GetDataObjectRepository<Address>().GetDataObject(_subjectId));
    return address?.City ?? string.Empty;
  }

  public void SetAccount(Account account)
  {
    // A null account leaves MitgliedNr at 0.
    MitgliedNr = account?.AccountId;
    Accounts = null;
  }

  private async Task SetInfosMitglied()
  {
    using (StatusWatch.SetBusy("SetInfosMitglied"))
    {
      // This special id gets a fixed label and no account query.
      if (Vmgr.MitgliedNr == Constants.IgnoreDebitorId)
      {
        InfoMitgliedNr = "keine Verrechnung";
        return;
      }

      if (Vmgr.MitgliedNr == 0)
      {
        InfoMitgliedNr = string.Empty;
        return;
      }

      var query = new AccountQuery() { Tenant = Tenant ?? string.Empty };
      query.AccountIds.Add(Vmgr.MitgliedNr);

      // If no account is found, InfoMitgliedNr keeps its earlier text.
      var account = (await _cmdQryEngine.QueryEx<Account>(query))?.FirstOrDefault();
      if (account != null)
      {
        InfoMitgliedNr = account.Name ?? "";
      }
    }
  }

  private async Task FindAccounts(string name)
  {
    using (StatusWatch.SetBusy("FindAccounts"))
    {
      if (String.IsNullOrEmpty(name))
      {
        return;
      }

      name = name.Trim();

      string info;
      // Input shorter than three characters after trimming is not searched, and the earlier
      // Accounts stay.
      if (name.Length < 3)
      {
        info = "Die Eingabe ist zu kurz.";
      }
      else
      {
        var query = new AccountByNameQuery() { Name = name, Tenant = Tenant ?? string.Empty };
        Accounts = await _cmdQryEngine.QueryEx<Account>(query);
        // A null result counts as "no message"; only an empty, non-null result shows the "not
        // found" text.
        info = (Accounts?.Any() ?? true) ? string.Empty : "Keine Einträge gefunden.";
      }

      InfoMitgliedName = info;
      // Makes the view re-read the getter, which is always empty, so the search box is cleared.
      NotifyOfPropertyChange(() => MitgliedName);
    }
  }
}
