/*
 * Integer-coerced control whose static constructor points WPF at its own default style key.
 */
using System.Windows;

namespace Telbezo.Module.Care;

public class DCRespiratoryRate : DCIntBase
{
    static DCRespiratoryRate() =>
        DefaultStyleKeyProperty.OverrideMetadata(
            typeof(DCRespiratoryRate),
            new FrameworkPropertyMetadata(typeof(DCRespiratoryRate)));
}
