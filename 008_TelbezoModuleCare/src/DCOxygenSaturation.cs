/*
 * Integer-coerced control whose static constructor points WPF at its own default style key.
 */
using System.Windows;

namespace Telbezo.Module.Care;

public class DCOxygenSaturation : DCIntBase
{
    static DCOxygenSaturation() => DefaultStyleKeyProperty.OverrideMetadata(
            typeof(DCOxygenSaturation),
            new FrameworkPropertyMetadata(typeof(DCOxygenSaturation)));
}
