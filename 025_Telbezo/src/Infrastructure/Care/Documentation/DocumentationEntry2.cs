/*
 * Wraps one documentation entry together with further message containers, so a single entry can
 * stand for a group. Count reports the group size as text, and Deconstruct gives back the four
 * constructor values for positional patterns.
 */
using Telbezo.Utils;

namespace Telbezo.Infrastructure.Care.Documentation
{
    public record DocumentationEntry2 : DocumentationEntry
    {
        private readonly DocumentationMessageContainer[] others;

        public DocumentationEntry2(DocumentationMessageContainer Container, string Group, DocumentationMessageContainer[] Others, bool PresentToUser = false)
            : base(Container, Group, PresentToUser)
        {
            this.others = Others;
        }

        public DocumentationMessageContainer[] Others
        {
            get { return this.others; }
            init { others = value; }
        }
        /// <summary>
        /// Adds one for the main Container, so two containers in Others give "3x"; Others must not
        /// be null when this is read.
        /// </summary>
        public string Count { get => $"{this.Others.Length + 1}x"; }

        public void Deconstruct(out DocumentationMessageContainer Container, out string Group, out DocumentationMessageContainer[] Others, out bool PresentToUser)
        {
            Container = this.Container;
            Group = this.Group;
            Others = this.Others;
            PresentToUser = this.PresentToUser;
        }
    }
}
