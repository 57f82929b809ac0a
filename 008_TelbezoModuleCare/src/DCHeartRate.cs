/*
 * Integer-coerced control whose static constructor points WPF at its own default style.
 */
using System.Windows;

namespace Telbezo.Module.Care;

public class DCHeartRate : DCIntBase
{
    static DCHeartRate() => DefaultStyleKeyProperty.OverrideMetadata(
            typeof(DCHeartRate),
            new FrameworkPropertyMetadata(typeof(DCHeartRate)));
}
