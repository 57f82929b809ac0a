namespace Telbezo.Module.Care
{
    /// <summary>
    /// Same behaviour as DataCollectionControl, kept separate so it can take its own style or
    /// template.
    /// </summary>
    public class DataCollectionDefinitionControl : DataCollectionControl
    {
    }
}
