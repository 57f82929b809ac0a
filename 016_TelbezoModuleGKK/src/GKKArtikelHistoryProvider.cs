using System.Linq;
using System.Threading.Tasks;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Gkk;
using Telbezo.Data.Read;
using Telbezo.Infrastructure.GKK;

namespace Telbezo.Module.GKK;

/// <summary>
/// The articles a client was ordered within the last year, once per article number and sorted by
/// it (the "history" source of the order dialog).
/// </summary>
public class GKKArtikelHistoryProvider(ICmdQryEngine cmdQryEngine)
{
    public async Task<GKKArtikel[]> GetArticles(Uid subjectId) =>
        (await new DataObjectAccess(cmdQryEngine).GetDataObjectRepository<GKKBestellung>().GetDataObjects(subjectId, LocalDate.Today.AddYears(-1), null))
        .SelectMany(x => x.Artikel)
        .GroupBy(x => x.Nr)
        .OrderBy(x => x.Key)
        .Select(x => x.First())
        .Select(x => new GKKArtikel { Artikelnr = x.Nr, Name = x.Bezeichnung, Inhalt = x.Einheit })
        .ToArray();
}
