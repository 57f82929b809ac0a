/*
 * Holds the header of a page section: its titles, subject, print-hiding flag and commands added in
 * a fluent chain. Each command carries a name and key/value data that render as HTML data-
 * attributes, either as one string or as a dictionary. ShowSubject keeps state between calls.
 */
using System.Collections.Generic;
using System.Linq;

namespace Telbezo.Data.Scopes
{
    public class SectionHeaderScope
    {
        private readonly List<Command> _commands = new List<Command>();

        /// <summary>
        /// Remembers the subject seen by the previous ShowSubject call.
        /// </summary>
        private string _lastSubject;

        public SectionHeaderScope(string title, string title2, string subject, bool hiddenPrint = false)
        {
            this.Title = title;
            this.Title2 = title2;
            this.Subject = subject;
            this.HiddenPrint = hiddenPrint;
        }

        public SectionHeaderScope(string title)
        {
            this.Title = title;
        }

        public string Title { get; private set; }

        public string Title2 { get; private set; }

        public string Subject { get; private set; }

        public bool HiddenPrint { get; private set; }

        public IEnumerable<Command> Commands => _commands;

        public SectionHeaderScope AddCommand(Command cmd)
        {
            _commands.Add(cmd);
            return this;
        }

        /// <summary>
        /// Subject cannot change after construction, so the first call returns true for a non-empty
        /// subject and every later call returns false.
        /// </summary>
        public bool ShowSubject()
        {
            bool r = !string.IsNullOrEmpty(this.Subject) && _lastSubject != Subject;
            _lastSubject = this.Subject;
            return r;
        }

        public class Command
        {
            public Command(string id, string name, params (string id, string value)[] data)
            {
                this.Name = name;
                // ToDictionary throws on a duplicate data id. Adding "commandid" afterwards also
                // throws if a data pair already used that id.
                Data = data?.ToDictionary(x => x.id, x => x.value) ?? new Dictionary<string, string>();
                Data.Add("commandid", id);
            }

            public string Name { get; private set; }

            public Dictionary<string, string> Data { get; }

            public string GetDataAttributes()
            {
                // A command "save" with data ("row","3") yields data-row="3" and
                // data-commandid="save", joined by a space.
                return string.Join(" ", Data.Select(x => $"data-{x.Key}=\"{x.Value}\""));
            }

            public Dictionary<string, object> GetDataAttributes2()
            {
                // Uses the same keys with the "data-" prefix, with values boxed as objects, for
                // callers wanting an attribute dictionary.
                return Data.ToDictionary(x => "data-" + x.Key, x => (object)x.Value);
            }

            public string GetCommandId()
            {
                // Data is publicly mutable, so the id set by the constructor may have been
                // removed. In that case the result is an empty string.
                if (!Data.TryGetValue("commandid", out var value))
                {
                    return string.Empty;
                }

                return value;
            }
        }
    }
}
