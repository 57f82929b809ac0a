using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Http;
using Microsoft.FluentUI.AspNetCore.Components;
using Telbezo.Common.Services;
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Documents;

namespace Telbezo.Server.Components;

/// <summary>
/// Edits a report note (keyword and text) in place: the note is the unit of work's tracked entity,
/// so the caller commits or rolls back. Shown as dialog content (EditRNoteCommand) and on the
/// create page.
/// </summary>
public class RNoteEditComponent : ComponentBase, IDialogContentComponent<RNote>
{
    [Parameter] public RNote Content { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FluentTextField>(0);
        builder.AddComponentParameter(1, "Label", "Stichwort");
        builder.AddComponentParameter(2, "Class", "w-full");
        builder.AddComponentParameter(3, "Value", Content.Keyword);
        builder.AddComponentParameter(4, "ValueChanged", EventCallback.Factory.Create<string>(this, v => Content.Keyword = v ?? string.Empty));
        builder.AddComponentParameter(5, "ValueExpression", (Expression<Func<string>>)(() => Content.Keyword));
        builder.CloseComponent();

        builder.OpenComponent<FluentTextArea>(6);
        builder.AddComponentParameter(7, "Label", "Bericht");
        builder.AddComponentParameter(8, "Class", "w-full");
        builder.AddComponentParameter(9, "Rows", 8);
        builder.AddComponentParameter(10, "Spellcheck", (bool?)true);
        builder.AddComponentParameter(11, "Autofocus", true);
        builder.AddComponentParameter(12, "Value", Content.Text);
        builder.AddComponentParameter(13, "ValueChanged", EventCallback.Factory.Create<string>(this, v => Content.Text = v ?? string.Empty));
        builder.AddComponentParameter(14, "ValueExpression", (Expression<Func<string>>)(() => Content.Text));
        builder.CloseComponent();
    }

    /// <summary>
    /// Stores the first file of a multipart post (form field "subjectid" names the client) as a new
    /// document of that client, in chunks through the command engine, and returns the new
    /// document's id; an empty string when there is no file or no valid subject id.
    /// </summary>
    public static async Task<string> UploadFile(ICmdQryEngine cmdQryEngine, IEventAggregator eventAggregator, HttpRequest request, ILogger<RNoteEditComponent> logger)
    {
        if (!request.HasFormContentType)
        {
            return string.Empty;
        }

        var form = await request.ReadFormAsync();
        var file = form.Files.FirstOrDefault();
        if (file is null || !Guid.TryParse(form["subjectid"], out var subjectGuid) || subjectGuid == Guid.Empty)
        {
            return string.Empty;
        }

        var documentId = Uid.NewGuid();
        await using var stream = file.OpenReadStream();
        await new UploadDocumentChunkingStrategy().SplitAndSend(cmdQryEngine,
            new UploadDocumentChunkingMetadata(documentId, subjectGuid.ToUidEx(), Path.GetFileName(file.FileName), null), stream);
        logger.LogInformation("uploaded {Name} ({Length} bytes) as document {DocumentId}", file.FileName, file.Length, documentId.ToGuidString());
        return documentId.ToGuidString();
    }
}
