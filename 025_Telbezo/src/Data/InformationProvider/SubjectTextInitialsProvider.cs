using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Subjects;

namespace Telbezo.Data.InformationProvider
{
    /// <inheritdoc />
    /// <summary>
    /// Информационный провайдер для текстового представления быстрого наименования субъекта (инициалов)
    /// </summary>
    public class SubjectTextInitialsProvider(ICmdQryEngine qryEngine)
        : InformationProviderAsyncBase<string>(qryEngine, ids => new SubjectTextInitialsQuery(ids))
    {
    }
}
