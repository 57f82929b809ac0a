using System.Collections.Generic;
using System.Threading.Tasks;
using Telbezo.Data.Care.Signing;
using Telbezo.Data.UnitOfWork;

namespace Telbezo.Data.Services;

/// <summary>
/// Pairs an IDataObjectEditContext with an async call that processes a batch of documentation
/// messages.
/// </summary>
public interface IDocumentationUoW
{
    IDataObjectEditContext DoE { get; }

    Task ProcessMessages(IEnumerable<IDocumentationMessage> messages);
}
