/*
 * Holds a region's Id and display Text, both empty by default.
 */
namespace Telbezo.Data.Forms.Questions;

public class Region
{
    public string Id { get; set; } = string.Empty;
    public string Text { get; set; } = string.Empty;
}
