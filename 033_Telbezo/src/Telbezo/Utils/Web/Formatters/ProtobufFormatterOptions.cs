namespace Telbezo.Utils.Web.Formatters;

/// <summary>
/// Shared options for the protobuf input and output formatters.
/// </summary>
public class ProtobufFormatterOptions
{
    ///<summary>Defines if the body stream should be read into memory or not.</summary>
    public bool SuppressReadBuffering { get; set; } = false;

    /// <summary>The supported content types</summary>
    public HashSet<string> SupportedContentTypes { get; set; } = new()
    {
        "application/x-protobuf",
        "application/protobuf",
        "application/x-google-protobuf"
    };

    /// <summary>Support file extension for protobuffer</summary>
    public HashSet<string> SupportedExtensions { get; set; } = new() { "proto" };
}
