namespace Telbezo.Data.DataObject.Withs
{
    /// <summary>
    /// The kinds of subject index a data object can give.
    /// </summary>
    public enum SubjectIndexTypes
    {
        Identity = 1,
    }

    /// <summary>
    /// A value a subject is found by (e.g. its identity number).
    /// </summary>
    public record SubjectIndex(SubjectIndexTypes Type, string Value);

    /// <summary>
    /// A label of a subject: the kind of data object it comes from, a category and its value.
    /// </summary>
    public record Label(int LabelType, string Category, string Name)
    {
        public Label(DataObjectType labelType, string category, string value) : this((int)labelType, category, value)
        {
        }
    }

    /// <summary>
    /// A subject's membership in a group from From to To (open when null).
    /// </summary>
    public record SubjectGroup(Uid GroupId, LocalDate From, LocalDate To)
    {
        public static SubjectGroup Create(Uid groupId, LocalDate from, LocalDate to) => new(groupId, from, to);
    }
}
