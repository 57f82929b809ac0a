namespace Telbezo.Infrastructure.Navigation
{
    /// <summary>
    /// Observe Main IDisplayRepository for IScreenDecoration.
    /// </summary>
    public class DisplayRepositoryDecorationsOfMain : DisplayRepositoryDecorations
    {
        /// <summary>
        /// Instanziieren.
        /// </summary>
        public DisplayRepositoryDecorationsOfMain(IDisplayRepository mainRepository)
                : base(mainRepository)
        {
        }
    }
}
