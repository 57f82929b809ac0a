using System.Collections.ObjectModel;
using Caliburn.Micro;
using Telbezo.Data;
using Telbezo.Data.Cqrs.Engagements;

namespace Telbezo.Module.Care.Engagements;

/// <summary>
/// A row of the subjects-of-engagements grid: a subject with one cell per shown day.
/// </summary>
public class SoEngSubject
{
    public Uid SubjectId { get; set; }
    public string Name { get; set; }
    public SoEngItem[] Items { get; set; } = [];
}

/// <summary>
/// A day cell of a subject: its engagements (in the order given) and its notes.
/// </summary>
public class SoEngItem(Uid subjectId, DateTime date) : PropertyChangedBase
{
    private Uid[] _notes = [];

    public Uid SubjectId { get; } = subjectId;
    public DateTime Date { get; } = date;
    public ObservableCollection<SoEngItemEngagement> Engagements { get; } = [];

    public Uid[] Notes
    {
        get => _notes;
        private set
        {
            _notes = value;
            NotifyOfPropertyChange(() => Notes);
        }
    }

    /// <summary>
    /// Each note once, a repeated one moves to the end.
    /// </summary>
    public void AddNote(Uid noteId)
    {
        if (noteId != null) Notes = [.. Notes.Where(x => x != noteId), noteId];
    }

    public virtual void AddEngagement(SubjectEngagement engagement, bool isAbsent)
    {
        Engagements.Add(SoEngItemEngagement.Create(engagement, isAbsent));
        RaisePropertyChangedEngagements();
    }

    public virtual void RemoveEngagement(SubjectEngagement engagement)
    {
        foreach (var x in Engagements.Where(x => x.Id == engagement.Id).ToArray())
            Engagements.Remove(x);
        RaisePropertyChangedEngagements();
    }

    public void RaisePropertyChangedEngagements() => NotifyOfPropertyChange(() => Engagements);
}

/// <summary>
/// A day cell that also shows the minutes its engagements take (setting ShowSpans).
/// </summary>
public class SoEngItemWithSpan(Uid subjectId, DateTime date) : SoEngItem(subjectId, date)
{
    public int Span => Engagements.Sum(x => x.Span);

    public override void AddEngagement(SubjectEngagement engagement, bool isAbsent)
    {
        base.AddEngagement(engagement, isAbsent);
        NotifyOfPropertyChange(() => Span);
    }

    public override void RemoveEngagement(SubjectEngagement engagement)
    {
        base.RemoveEngagement(engagement);
        NotifyOfPropertyChange(() => Span);
    }
}

/// <summary>
/// One engagement in a day cell: the subject is engaged at EngagedAtSubjectId on Date.
/// </summary>
public record SoEngItemEngagement(int Id, Uid SubjectId, Uid EngagedAtSubjectId, Uid EntryById, LocalDate Date,
    int ContextId, int Sort, string Note, string Timing, int Span, bool IsAbsent)
{
    public static SoEngItemEngagement Create(SubjectEngagement e, bool isAbsent) =>
        new(e.Id, e.SubjectId, e.EngagedAtSubjectId, e.EntryById, e.Date, e.ContextId, e.Sort, e.Note, e.Timing, e.Span, isAbsent);
}
