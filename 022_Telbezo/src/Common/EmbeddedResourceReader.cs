using System.Reflection;

namespace Telbezo.Common;

public static class EmbeddedResourceReader
{
    /// <summary>
    /// The text of an embedded resource, or null when the assembly holds no resource of that name.
    /// </summary>
    public static string? Read(Assembly assembly, string name)
    {
        using var stream = assembly.GetManifestResourceStream(name);
        if (stream == null)
            return null;
        using var reader = new StreamReader(stream);
        return reader.ReadToEnd();
    }
}
