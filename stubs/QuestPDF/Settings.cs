// Stand-in for QuestPDF.Settings (QuestPDF is not served).
namespace QuestPDF;

public static class Settings
{
    public static Infrastructure.LicenseType License { get; set; }
}
