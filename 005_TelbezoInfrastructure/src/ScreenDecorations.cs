using Telbezo.Common.UI;

namespace Telbezo.Infrastructure;

/// <summary>
/// The decorations (toolbar items) a screen offers to the shell; created on first use.
/// </summary>
public class ScreenDecorations
{
    readonly List<IScreenDecoration> _decorations = [];

    /// <summary>
    /// onCreateNewInstance runs only when a new instance is created.
    /// </summary>
    public static ScreenDecorations CreateIfFieldIsNotSet(ref ScreenDecorations field, Action<ScreenDecorations> onCreateNewInstance = null)
    {
        if (field == null)
        {
            field = new ScreenDecorations();
            onCreateNewInstance?.Invoke(field);
        }

        return field;
    }

    public void AddDecorations(params IScreenDecoration[] decorations) => _decorations.AddRange(decorations.Where(x => x != null));

    internal IEnumerable<IScreenDecoration> Items => _decorations;
}

public static class ScreenDecorationsExtensions
{
    /// <summary>
    /// Null while no decoration was added (the field is still unset).
    /// </summary>
    public static IEnumerable<IScreenDecoration> GetDecorations(this ScreenDecorations decorations) => decorations?.Items.ToArray();
}

/// <summary>
/// A named decoration showing content (e.g. a toggle command).
/// </summary>
public class ScreenDecorationBase(string name, object content) : IScreenDecoration
{
    public string Name { get; } = name;
    public object Content { get; } = content;
}

/// <summary>
/// A named decoration that runs a command (e.g. "print").
/// </summary>
public class ScreenDecorationForActionCommand(string name, IActionCommand command) : ScreenDecorationBase(name, command), IScreenDecorationForAction
{
    public object ActionCommand => Content;
}
