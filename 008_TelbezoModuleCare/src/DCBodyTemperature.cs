/*
 * Collector derived from DCDoubleBase whose only addition is registering its own type as the
 * default style key.
 */
using System.Windows;
using Telbezo.Utils;

namespace Telbezo.Module.Care
{
    public class DCBodyTemperature : DCDoubleBase
    {
        static DCBodyTemperature()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DCBodyTemperature), new FrameworkPropertyMetadata(typeof(DCBodyTemperature)));
        }
    }
}
