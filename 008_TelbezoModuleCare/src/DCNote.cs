/*
 * Keeps the Note string and the inherited Value in step: Note edits are copied into Value once the
 * element is initialized, and each Value change is copied back into Note.
 */
using System.Windows;

namespace Telbezo.Module.Care;

public class DCNote : DCBase
{
    #region Public dependency properties

    public static readonly DependencyProperty NoteProperty = DependencyProperty.Register(
        nameof(Note),
        typeof(string),
        typeof(DCNote),
        new PropertyMetadata(string.Empty, OnNoteChanged));

    #endregion Public dependency properties

    #region Properties

    public string Note
    {
        get => (string)GetValue(NoteProperty);
        set => SetValue(NoteProperty, value);
    }

    #endregion Properties

    static DCNote() => DefaultStyleKeyProperty.OverrideMetadata(
            typeof(DCNote),
            new FrameworkPropertyMetadata(typeof(DCNote)));

    private static void OnNoteChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
    {
        var s = (DCNote)d;

        if (s.IsInitialized)
        {
            s.Value = s.Note;
        }
    }

    /// <summary>
    /// Assigning Note can re-enter OnNoteChanged, which writes the same text back to Value.
    /// </summary>
    protected override void AfterValueChanged() => Note = Value!;
}
