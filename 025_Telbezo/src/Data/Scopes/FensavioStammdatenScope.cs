/*
 * Loads one subject's FensavioStammdaten record and display name for a date, plus whether the
 * caller may see the Mitgliedsnummer field. SetSubjectId clears the previous record and name and
 * checks the permission. Only for a non-empty id does it then read the record and the name, and it
 * returns the scope itself.
 */
using Telbezo.Common.Session;
using Telbezo.Data.Fensavio;
using Telbezo.Data.Cqrs;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Read;

namespace Telbezo.Data.Scopes;

public class FensavioStammdatenScope
{
	public FensavioStammdatenScope( 
		ICmdQryEngine cmdQryEngine, 
		IInformationProviderFactory? informationProviderFactory,
		IContextPolicyClient policyClient )
	{
		_cmdQryEngine = cmdQryEngine;
		_policyClient = policyClient;

		// A null factory leaves the name provider null.
		_subjectNameProvider = informationProviderFactory?.OfName();
	}

	public Uid SubjectId { get; private set; }

	public LocalDate Date { get; private set; }

	public FensavioStammdaten DataObject { get; set; }

	public string Name { get; private set; }

	public bool IsMitgliedsnummerVisible { get; private set; }

	public async Task<object> SetSubjectId( Uid id, LocalDate date )
	{
		Name = null;
		DataObject = null;
		SubjectId = id;
		Date = date;

		// The permission is checked on every call, even when the id is empty.
		IsMitgliedsnummerVisible = await _policyClient.HasPermission(Permissions.MirgliedsnummerField);

		if ( !id.IsNullOrEmpty())
		{
			var doa = new DataObjectAccess( _cmdQryEngine );

			DataObject = await doa.GetReadOnlyDataObjectBySubjectId<FensavioStammdaten>( SubjectId, Date );
			Name = await _subjectNameProvider.GetAsync(SubjectId);
		}

		return this;
	}

	private readonly ICmdQryEngine _cmdQryEngine;
	private readonly IContextPolicyClient _policyClient;
	private readonly IInformationProvider<string, Uid> _subjectNameProvider;
}
