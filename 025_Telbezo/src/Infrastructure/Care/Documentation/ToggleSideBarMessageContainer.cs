/*
 * A documentation container that holds no messages and returns fixed neutral values for date,
 * span, keyword, sign code and cause, so it can sit among real containers while only forwarding
 * two toggle actions.
 */
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.Care.Signing;

namespace Telbezo.Infrastructure.Care.Documentation;

public class ToggleSideBarMessageContainer : DocumentationMessageContainer
{
    public ToggleSideBarMessageContainer(Action toggleStandardTasks, Action togglePlanTasks)
    {
        _toggleStandardTasks = toggleStandardTasks;
        _togglePlanTasks = togglePlanTasks;
    }

    public override string Keyword => string.Empty;
    public override LocalDate Date => LocalDate.MinValue;
    public override TimeSpan Span => TimeSpan.Zero;
    public override SignCode SignCode => SignCode.None;
    public override Cause Cause => Cause.Additional;

    public override IEnumerable<IDocumentationMessage> GetDocumentationMessages()
    {
        yield break;
    }

    readonly Action? _toggleStandardTasks;
    readonly Action? _togglePlanTasks;

    /// <summary>
    /// Either callback may be null, and the toggle then does nothing.
    /// </summary>
    public void ToggleStandardTasks() => _toggleStandardTasks?.Invoke();
    public void TogglePlanTasks() => _togglePlanTasks?.Invoke();
}
