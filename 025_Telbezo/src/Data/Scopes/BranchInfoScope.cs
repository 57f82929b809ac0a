/*
 * Resolves the signed-in principal's tenant and base branch and loads their tenant name, branch
 * name, child names, group names and address text. The constructor sets every text and array
 * property to an empty value, so readers see empty data until SetBranch has been awaited.
 */
using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Data.Adm;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Org;
using Telbezo.Data.Read;

namespace Telbezo.Data.Scopes;

public class BranchInfoScope
{
	public BranchInfoScope( ICmdQryEngine cmdQryEngine, 
		IAuthenticationContext authenticationContext )
	{
		_cmdQryEngine = cmdQryEngine;
		_authenticationContext = authenticationContext;

		AddressText = string.Empty;
		TenantName = string.Empty;
		BranchName = string.Empty;
		Children = Array.Empty<string>();
		Groups = Array.Empty<string>();
	}

	public Uid BranchId { get; private set; }

	public Uid TenantId { get; private set; }

	public string AddressText { get; set; }

	public string TenantName { get; set; }

	public string BranchName { get; set; }

	public string[] Children { get; set; }

	public string[] Groups { get; set; }

	public async Task SetBranch()
	{
		var principal = await _authenticationContext.GetPrincipal();
		// The principal's branch id is reduced to its base branch id, so all four lookups below
		// key on the base branch.
		BranchId = BranchHelper.GetBranchBaseId( principal.BranchId ).ToUidEx();
		TenantId = principal.TenantId.ToUidEx();

		var doa = new DataObjectAccess( _cmdQryEngine );

		var t = await doa.GetDataObjectRepository<Tenant>().GetDataObject( TenantId );
		var bt = await doa.GetDataObjectRepository<Branch>().GetDataObject( BranchId );
		var bgts = await doa.GetDataObjectRepository<BranchGroup>().GetDataObjects( BranchId );
		var b = await doa.GetDataObjectRepository<Address>().GetDataObject( BranchId );

		// With no address record, AddressText becomes null rather than empty.
		AddressText = b?.GetAddressText();

		// A missing record leaves the earlier value in place, which on the first call is the
		// constructor's empty value.
		if( t is not null )
		{
			TenantName = t.Name;
		}

		if( bt is not null )
		{
			BranchName = bt.Name;
			Children = bt.Children.Select(x => x.Name).ToArray();
		}

		if( bgts is not null )
		{
			// Group names of every branch-group record are flattened in record order, and
			// duplicates are kept.
			Groups = bgts.SelectMany( x=> x.Groups).Select(x => x.Name).ToArray();
		}
	}

	private readonly ICmdQryEngine _cmdQryEngine;
	private readonly IAuthenticationContext _authenticationContext;
}
