/*
 * Turns a set of subject ids into sorted display names. It prefetches all names, then reads each
 * one synchronously.
 */
using Telbezo.Data.InformationProvider;

namespace Telbezo.Data.Scopes;

public class ClientListScope(IInformationProviderFactory informationProviderFactory)
{
  public string[] Names { get; private set; } = [];

  public string Title { get; set; } = string.Empty;

  public async Task<object> SetSubjectIds(IEnumerable<Uid> subjectIds)
  {
    // A null input gives empty Names, and duplicate ids yield one name each.
    Uid[] ids = subjectIds?.Distinct().ToArray() ?? [];
    // Catch is awaited before GetSync so the synchronous lookups below can read the prefetched
    // names.
    await _subjectNameProvider.Catch(ids);
    Names = [.. ids.Select(x => _subjectNameProvider.GetSync(x)).OrderBy(x => x)];
    return this;
  }

  private readonly IInformationProvider<string, Uid> _subjectNameProvider = informationProviderFactory.OfName();
}
