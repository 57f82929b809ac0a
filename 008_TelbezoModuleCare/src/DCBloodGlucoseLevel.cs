/*
 * Collector derived from DCIntBase whose only addition is registering its own type as the default
 * style key.
 */
using System.Windows;

namespace Telbezo.Module.Care
{
    public class DCBloodGlucoseLevel : DCIntBase
    {
        static DCBloodGlucoseLevel()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DCBloodGlucoseLevel), new FrameworkPropertyMetadata(typeof(DCBloodGlucoseLevel)));
        }
    }
}
