using Caliburn.Micro;

namespace Telbezo.AppUpdate;

/// <summary>
/// What an update strategy asks or tells the user: a message about the application (its update
/// address), optionally an action button and a cancel button, and the progress of a running update.
/// </summary>
public class UserInteractionViewModel : PropertyChangedBase
{
    private readonly System.Action? _actionTask;
    private readonly System.Action? _cancelTask;
    private int _progress;

    public UserInteractionViewModel(string app, string message, string? actionText, System.Action? actionTask, System.Action? cancelTask)
    {
        App = app;
        Message = message;
        ActionText = actionText;
        _actionTask = actionTask;
        _cancelTask = cancelTask;
    }

    public string App { get; }

    public string Message { get; }

    public string? ActionText { get; }

    public int Progress
    {
        get => _progress;
        set => Set(ref _progress, value);
    }

    public bool CanAction => _actionTask != null;

    public bool CanCancel => _cancelTask != null;

    public void Action() => _actionTask?.Invoke();

    public void Cancel() => _cancelTask?.Invoke();
}
