namespace Telbezo.Common;

/// <summary>
/// Awaiting tasks whose failure must not reach the caller (fire-and-forget handlers, updates).
/// </summary>
public static class TaskErrorExtensions
{
    /// <summary>
    /// Awaits the task; a failure goes to onError, and is logged unless onError returns true.
    /// </summary>
    public static async Task HandleErrors(this Task task, Func<Exception, bool>? onError = null)
    {
        try
        {
            await task;
        }
        catch (Exception e)
        {
            if (!(onError?.Invoke(e) ?? false))
            {
                typeof(TaskErrorExtensions).Log().Error(e);
            }
        }
    }

    /// <summary>
    /// As above; a failed task gives default(T).
    /// </summary>
    public static async Task<T?> HandleErrors<T>(this Task<T> task, Func<Exception, bool>? onError = null)
    {
        try
        {
            return await task;
        }
        catch (Exception e)
        {
            if (!(onError?.Invoke(e) ?? false))
            {
                typeof(TaskErrorExtensions).Log().Error(e);
            }

            return default;
        }
    }

    /// <summary>
    /// The message of a failed task's exception; empty when it did not fail.
    /// </summary>
    public static string GetErrorMsg(this Task task) => task.Exception?.GetMsg() ?? string.Empty;

    /// <summary>
    /// True once the task has run to completion without failing or being cancelled.
    /// </summary>
    public static bool IsSuccess(this Task task) => task.IsCompletedSuccessfully;
}
