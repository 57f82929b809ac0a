namespace Telbezo.Data.Documents;

public static class DocumentSizeExtensions
{
    /// <summary>
    /// The longest edge of an image of this size in pixels; 0 for the original (and an undefined) size.
    /// </summary>
    public static int GetMaxLen(this DocumentSize size) => size switch
    {
        DocumentSize.Tiny => 150,
        DocumentSize.Small => 400,
        DocumentSize.Normal => 800,
        DocumentSize.S1024X768 => 1024,
        _ => 0,
    };

    /// <summary>
    /// Width and height shrunk (keeping the aspect ratio) so that the longer edge fits GetMaxLen;
    /// unchanged when the image is small enough or the size has no limit.
    /// </summary>
    public static (int width, int height) GetWidthAndHeight(this DocumentSize size, int width, int height)
    {
        var maxLen = size.GetMaxLen();
        var longest = Math.Max(width, height);
        if (maxLen == 0 || longest <= maxLen)
            return (width, height);
        return ((int)Math.Round((double)width * maxLen / longest), (int)Math.Round((double)height * maxLen / longest));
    }
}
