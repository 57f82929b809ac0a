/*
 * Builds a one-line label for a subject by looking up its name, birthdate and street address and
 * joining whichever parts are present. The three lookups come from a factory once, at
 * construction, and are reused on every call.
 */
using System.Linq;
using Telbezo.Data.Adm;
using Telbezo.Data.InformationProvider;
using Telbezo.Utils;
using System.Threading.Tasks;

namespace Telbezo.Data.Scopes.Care;

public class DocumentationListNameProvider
{
    private readonly IInformationProvider<string, Uid>? _subjectNameProvider;
    private readonly IInformationProvider<LocalDate?, Uid>? _subjectBirthdateProvider;
    private readonly IInformationProvider<Address, Uid>? _subjectAddressProvider;

    /// <summary>
    /// A null factory leaves all three providers null, so GetName needs an instance built with a
    /// non-null factory.
    /// </summary>
    public DocumentationListNameProvider(IInformationProviderFactory? informationProviderFactory)
    {
        _subjectNameProvider = informationProviderFactory?.OfName();
        _subjectBirthdateProvider = informationProviderFactory?.OfBirthdate();
        _subjectAddressProvider = informationProviderFactory?.OfAddress();
    }

    public async Task<string> GetName(Uid subjectId)
    {
        // The lookups run one after another in this order: birthdate, address, then name.
        var birthdate = await _subjectBirthdateProvider!.GetAsync(subjectId);
        var address = await _subjectAddressProvider!.GetAsync(subjectId);
        var name = await _subjectNameProvider!.GetAsync(subjectId);

        // Null or empty parts are dropped before joining, so a missing birthdate yields "name,
        // street" with no empty slot between commas.
        return string.Join(", ", new[] { name, birthdate?.ToString("dd.MM.yyyy"), address?.Street }.Where(s => !string.IsNullOrEmpty(s)));
    }
}
