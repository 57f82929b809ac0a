// Stand-in for QuestPDF.Helpers.PageSizes (QuestPDF is not served).
namespace QuestPDF.Helpers;

public record PageSize(float Width, float Height);

public static class PageSizes
{
    public static PageSize A4 { get; } = new(595.4f, 842f);
}
