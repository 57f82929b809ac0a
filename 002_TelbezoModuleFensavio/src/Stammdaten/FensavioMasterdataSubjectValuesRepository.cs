/*
 * Resolves the subject values Sv, SvNummer and SvName by loading the subject's FensavioStammdaten
 * record through the command/query engine and reading its insurance fields. IsResponsible tells
 * callers which names this repository answers, and GetValueAsync returns null when no record
 * exists or the name is not one of the three.
 */
using System.Threading.Tasks;
using Telbezo.Data;
using Telbezo.Data.Fensavio;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Read;
using Telbezo.Data.SubjectValue;

namespace Telbezo.Module.Fensavio.Stammdaten;

/// <summary>
/// Answers insurance subject values (Sv, SvNummer, SvName) from a client's Fensavio master data.
/// </summary>
public class FensavioMasterdataSubjectValuesRepository : ISubjectValueRepository
{
    private readonly ICmdQryEngine _cmdQryEngine;

    public FensavioMasterdataSubjectValuesRepository(ICmdQryEngine cmdQryEngine)
    {
        _cmdQryEngine = cmdQryEngine;
    }

    /// <summary>
    /// Exact, case-sensitive comparison against the three names; any other name, including null,
    /// returns false.
    /// </summary>
    public bool IsResponsible(string name)
    {
        return name == SubjectValueRepositoryNames.Sv
               || name == SubjectValueRepositoryNames.SvNummer
               || name == SubjectValueRepositoryNames.SvName;
    }

    public async Task<object> GetValueAsync(Uid subjectId, string name)
    {
        object result = null;
        var repo = new DataObjectAccess(_cmdQryEngine).GetDataObjectRepository<FensavioStammdaten>();
        var opk = await repo.GetDataObject(subjectId);
        if (opk is null)
            return result;
        if (name == SubjectValueRepositoryNames.Sv)
        {
            result = opk.Versicherung;
        }
        else if (name == SubjectValueRepositoryNames.SvNummer)
        {
            result = opk.VersicherungsNummer;
        }
        else if (name == SubjectValueRepositoryNames.SvName)
        {
            // SvName yields the name VersicherungenProvider maps from the stored Versicherung
            // value, not the raw value itself.
            result = VersicherungenProvider.GetName(opk.Versicherung);
        }

        return result;
    }
}
