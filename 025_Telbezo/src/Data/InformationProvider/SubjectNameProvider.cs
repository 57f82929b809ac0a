using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Subjects;

namespace Telbezo.Data.InformationProvider
{
    /// <inheritdoc />
    /// <summary>
    /// Информационный провайдер для наименования субъекта
    /// </summary>
    public class SubjectNameProvider(ICmdQryEngine qryEngine)
        : InformationProviderAsyncBase<string>(qryEngine, ids => new SubjectNameQuery(ids))
    {
    }
}
