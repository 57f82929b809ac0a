using System.Text.RegularExpressions;

namespace Telbezo.Identity.IdMng.Api.Helpers;

/// <summary>
/// Provides helper methods for manipulating HTML content.
/// </summary>
public static class HtmlHelper
{
    /// <summary>
    /// Replaces the href attribute in the base tag of the Index.html file located in the wwwroot folder.
    /// </summary>
    /// <param name="href">Full url as open from url-navigator</param>
    /// <param name="contentRootPath">source path</param>
    public static void ReplaceHrefInIndexHtml(string href, string contentRootPath)
    {
        var filePath = Path.Combine(contentRootPath, "wwwroot", "index.html");

        // A missing file is only logged; startup continues without an exception.
        if (!File.Exists(filePath))
        {
            Console.WriteLine("Index HTML nicht gefunden!");
            return;
        }

        var htmlContent = File.ReadAllText(filePath);

        // Matches only base tags whose first attribute is href. Any other attributes on such a tag
        // are dropped by the replacement.
        var regex = @"<base\s+href\s*=\s*[""']([^""']*)[""']\s*/?>";
        // A trailing slash is always appended, so href should be passed without one.
        var replacement = $"<base href=\"{href}/\" />";

        var updatedHtml = Regex.Replace(htmlContent, regex, replacement, RegexOptions.IgnoreCase);

        File.WriteAllText(filePath, updatedHtml);
    }
}
