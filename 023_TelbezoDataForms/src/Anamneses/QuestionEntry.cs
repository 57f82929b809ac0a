/*
 * Stores one question's answer as a string in a shared answer map keyed by field id, and raises
 * PropertyChanged when Value changes. The extension methods treat Value as a semicolon-separated
 * line so that one answer can hold several positional fields; each call reparses the whole line
 * and writes it back.
 */
using Telbezo.Data.Forms.Questions;

namespace Telbezo.Data.Forms.Anamneses
{
    public static class QuestionEntryExtensions
    {
        /// <summary>
        /// Pads missing positions with empty fields first, so writing x at position 3 into a;b
        /// gives a;b;;x, and a null value is stored as empty.
        /// </summary>
        public static void WriteString(this QuestionEntry entry, string value, int pos)
        {
            List<string> items = ParseCsvLine(entry.Value);
            while (items.Count <= pos) items.Add(string.Empty);
            items[pos] = value ?? string.Empty;
            entry.Value = ToCsvLine(items);
        }
        /// <summary>
        /// Pads the same way as WriteString; null clears the position, and any other value is
        /// written as the number's default text.
        /// </summary>
        public static void WriteInt(this QuestionEntry entry, int? value, int pos)
        {
            List<string> items = ParseCsvLine(entry.Value);
            while (items.Count <= pos) items.Add(string.Empty);
            items[pos] = value.HasValue ? $"{value}" : string.Empty;
            entry.Value = ToCsvLine(items);
        }

        /// <summary>
        /// Returns empty for a position past the last field.
        /// </summary>
        public static string ReadString(this QuestionEntry entry, int pos)
        {
            List<string> items = ParseCsvLine(entry.Value);
            if (items.Count <= pos) return string.Empty;
            return items[pos];
        }
        /// <summary>
        /// Null when the position is missing or its text is not a valid int.
        /// </summary>
        public static int? ReadInt(this QuestionEntry entry, int pos)
        {
            List<string> items = ParseCsvLine(entry.Value);
            if (items.Count <= pos || !int.TryParse(items[pos], out int i)) return null;
            return i;
        }

        /// <summary>
        /// Quotes a field, doubling its inner quotes, only when it holds the separator, a quote or
        /// a line break.
        /// </summary>
        static private string EscapeCsvField(string? field, char separator = ',')
        {
            if (field == null) field = string.Empty;

            if (field.Contains(separator) || field.Contains('"') || field.Contains('\n') || field.Contains('\r'))
                return "\"" + field.Replace("\"", "\"\"") + "\"";
            return field;
        }
        static private string ToCsvLine(IEnumerable<string?> fields, char separator = ';')
        {
            // When every field is null or empty the whole line collapses to an empty string, so
            // clearing all positions leaves no separators behind.
            if (fields.Where(x => !string.IsNullOrEmpty(x)).Any())
                return string.Join(separator, fields.Select(f => EscapeCsvField(f, separator)));
            else return string.Empty;                
        }
        /// <summary>
        /// A quote anywhere outside a quoted run opens one and is dropped, and a doubled quote
        /// inside a run is kept as one literal quote, so a;"b;c" gives a and b;c.
        /// </summary>
        static private List<string> ParseCsvLine(ReadOnlySpan<char> line, char separator = ';')
        {
            var result = new List<string>();
            var current = new System.Text.StringBuilder();
            bool inQuotes = false;

            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];

                if (inQuotes)
                {
                    if (c == '"')
                    {
                        if (i + 1 < line.Length && line[i + 1] == '"')
                        {
                            current.Append('"'); // escaped quote
                            i++; // skip next
                        }
                        else
                        {
                            inQuotes = false; // end of quoted string
                        }
                    }
                    else
                    {
                        current.Append(c);
                    }
                }
                else
                {
                    if (c == '"')
                    {
                        inQuotes = true;
                    }
                    else if (c == separator)
                    {
                        result.Add(current.ToString());
                        current.Clear();
                    }
                    else
                    {
                        current.Append(c);
                    }
                }
            }

            // The last field is always added, so an empty line yields one empty field and a
            // trailing separator yields an empty last field.
            result.Add(current.ToString());
            return result;
        }
    }

    public class QuestionEntry : IQuestionEntry, System.ComponentModel.INotifyPropertyChanged
    {
        private IQuestionAnswerSet _qaSet;
        private int _key;

        public QuestionEntry(IQuestionAnswerSet qaSet, int key)
        {
            _qaSet = qaSet;
            _key = key;

            // Question is null when no question in the set has this key.
            Question = _qaSet.QuestionSet.Questions.Where(x => x.FieldId == _key).FirstOrDefault();
        }

        public int Key => _key;
        public string Value
        {
            get
            {
                if (!_qaSet.Entries.TryGetValue(_key, out string? value))
                    return string.Empty;
                else
                    return value;
            }
            set
            {
                // Compares against the effective value, so assigning empty to a missing key adds
                // nothing and raises no event.
                var curValue = Value;
                if (value != curValue)
                {
                    if (_qaSet.Entries.ContainsKey(_key))
                        _qaSet.Entries[_key] = value;
                    else
                        _qaSet.Entries.Add(_key, value);
                    RaisePropertyChanged();
                }
            }
        }
        public Question Question { get; init; }

        public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;
        private void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null) =>
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
    }
}
