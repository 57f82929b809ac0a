/*
 * Presents a multi-select answer as an observable list of values plus a note, both kept in one
 * QuestionEntry: position 0 holds the values joined by commas, and position 1 holds the note. Each
 * change to Values is applied to the stored text instead of rebuilding that text from the
 * collection.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Telbezo.Data.Forms.Questions;

namespace Telbezo.Data.Forms.Anamneses;

public class QuestionMultiSelectEntry : IQuestionEntry
{
    private readonly QuestionEntry _v;
    public QuestionMultiSelectEntry(IQuestionAnswerSet qaSet, int key)
    {
        _v = new QuestionEntry(qaSet, key);

        var values = _v.ReadString(0).Split(',', StringSplitOptions.RemoveEmptyEntries);

        Values = new ObservableCollection<string>(values);
        Values.CollectionChanged += Values_CollectionChanged;
    }

    public ObservableCollection<string> Values { get; init; }

    public string Note
    {
        get => _v.ReadString(1);
        set => _v.WriteString(value, 1);
    }
    public Question Question => _v.Question;

    private void Values_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        // Starts from the stored values; for example, with a,b stored, replacing a by c writes
        // b,c.
        var values = _v.ReadString(0).Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();

        if (e.Action == NotifyCollectionChangedAction.Reset)
        {
            values.Clear();
        }

        if (e.OldItems != null)
        {
            foreach (string s in e.OldItems)
            {
                values.Remove(s);
            }
        }

        if (e.NewItems != null)
        {
            foreach (string s in e.NewItems)
            {
                values.Add(s);
            }
        }

        _v.WriteString(string.Join(',', values), 0);
    }
}
