/*
 * Holds the absence records and display name for one subject as of one date. SetSubjectId clears
 * the previous state, then reloads both values. Entries filters and sorts the loaded records for
 * display.
 */
using Telbezo.Data.Adm;
using Telbezo.Data.Cqrs;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Read;

namespace Telbezo.Data.Scopes;

public class AbsencesScope(ICmdQryEngine cmdQryEngine, IInformationProviderFactory informationProviderFactory)
{
  public Uid SubjectId { get; private set; }

  public LocalDate Date { get; private set; }

  public Absences Absences { get; private set; }

  public string Name { get; private set; }

  public IEnumerable<AbsencesEntry> Entries
  {
    get
    {
      if (Absences == null)
      {
        return [];
      }

      // Keeps open-ended entries and those ending no earlier than two calendar years back (in
      // 2025, an entry ending in 2023 stays and one ending in 2022 is dropped). Sorts newest From
      // first, then later To, then Keyword ascending.
      return Absences.Entries.Where(x => x.To == null || x.To.Year >= DateTime.Today.Year - 2).OrderByDescending(x => x.From).ThenByDescending(x => x.To).ThenBy(x => x.Keyword);
    }
  }

  public async Task<object> SetSubjectId(Uid subjectId, LocalDate date)
  {
    // Clearing first means an empty id leaves no data from the previous subject behind.
    Name = null;
    Absences = null;
    SubjectId = subjectId;
    Date = date;

    if (!UidExtensions.IsNullOrEmpty(subjectId))
    {
      Absences = await new DataObjectAccess(_cmdQryEngine).GetReadOnlyDataObjectBySubjectId<Absences>(subjectId, Date);
      // The provider is null when the factory was null (see the ?. below), so Name stays null.
      Name = _subjectNameProvider == null ? null : await _subjectNameProvider.GetAsync(subjectId);
    }

    return this;
  }

  private readonly IInformationProvider<string, Uid> _subjectNameProvider = informationProviderFactory?.OfName();
  private readonly ICmdQryEngine _cmdQryEngine = cmdQryEngine;
}
