/*
 * Loads a subject's Personenstammblatt for one date, gated by the SeeCare permission. SetSubjectId
 * clears the previous name and record and stores the id and date. It returns early for an empty id
 * or a refused permission, leaving Name and the record null. Otherwise it fetches the display name
 * from the name information provider and the record through DataObjectAccess, then passes the
 * record to SetData.
 */
using Microsoft.Extensions.Logging;
using System.Threading.Tasks;

using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Data.Adm;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Read;

namespace Telbezo.Data.Scopes;

public class PersonenstammblattScope
{
    private readonly ICmdQryEngine         _cmdQryEngine;
    private readonly IContextPolicyClient? _policyClient;
    private readonly ILogger<PersonenstammblattScope>? _logger;
    private readonly IInformationProvider<string, Uid> _subjectNameProvider;

    public PersonenstammblattScope(ICmdQryEngine cmdQryEngine,
                                   IContextPolicyClient? policyClient,
                                   IInformationProviderFactory informationProviderFactory,
                                   ILogger<PersonenstammblattScope>? logger)
    {
        this._cmdQryEngine      = cmdQryEngine;
        this._policyClient = policyClient;
        _logger = logger;
        // The name provider comes from the factory's OfName() and is only used in SetSubjectId.
        this._subjectNameProvider = informationProviderFactory?.OfName()!;
    }

    public Uid? SubjectId { get; private set; }
    public LocalDate? Date { get; private set; }
    public Personenstammblatt? Personenstammblatt { get; private set; }

    public string? Name { get; private set; }

    public async Task<object> SetSubjectId(Uid id, LocalDate date)
    {
	    _logger?.LogDebug("PersonenstammblattScope: SetSubjectId");
	    Name      = null;
	    Personenstammblatt = null;
        SubjectId = id;
        Date = date;
        if (id.IsNullOrEmpty())
        {
            return this;
        }
        // A missing policy client counts as allowed; only a client that refuses SeeCare stops
        // loading.
        if (this._policyClient != null && !await this._policyClient.HasPermission(Permissions.SeeCare))
        {
	        _logger?.LogDebug("No permission for SeeCare");
	        return this;
        }

        this.Name = await _subjectNameProvider.GetAsync(id);

        var data = await new DataObjectAccess(_cmdQryEngine).GetReadOnlyDataObjectBySubjectId<Personenstammblatt>(id, this.Date);
        SetData(data);
        return this;
    }

    /// <summary>
    /// A null record clears Personenstammblatt but keeps the SubjectId stored earlier; a found
    /// record replaces it with the record's own SubjectId.
    /// </summary>
    public void SetData(Personenstammblatt? data)
    {
	    if (data != null)
	    {
		    SubjectId = data.SubjectId;  
	    }
	    this.Personenstammblatt = data;
    }
}
