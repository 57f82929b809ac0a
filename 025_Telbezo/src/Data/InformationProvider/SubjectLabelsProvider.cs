using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Subjects;

namespace Telbezo.Data.InformationProvider
{
    /// <inheritdoc />
    /// <summary>
    /// Информационный провайдер, предоставляющий ярлыки субъекта
    /// </summary>
    public class SubjectLabelsProvider(ICmdQryEngine qryEngine)
        : InformationProviderAsyncBase<string>(qryEngine, ids => new SubjectLabelsQuery(ids))
    {
    }
}
