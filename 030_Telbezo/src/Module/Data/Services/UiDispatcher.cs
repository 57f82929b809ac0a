/*
 * A subclass sets the static instance; Singleton returns it, or null until set.
 */
using System.Diagnostics.CodeAnalysis;

namespace Telbezo.Module.Data.Services;

public abstract class UiDispatcher
{
    protected static UiDispatcher instance;

    public static UiDispatcher Singleton => instance;

    public abstract Task Invoke(Func<Task> h);
}
