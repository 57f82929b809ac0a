namespace Telbezo.Data.Read.Cache
{
    /// <summary>
    /// A subject text of the cache changed (EntityChanged) or was only read into it.
    /// </summary>
    public class SubjectTextCacheCangedArgs(Uid id, bool entityChanged) : EventArgs
    {
        public Uid Id { get; } = id;

        public bool EntityChanged { get; } = entityChanged;
    }
}
