/*
 * Builds command results. Success means no error flag and an empty or null message, and FromTask
 * turns a task's state into a result without waiting on it.
 */
namespace Telbezo.Data.Cqrs;

using System.Threading.Tasks;
using Telbezo.Common;

public sealed partial class CommandResult : ICmdResult
{
    public bool IsSuccess => !IsError && string.IsNullOrEmpty(ErrorMessage);

    public static CommandResult CreateError(Exception e) => CreateError(e.GetMsg());

    public static CommandResult CreateError(string errorMessage) => new()
    {
        IsError = true,
        ErrorMessage = errorMessage ?? string.Empty,
    };

    public static CommandResult CreateSuccess() => new();

    public static CommandResult FromTask(Task<CommandResult> task)
    {
        if (task == null)
        {
            return CreateError("null");
        }

        if (task.IsFaulted)
        {
            return CreateError(task.Exception!);
        }

        if (task.IsCanceled)
        {
            return CreateError("Cancelled");
        }

        // A task that is still running becomes an error here, so Result below is only read from a
        // finished task and never blocks.
        if (!task.IsCompleted)
        {
            return CreateError("!IsCompleted");
        }

        return task.Result;
    }
}
