/*
 * Checks that the change history groups entries per author and time slot, newest group first, with
 * ranges that join without gaps. It also checks the HTML produced by the Markdown transformer and
 * by the address field.
 */
using Telbezo.Data;
using Telbezo.Infrastructure.History;
using Telbezo.Infrastructure.Markdown;

namespace Telbezo.Tests;

public class HistoryAndMarkdownTests
{
    [Fact]
    public void History_groups_changes_per_author_and_slot_newest_first_without_gaps()
    {
        Uid anna = Uid.NewGuid(), bert = Uid.NewGuid(), subject = Uid.NewGuid();
        SubjectTextHistoryChangeInfo.Source At(int hour, int minute, string info, Uid by) =>
            new(new LocalDate(2024, 3, 15, hour, minute), info, by, subject, Uid.NewGuid());

        // With 10-minute slots, Anna's changes at 10:03 and 10:08 share the 10:00 slot, her 10:12
        // change falls into 10:10, and Bert's 10:05 forms a group of its own.
        var list = SubjectTextHistoryChangeInfo.CreateList(
        [
            At(10, 3, "AN", anna), At(10, 8, "AN", anna), At(10, 12, "AN", anna), At(10, 5, "BE", bert),
        ], TimeSpan.TicksPerMinute * 10).ToList();

        Assert.Equal(["15.03.2024 10:10 AN", "15.03.2024 10:00 AN", "15.03.2024 10:00 BE"], list.Select(x => x.Info));
        Assert.Equal(2, list[1].Entries.Length);
        // Each range starts right after the next older one ends; the oldest keeps its slot.
        Assert.Equal(list[1].Range.To.Inc(), list[0].Range.From);
        Assert.Equal(new LocalDate(2024, 3, 15, 10, 0), list[2].Range.From);
    }

    [Fact]
    public void Markdown_gets_the_styles_and_local_image_paths()
    {
        var html = new MarkdownToHtmlTransformer().Transform("# Pflege\n\n- Wunde\n\n![Foto](td-img://wunde.png)");

        Assert.Contains("<h1 id=\"pflege\" class=\"text-xl font-medium\">Pflege</h1>", html);
        Assert.Contains("<ul class=\"list-disc list-outside ml-6\">", html);
        Assert.Contains("src=\"../images/wunde.png\"", html);
    }

    [Fact]
    public void Address_field_is_a_link_with_its_attribute_taken()
    {
        var html = new Telbezo.Data.Adm.Address { Street = "Lindengasse 12", Postcode = "1070", City = "Wien" }.GetFields().First().GetHtml();

        Assert.Contains("href=\"https://www.openstreetmap.org/search?query=", html);
        // No attribute syntax is left in the output, so it was consumed and not printed as text.
        Assert.DoesNotContain("{:target", html);
    }
}
