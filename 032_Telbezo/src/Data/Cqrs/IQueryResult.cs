/*
 * Outcome of a query: a success flag plus an error message.
 */
namespace Telbezo.Data.Cqrs
{
    public interface IQueryResult
    {
        string ErrorMessage { get; }
        bool IsSuccess { get; }
    }
}
