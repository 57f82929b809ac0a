using Google.Protobuf;
using Telbezo.Data.Medi.Core.Models;
namespace Telbezo.Data.Medi.Cqrs;
public sealed partial class MediQueryResult : Telbezo.Data.Cqrs.IQueryResult
{
    bool Telbezo.Data.Cqrs.IQueryResult.IsSuccess => string.IsNullOrEmpty(this.ErrorMessage);
}
