namespace Telbezo.Infrastructure
{
    public static class GuidHelper
    {
        /// <summary>
        /// A new random id.
        /// </summary>
        public static Guid New() => Guid.NewGuid();
    }
}
