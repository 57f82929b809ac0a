/*
 * Carries a settable path, with a static Id holding the class name.
 */
using System.Xml.Serialization;

namespace Telbezo.Module.GKK.Bestellung;

public class GkkLocalSettings
{
    public static string Id = nameof(GkkLocalSettings);
    public string GnvPath { get; set; }
}
