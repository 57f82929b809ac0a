using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Http;
using Microsoft.FluentUI.AspNetCore.Components;
using Microsoft.JSInterop;
using Telbezo.Common.Services;
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Documents;
using Telbezo.Data.Documents;

namespace Telbezo.Server.Components;

/// <summary>
/// Edits a report note (keyword, text and photos) in place: the note is the unit of work's tracked
/// entity, so the caller commits or rolls back. Shown as dialog content (EditRNoteCommand) and on
/// the create page. A photo chosen in its form is posted to RnoteEditUploadFile (UploadFile), and
/// the document id answered is added to the note's documents (AddDocument).
/// </summary>
public class RNoteEditComponent : ComponentBase, IDialogContentComponent<RNote>, IAsyncDisposable
{
    private ElementReference _form;
    private IJSObjectReference? _module;
    private DotNetObjectReference<RNoteEditComponent>? _dotNetHelper;

    [Parameter] public RNote Content { get; set; } = null!;

    [Inject] private IJSRuntime JsRuntime { get; set; } = null!;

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

        builder.OpenElement(15, "form");
        builder.AddAttribute(16, "action", "RnoteEditUploadFile");
        builder.AddAttribute(17, "class", "flex gap-2 items-center");
        builder.AddElementReferenceCapture(18, x => _form = x);
        builder.OpenComponent<AntiforgeryToken>(19);
        builder.CloseComponent();
        builder.OpenElement(20, "input");
        builder.AddAttribute(21, "type", "hidden");
        builder.AddAttribute(22, "name", "subjectid");
        builder.AddAttribute(23, "value", Content.SubjectId.ToGuidString());
        builder.CloseElement();
        builder.OpenElement(24, "label");
        builder.AddContent(25, "Foto ");
        builder.OpenElement(26, "input");
        builder.AddAttribute(27, "type", "file");
        builder.AddAttribute(28, "name", "file");
        builder.AddAttribute(29, "accept", "image/*");
        builder.CloseElement();
        builder.CloseElement();
        builder.OpenElement(30, "span");
        builder.AddContent(31, Content.DocumentReferences.Count == 1 ? "1 Foto" : $"{Content.DocumentReferences.Count} Fotos");
        builder.CloseElement();
        builder.CloseElement();
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            _module = await JsRuntime.InvokeAsync<IJSObjectReference>("import", "./Components/RNoteEditComponent.razor.js");
            _dotNetHelper = DotNetObjectReference.Create(this);
            await _module.InvokeVoidAsync("addHandler", _dotNetHelper, _form);
        }
    }

    /// <summary>
    /// The uploaded document joins the note's documents under the next key (DocumentReferencesCount
    /// counts up, keys are not reused), sorted after the others.
    /// </summary>
    [JSInvokable]
    public void AddDocument(string documentId)
    {
        if (!Uid.TryParse(documentId, out var id))
        {
            return;
        }

        var key = (Content.DocumentReferencesCount += 1).ToString();
        Content.DocumentReferences.Add(key, new DocumentRef { DocumentId = id, Sort = Content.DocumentReferencesCount * 100 });
        StateHasChanged();
    }

    async ValueTask IAsyncDisposable.DisposeAsync()
    {
        // The circuit may already be gone at disposal, so JS interop failures are swallowed.
        if (_module is not null)
        {
            try
            {
                await _module.DisposeAsync();
            }
            catch
            {
            }
        }

        _dotNetHelper?.Dispose();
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
