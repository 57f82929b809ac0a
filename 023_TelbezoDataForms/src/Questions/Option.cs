namespace Telbezo.Data.Forms.Questions;

/// <summary>
/// One answer option of a question or question group; Id is the stored answer value and Score its
/// points (null: the option scores nothing). A cover option is exclusive: once a normal option is
/// chosen it is blocked, and it blocks them in turn. A persistent option is never blocked; a
/// note-only option is chosen by writing its note.
/// </summary>
public sealed record Option
{
    public Option(int id, string display, int? score = null, bool isCover = false, bool isPersistent = false, bool isNoteOnly = false)
    {
        Id = id;
        Display = display;
        Score = score;
        Exclusive = isCover;
        Persistent = isPersistent;
        NoteOnly = isNoteOnly;
    }

    public int Id { get; }
    public string Display { get; }
    public int? Score { get; }
    public bool Exclusive { get; }
    public bool Persistent { get; }
    public bool NoteOnly { get; }
}

/// <summary>
/// An option as offered to a view: Key is what is stored, Value what is shown.
/// </summary>
public sealed record SelectItem(string Key, string Value, int? Score = null);
