/*
 * Outcome of a command: a success flag plus an error message.
 */
namespace Telbezo.Data.Cqrs
{
    public interface ICmdResult
    {
        bool IsSuccess { get; }
        string ErrorMessage { get; }
    }
}
