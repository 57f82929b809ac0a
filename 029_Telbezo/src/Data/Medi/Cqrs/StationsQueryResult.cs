/*
 * Stations query succeeds through the interface whenever ErrorMessage is null or empty.
 */
using Google.Protobuf;
namespace Telbezo.Data.Medi.Cqrs;
public sealed partial class StationsQueryResult : Telbezo.Data.Cqrs.IQueryResult
{
    bool Telbezo.Data.Cqrs.IQueryResult.IsSuccess => string.IsNullOrEmpty(this.ErrorMessage);
}
