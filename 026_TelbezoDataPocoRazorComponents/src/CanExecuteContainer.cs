namespace Telbezo.Data.Poco.RazorComponents;

/// <summary>
/// Tells the components below it which commands (by command id, e.g. "EditRNote") they may offer,
/// optionally for one item: a subject, a note.
/// </summary>
public class CanExecuteContainer
{
    private readonly Func<string, object?, bool> _canExecute;

    private CanExecuteContainer(Func<string, object?, bool> canExecute)
    {
        _canExecute = canExecute;
    }

    public static CanExecuteContainer AlwaysTrue { get; } = new((_, _) => true);

    public static CanExecuteContainer AlwaysFalse { get; } = new((_, _) => false);

    public static CanExecuteContainer Delegate(Func<string, bool> canExecute) => new((commandId, _) => canExecute(commandId));

    public static CanExecuteContainer Delegate(Func<string, object?, bool> canExecute) => new(canExecute);

    public bool Invoke(string commandId, object? item = null) => _canExecute(commandId, item);

    /// <summary>The subject (client, employee or branch) a command is asked for.</summary>
    public record Subject(Uid? SubjectId);

    /// <summary>The subject a command is asked for, as the components hold its id.</summary>
    public record Subject2(Guid? SubjectId);
}
