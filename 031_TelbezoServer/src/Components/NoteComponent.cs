/*
 * Renders one note and its comments as nested div and p elements. The CSS classes depend on
 * whether the note or comment is new and whether it belongs to the current user. The injected
 * strategy is told the note became visible when the component initializes and invisible when it is
 * disposed, so both calls stay paired for each VM. Nothing is drawn while VM or its Data is null.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Data;
using Telbezo.Infrastructure.Notes;

namespace Telbezo.Server.Components;

public class NoteComponent : ComponentBase, IDisposable
{
    [Parameter]
    public NoteViewModelBase? VM { get; set; }

    [Inject]
    public NoteViewModelVisibilityChangedStrategy NoteViewModelVisibilityChangedStrategy { get; set; } = null!;

    protected override Task OnInitializedAsync()
    {
        StateHasChanged();
        // VM is treated as non-null here; the same instance is reported again in Dispose.
        NoteViewModelVisibilityChangedStrategy.OnIsVisibleChanged(VM!, true);
        return Task.CompletedTask;
    }

    public void Dispose()
    {
        // Reports the note as no longer visible once the component leaves the render tree.
        NoteViewModelVisibilityChangedStrategy.OnIsVisibleChanged(VM!, false);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (VM?.Data == null)
        {
            return;
        }

        var data = VM.Data;
        var labelClass = "text-gray-600 font-light";
        // IsNew is nullable, and null counts as not new, so such a note gets no highlight border.
        var borderClass = data.IsNew.GetValueOrDefault() ? "border-newnote-400" : "";
        var backgroundClass = data.IsMine ? "bg-mynote-200" : "bg-note-100";

        // The outer div takes the note id as its HTML id and has a thick border that is
        // highlighted for new notes.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "id", VM.Id.ToGuidString());
        builder.AddAttribute(2, "class", "border-4 mb-2 " + borderClass);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "p-1 " + backgroundClass);

        builder.OpenElement(5, "p");
        builder.OpenElement(6, "span");
        builder.AddAttribute(7, "class", labelClass);
        builder.AddContent(8, "von: ");
        builder.CloseElement();
        builder.AddContent(9, data.Author);
        builder.CloseElement();

        // The recipient line appears only when it has text; the tagged and read-by lines below
        // follow the same rule.
        if (!string.IsNullOrEmpty(data.Ats))
        {
            builder.OpenElement(10, "p");
            builder.OpenElement(11, "span");
            builder.AddAttribute(12, "class", labelClass);
            builder.AddContent(13, "an: ");
            builder.CloseElement();
            builder.AddContent(14, data.Ats);
            builder.CloseElement();
        }

        if (!string.IsNullOrEmpty(data.Tagged))
        {
            builder.OpenElement(15, "p");
            builder.OpenElement(16, "span");
            builder.AddAttribute(17, "class", labelClass);
            builder.AddContent(18, "betrifft: ");
            builder.CloseElement();
            builder.AddContent(19, data.Tagged);
            builder.CloseElement();
        }

        builder.OpenElement(20, "p");
        builder.OpenElement(21, "span");
        builder.AddAttribute(22, "class", labelClass);
        builder.AddContent(23, "am: ");
        builder.CloseElement();
        builder.AddContent(24, data.Date);
        builder.CloseElement();

        if (!string.IsNullOrEmpty(data.ReadBy))
        {
            builder.OpenElement(25, "p");
            builder.OpenElement(26, "span");
            builder.AddAttribute(27, "class", labelClass);
            builder.AddContent(28, "gelesen: ");
            builder.CloseElement();
            builder.AddContent(29, data.ReadBy);
            builder.CloseElement();
        }

        // Closes the header block opened with sequence 3; the note text then follows inside the
        // outer div.
        builder.CloseElement();

        builder.OpenElement(30, "p");
        builder.AddAttribute(31, "class", "text-lg p-2");
        builder.AddContent(32, data.Text);
        builder.CloseElement();

        // Closes the outer note div, so the comment list becomes a sibling element after it.
        builder.CloseElement();

        builder.OpenElement(33, "div");
        builder.AddAttribute(34, "class", "m-2");
        // Sequence numbers 35 to 44 repeat for every comment, which Blazor allows inside a loop;
        // comments appear in the order Data.Comments yields them.
        foreach (var comment in data.Comments)
        {
            // Comments have their own colours: a yellow border when new and a darker grey
            // background when written by the current user.
            var commentBorderClass = comment.IsNew.GetValueOrDefault() ? "border-2 border-yellow-400" : "";
            var commentBackgroundClass = comment.IsMine ? "bg-gray-300" : "bg-gray-100";

            builder.OpenElement(35, "div");
            builder.AddAttribute(36, "class", commentBorderClass);

            builder.OpenElement(37, "div");
            builder.AddAttribute(38, "class", "flex justify-between font-light " + commentBackgroundClass);
            builder.OpenElement(39, "p");
            builder.AddContent(40, comment.Author);
            builder.CloseElement();
            builder.OpenElement(41, "p");
            builder.AddContent(42, comment.Date);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(43, "p");
            builder.AddContent(44, comment.Text);
            builder.CloseElement();

            builder.CloseElement();
        }

        builder.CloseElement();
    }
}
