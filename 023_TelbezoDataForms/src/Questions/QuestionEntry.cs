using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Telbezo.Data.Forms.Questions
{

    public class QuestionEntry : IQuestionEntry, INotifyPropertyChanged
    {
        /// <summary>
        /// the value a question has if it has no answer yet; not stored into
        /// QuestionAnswerSet.Entries, only handed out as a read-only fallback
        /// </summary>
        private static readonly QuestionAnswer Empty = new();

        private IQuestionAnswerSet qaSet;
        private int key;
        public QuestionEntry(IQuestionAnswerSet qaSet, int key)
        {
            this.qaSet = qaSet;
            this.key = key;
            Question = this.qaSet.QuestionSet.ByFieldId(this.key);
        }

        public int Key => key;

        public QuestionAnswer Value
        {
            // Hands out a clone so callers can mutate the result without touching the stored
            // answer; a missing answer yields a fresh empty one.
            get => qaSet.Entries.TryGetValue(key, out var answer) ? answer.Clone() : new QuestionAnswer();
            set
            {
                // Compares against the stored state, so writing an equal answer raises no
                // notifications.
                if (!Value.Equals(value))
                {
                    // store a defensive copy so the set never aliases the caller's object
                    var stored = value.Clone();
                    if (qaSet.Entries.ContainsKey(key)) { qaSet.Entries[key] = stored; }
                    else { qaSet.Entries.Add(key, stored); }
                    // ValueStr and Note derive from the answer, so both are reported along with
                    // Value.
                    RaisePropertyChanged(nameof(Value));
                    RaisePropertyChanged(nameof(ValueStr));
                    RaisePropertyChanged(nameof(Note));
                    // Also notifies listeners registered on the answer set, not only this entry's
                    // subscribers.
                    QuestionAnswerNotifications.For(qaSet).Raise(key);
                }
            }
        }

        /// <summary>
        /// the stored answer without cloning; internal helpers mutate a clone and
        /// write it back via Value
        /// </summary>
        internal QuestionAnswer Stored => qaSet.Entries.TryGetValue(key, out var answer) ? answer : Empty;


        /// <summary>
        /// Recomputed on every access; nothing is cached.
        /// </summary>
        public object[] Options => qaSet.QuestionSet.GetOptions(Question);

        public bool IsIntQuestion => Question is not null && QuestionKinds.ShapeOf(Question, Options) is AnswerShape.Int or AnswerShape.IntList;

        public SelectItem[] SelectItems => Options.ToSelectItems();

        public bool HasNote => Question is not null && QuestionKinds.For(Question.Type).HasNote;

        /// <summary>
        /// Writing the note goes through Value, so it raises the same notifications as a value
        /// change.
        /// </summary>
        public string Note { get => this.ReadNote(); set => this.WriteNote(value); }

        public string ValueStr
        {
            get
            {
                var stored = Stored;
                return stored.ValueCase switch
                {
                    QuestionAnswer.ValueOneofCase.TextValue => stored.TextValue,
                    QuestionAnswer.ValueOneofCase.IntValue => $"{stored.IntValue}",
                    _ => string.Empty,
                };
            }
            // For int questions, text that does not parse, e.g. "abc" or "", clears the answer
            // instead of storing text.
            set
            {
                if (IsIntQuestion)
                {
                    this.WriteInt(int.TryParse(value, out var i) ? i : null);
                }
                else
                {
                    this.WriteString(value);
                }
            }
        }

        public Question Question { get; init; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); }

    }

    public static class QuestionEntryExtensions
    {
        public static void WriteString(this QuestionEntry entry, string value)
        {
            // Works on a clone from Value and assigns it back, so the change and notifications
            // happen in one Value set.
            var final = entry.Value;
            if (string.IsNullOrEmpty(value)) { final.ClearValue(); }
            else { final.TextValue = value; }
            entry.Value = final;
        }

        public static void WriteInt(this QuestionEntry entry, int? value)
        {
            var final = entry.Value;
            if (!value.HasValue) { final.ClearValue(); }
            else { final.IntValue = value.Value; }
            entry.Value = final;
        }

        public static string ReadString(this QuestionEntry entry)
        {
            // Reads Stored twice without cloning; only valid because nothing between the two reads
            // writes the answer.
            if (entry.Stored.ValueCase!=QuestionAnswer.ValueOneofCase.TextValue) { return string.Empty; }
            return entry.Stored.TextValue;
        }

        public static int? ReadInt(this QuestionEntry entry)
        {
            if (entry.Stored.ValueCase!=QuestionAnswer.ValueOneofCase.IntValue) { return null; }
            return entry.Stored.IntValue;
        }

        public static string ReadNote(this QuestionEntry entry)
        {
            if (!entry.Stored.HasNote) { return string.Empty; }
            return entry.Stored.Note;
        }

        public static void WriteNote(this QuestionEntry entry, string value)
        {
            var final = entry.Value;
            if (string.IsNullOrEmpty(value)) { final.ClearNote(); }
            else { final.Note = value; }
            entry.Value = final;
        }

        /// <summary>
        /// the value of a multi-choice entry as a list of textual values;
        /// empty if the answer holds no list of values (integer answers are
        /// returned as their decimal representation)
        /// </summary>
        public static List<string> GetTextValues(this QuestionEntry entry)
        {
            var stored = entry.Stored;
            if (stored.ValueCase == QuestionAnswer.ValueOneofCase.TextValues)
            {
                // Returns a copy, so the caller may change the list without affecting the stored
                // answer.
                return stored.TextValues.Values.ToList();
            }
            if (stored.ValueCase == QuestionAnswer.ValueOneofCase.IntValues)
            {
                return stored.IntValues.Values.Select(x => $"{x}").ToList();
            }
            return new();
        }

        /// <summary>
        /// sets the value of a multi-choice entry from a list of textual
        /// values; empty/null entries are removed, and an empty (or null)
        /// selection clears the answer
        /// </summary>
        public static void SetTextValues(this QuestionEntry entry, IEnumerable<string> values)
        {
            var final = entry.Value;
            // Empty strings are dropped, e.g. ["", "2"] keeps only "2".
            var clean = (values ?? Array.Empty<string>()).Where(x => !string.IsNullOrEmpty(x)).ToArray();
            // shape-dispatch: an AnswerShape.IntList question stores repeated int
            // values, everything else repeated string values
            // A question that cannot be resolved falls through to the string arm.
            var intList = entry.Question is not null &&
                          QuestionKinds.ShapeOf(entry.Question, entry.Options) == AnswerShape.IntList;
            if (intList)
            {
                // Unparsable entries are dropped silently, e.g. ["1", "x", "3"] stores [1, 3]; if
                // none parse the answer is cleared.
                var ints = clean.Select(x => int.TryParse(x, out var i) ? (int?)i : null)
                                .Where(x => x.HasValue).Select(x => x.Value).ToArray();
                if (ints.Length == 0) { final.ClearValue(); }
                else { final.IntValues = new() { Values = { ints } }; }
            }
            else if (clean.Length == 0) { final.ClearValue(); }
            else { final.TextValues = new() { Values = { clean } }; }
            entry.Value = final;
        }

        public static bool IsEmpty(this QuestionEntry entry)
            => !QuestionKinds.IsInformation(entry.Question) && entry.IsValueEmpty() && string.IsNullOrEmpty(entry.ReadNote());

        public static bool IsValueEmpty(this QuestionEntry entry)
        {
            var stored = entry.Stored;
            // An int answer is never empty, even when it is 0.
            return stored.ValueCase switch
            {
                QuestionAnswer.ValueOneofCase.TextValue => string.IsNullOrEmpty(stored.TextValue),
                QuestionAnswer.ValueOneofCase.TextValues => stored.TextValues.Values.Count == 0,
                QuestionAnswer.ValueOneofCase.IntValues => stored.IntValues.Values.Count == 0,
                QuestionAnswer.ValueOneofCase.NotedStringValues => stored.NotedStringValues.Values.Count == 0,
                QuestionAnswer.ValueOneofCase.IntValue => false,
                _ => true,
            };
        }

        /// <summary>
        /// textual representation of the entry's answer; int answers are
        /// resolved to their display text via the question options, and the
        /// entry's note is appended if present
        /// </summary>
        public static string GetDisplayText(this QuestionEntry entry)
        {
            var stored = entry.Stored;
            var text = stored.ValueCase switch
            {
                QuestionAnswer.ValueOneofCase.TextValue => stored.TextValue,
                QuestionAnswer.ValueOneofCase.TextValues => string.Join("\r\n\r\n\r\n", stored.TextValues.Values),
                QuestionAnswer.ValueOneofCase.IntValue => entry.GetDisplay(stored.IntValue),
                QuestionAnswer.ValueOneofCase.IntValues => string.Join(", ", stored.IntValues.Values.Select(entry.GetDisplay)),
                QuestionAnswer.ValueOneofCase.NotedStringValues => string.Join("\r\n\r\n", stored.NotedStringValues.Values.Select(x => string.IsNullOrEmpty(x.Note) ? x.Value : x.Value + ": " + x.Note)),
                _ => string.Empty,
            };
            var note = entry.ReadNote();
            // The note label is in German as shown on screen; a note alone still produces text,
            // e.g. "Notiz: x".
            if (!string.IsNullOrEmpty(note)) { return string.IsNullOrEmpty(text) ? $"Notiz: {note}" : $"{text} – Notiz: {note}"; }
            return text;
        }

        /// <summary>
        /// display text of an answer integer, resolved via the entry's
        /// options; falls back to the integer itself if it is not found there
        /// </summary>
        public static string GetDisplay(this QuestionEntry entry, int id)
            => entry.Options.OfType<Option>().Where(x => x.Id == id).Select(x => x.Display).FirstOrDefault()
               ?? $"{id}";

        /// <summary>
        /// true if the question's options carry scores (and the entry can
        /// hence contribute to a score sum at all)
        /// </summary>
        public static bool HasScore(this QuestionEntry entry)
            => entry.Options.OfType<Option>().Any(o => o.Score.HasValue);

        /// <summary>
        /// the score of the entry's current answer: resolves the
        /// selected options (integer answers of choice / multi-choice questions)
        /// to their Score and aggregates them according to the question's
        /// ScoringMode.
        /// 0 for all other answers or if the answer resolves to no score at all
        /// </summary>
        public static int GetSelectedScore(this QuestionEntry entry)
        {
            var options = entry.Options.OfType<Option>().ToArray();
            // Without Option instances or a resolved question the score is always 0.
            if (options.Length == 0 || entry.Question == null) { return 0; }
            switch (entry.Question.Type)
            {
                case QuestionType.MultiselectWithOptionNotes:
                    // a noted multi-select stores its selection as noted values
                    var selectedDisplays = entry.GetNotedValues().Select(x => x.Value).ToHashSet();
                    return QuestionKinds.Aggregate(entry.Question.ScoringMode,
                        options.Where(o => selectedDisplays.Contains(o.Display)).Select(o => o.Score.GetValueOrDefault()));
                default:
                    if (QuestionKinds.For(entry.Question.Type).Cardinality == Cardinality.Multi)
                    {
                        // a multi-choice question stores repeated value entries
                        // -> the option selection is the full list of selected keys
                        var selectedKeys = entry.GetTextValues().ToHashSet();
                        return QuestionKinds.Aggregate(entry.Question.ScoringMode,
                            options.Where(o => selectedKeys.Contains($"{o.Id}")).Select(o => o.Score.GetValueOrDefault()));
                    }
                    // a single-choice question
                    var selectedKey = entry.ValueStr;
                    // A single choice sums all options with that Id, so duplicate Ids add up; an
                    // option without a score counts as 0.
                    if (!string.IsNullOrEmpty(selectedKey)) { return options.Where(o => $"{o.Id}" == selectedKey).Sum(o => o.Score.GetValueOrDefault()); }
                    return 0;
            }
        }

        /// <summary>
        /// value/note pairs of a noted multi-select answer; empty list if the
        /// answer does not hold noted string values
        /// </summary>
        public static List<(string Value, string Note)> GetNotedValues(this QuestionEntry entry)
        {
            var stored = entry.Stored;
            if (stored.ValueCase != QuestionAnswer.ValueOneofCase.NotedStringValues) { return new(); }
            return stored.NotedStringValues.Values.Select(x => (x.Value, x.Note)).ToList();
        }

        /// <summary>
        /// sets a noted multi-select answer from value/note pairs; empty values
        /// are removed, and an empty selection clears the answer
        /// </summary>
        public static void SetNotedValues(this QuestionEntry entry, IEnumerable<(string Value, string Note)> values)
        {
            var final = entry.Value;
            // Only empty values are dropped; a null note is stored as an empty string.
            var clean = (values ?? Array.Empty<(string Value, string Note)>()).Where(x => !string.IsNullOrEmpty(x.Value)).ToArray();
            if (clean.Length == 0) { final.ClearValue(); }
            else
            {
                final.NotedStringValues = new()
                {
                    Values = { clean.Select(x => new NotedString { Value = x.Value, Note = x.Note ?? string.Empty }) }
                };
            }
            entry.Value = final;
        }
    }

}
