namespace Telbezo.Data.DataObject.Withs
{
    /// <summary>
    /// Names of the flags kept per subject.
    /// </summary>
    public static class SubjectFlagNames
    {
        public const string NewNote = "NewNote";
    }

    /// <summary>
    /// Names of the flags kept per subject text.
    /// </summary>
    public static class SubjectTextFlagNames
    {
        public const string Ack = "Ack";
        public const string Todo = "Todo";
        public const string PinnedRNote = "PinnedRNote";
    }
}
