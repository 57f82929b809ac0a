/*
 * Renders one note as a card: a title bar with the keyword, an optional subject name, labels,
 * command buttons, and the date range with the owner's initial, followed by an expandable body
 * holding forms, markdown and document references. OnParametersSetAsync prepares the state before
 * rendering. It loads the owner's initial into a provider cache, works out edit and delete rights
 * from the cascaded CanExecute predicate, the signed-in principal and the clock, and fetches the
 * name when requested. BuildRenderTree then reads that state. The buttons carry data-commandid and
 * data-id attributes and attach no event handlers of their own.
 */
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Logging;
using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Poco.RazorComponents.Components;

namespace Telbezo.Data.Poco.RazorComponents.Care;

public class RNoteComponent : ComponentBase
{
    /// <summary>
    /// Unique per instance, so each card's hidden checkbox and its label pair up by id even when
    /// many notes share one page; the N format yields 32 hex digits without dashes.
    /// </summary>
    private readonly string _toggleId = $"toggle-trigger_{Guid.NewGuid():N}";
    
    [Parameter][EditorRequired] 
    public RNote? RNote { get; set; }
    
    [Parameter] 
    public bool ShowDiffs { get; set; } = true;
    
    [Parameter]
    public bool IsPinned { get; set; }
    
    [Parameter]
    public bool ShowName { get; set; }
    
    [CascadingParameter] 
    public CanExecuteContainer CanExecute { get; set; } = CanExecuteContainer.AlwaysFalse;
    
    private string Name { get; set; } = string.Empty;
    
    [Inject] 
    private IInformationProviderFactory InformationProviderFactory { get; set; } = null!;
    
    [Inject] 
    private IAuthenticationContext AuthenticationContext { get; set; } = null!;

    [Inject] 
    private ISystemClock SystemClock { get; set; } = null!;

    [Inject] 
    private ILogger<RNoteComponent> Logger { get; set; } = null!;

    /// <summary>
    /// Created from the factory on first use and then reused, so initials loaded by Catch can be
    /// read synchronously in GetInitial.
    /// </summary>
    private IInformationProvider<string, Uid>? _initialProvider;
    /// <summary>
    /// Together with _catchedFor, this records that Catch finished and for which note instance; the
    /// check is by reference, so a new RNote object with equal contents runs the whole setup again.
    /// </summary>
    private bool _catched;
    private RNote? _catchedFor;
    private bool CanEdit { get; set; }
    private bool CanDelete { get; set; }

    protected override async Task OnParametersSetAsync()
    {
        // After a run that reached the provider, later parameter updates with the same note return
        // here, so CanEdit, CanDelete and Name keep the values computed for that note.
        if (_catched && ReferenceEquals(_catchedFor, RNote))
            return;

        // With no note nothing is computed, and BuildRenderTree renders nothing either.
        if (RNote == null)
            return;
        
        var ownerId = RNote.OwnerId;

        if (InformationProviderFactory != null && _initialProvider == null)
        {
            _initialProvider = InformationProviderFactory.OfInitial();
        }
        
        if (_initialProvider != null)
        {
            // Catch is awaited before the flags are set, so the render shows an initial only after
            // it has been loaded.
            await _initialProvider.Catch([ownerId]);
            _catched = true;
            _catchedFor = RNote;
        }

        if (AuthenticationContext != null && SystemClock != null)
        {
            var principal = await AuthenticationContext.GetPrincipal();
            // Editing needs the EditRNote command allowed plus one of these: the signed-in subject
            // owns the note, the note is mutable or long-period mutable, or its keyword is "Bild"
            // or "Bericht".
            CanEdit = CanExecute.Invoke("EditRNote", RNote)
                      && (principal.GetSubjectId() == ownerId
                          || RNote.Mutable || RNote.IsLongPeriodMutable
                          || RNote.Keyword == "Bild" || RNote.Keyword == "Bericht");
            // Example: on the 30th of a month the limit is the 9th of that month, so a note
            // starting on the 9th can be deleted and one starting on the 8th cannot; deletion also
            // requires edit rights.
            var backLimit = SystemClock.LocalNow.Date.AddDays(-21);
            CanDelete = CanEdit
                && CanExecute.Invoke("RemoveRNote", RNote) 
                && RNote.From.Date.ToDateTime() >= backLimit;
        }
        
        // Because of the early return above, the name is not fetched again while the same note
        // instance stays set.
        if(ShowName && InformationProviderFactory != null)
        {
            Name = await InformationProviderFactory.OfName().GetAsync(RNote.SubjectId);
        }
    }
    
    /// <summary>
    /// Returns an empty string for a null or empty id, when no provider exists, or when the
    /// provider has no value for the id.
    /// </summary>
    private string GetInitial(Uid id)
    {
        if (id.IsNullOrEmpty())
            return string.Empty;
        return _initialProvider?.GetSync(id) ?? string.Empty;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (RNote is null)
            return;

        var hasLabels = RNote.Labels.Count > 0;

        builder.OpenElement(0, "div");
        // A pinned note gets a thicker border in the pinned colour on top of the base classes.
        builder.AddAttribute(1, "class", "rnote max-w-(--breakpoint-lg) relative border border-gray-300 break-inside-avoid bg-rnote-50 mt-1 " + (IsPinned ? "border-2 border-rnotepinned" : ""));

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "flex justify-between px-1 bg-rnote-title");

        builder.OpenElement(4, "h1");
        builder.AddAttribute(5, "class", "font-medium");
        builder.AddContent(6, RNote.GetKeyword());
        builder.CloseElement();

        if (ShowName)
        {
            builder.OpenElement(7, "div");
            builder.AddContent(8, Name);
            builder.CloseElement();
        }

        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "text-gray-600 " + (hasLabels ? "flex flex-wrap" : "") + " ");
        if (hasLabels)
        {
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "inline-block mx-2 font-light whitespace-nowrap text-ellipsis");
            builder.AddContent(13, string.Join(", ", RNote.Labels.Select(x => "#" + x)));
            builder.CloseElement();
        }

        // A note without an id gets no pin toggle or command buttons, since these pass the id as a
        // parameter or as data-id.
        if (RNote.Id != Uid.Empty)
        {
            if (CanExecute.Invoke("ChangePinRNote", RNote))
            {
                builder.OpenComponent<RNoteSwapPinComponent>(14);
                builder.AddComponentParameter(15, "RNoteId", RNote.Id.ToGuid());
                builder.AddComponentParameter(16, "SubjectId", RNote.SubjectId.ToGuid());
                builder.AddComponentParameter(17, "IsPinned", IsPinned);
                builder.CloseComponent();
            }
            if (CanExecute.Invoke("PrintRNote", RNote))
            {
                AddCommandButton(builder, 18, "button", "drucken", "PrintRNote",
                    new Microsoft.FluentUI.AspNetCore.Components.Icons.Regular.Size20.Print());
            }
            // CanEdit and CanDelete are checked against CanExecute again at render time, so a
            // cascaded container that changes after the parameters were set can still hide these
            // buttons.
            if (CanEdit && CanExecute.Invoke("EditRNote", RNote))
            {
                AddCommandButton(builder, 19, "submit", "Bericht ändern", "EditRNote",
                    new Microsoft.FluentUI.AspNetCore.Components.Icons.Regular.Size20.Edit());
            }
            if (CanDelete && CanExecute.Invoke("RemoveRNote", RNote))
            {
                AddCommandButton(builder, 20, "submit", "Bericht löschen", "RemoveRNote",
                    new Microsoft.FluentUI.AspNetCore.Components.Icons.Regular.Size20.Delete());
            }
            // There are two history buttons, ViewVersions2 for mutable notes and ViewVersions for
            // notes with versions, and both can appear at once.
            if (RNote.Mutable && CanExecute.Invoke("ViewVersions2", RNote))
            {
                AddCommandButton(builder, 21, "submit", "Verlauf öffnen", "ViewVersions2",
                    new Microsoft.FluentUI.AspNetCore.Components.Icons.Regular.Size20.History());
            }
            if (RNote.HasDocumentRefs() && CanExecute.Invoke("ViewDocs", RNote))
            {
                AddCommandButton(builder, 22, "submit", "Dokument öffnen", "ViewDocs",
                    new Microsoft.FluentUI.AspNetCore.Components.Icons.Regular.Size20.Document());
            }
            if (RNote.HasVersions() && CanExecute.Invoke("ViewVersions", RNote))
            {
                AddCommandButton(builder, 23, "submit", "Verlauf öffnen", "ViewVersions",
                    new Microsoft.FluentUI.AspNetCore.Components.Icons.Regular.Size20.History());
            }
        }

        builder.OpenElement(24, "div");
        builder.AddAttribute(25, "class", "inline-block right-0 whitespace-nowrap text-ellipsis");
        builder.AddContent(26, DateRange.FormatString(RNote.From, RNote.To, ""));
        builder.AddContent(27, ", ");
        // Until Catch has finished no initial is looked up, so the text ends with the comma
        // separator.
        builder.AddContent(28, _catched ? GetInitial(RNote.OwnerId) : string.Empty);
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(29, "\r\n\r\n        ");
        builder.OpenElement(30, "div");
        builder.AddAttribute(31, "class", "expand-container");

        // The hidden checkbox holds the expanded state in the browser; the label further down
        // targets it through _toggleId, and this component attaches no event handler for it.
        builder.OpenElement(32, "input");
        builder.AddAttribute(33, "type", "checkbox");
        builder.AddAttribute(34, "id", _toggleId);
        builder.AddAttribute(35, "class", "toggle-checkbox hidden");
        builder.CloseElement();

        builder.AddMarkupContent(36, "\r\n            ");
        builder.OpenElement(37, "div");
        builder.AddAttribute(38, "class", "content-box-overflow");
        builder.OpenElement(39, "div");
        builder.AddAttribute(40, "class", "m-0.5");

        // The body shows forms first, then the markdown text, then the document references, all
        // inside the overflow box that the checkbox expands.
        builder.OpenComponent<RNoteFormsComponent>(41);
        builder.AddComponentParameter(42, "RNote", RNote);
        builder.AddComponentParameter(43, "ShowDiffs", ShowDiffs);
        builder.CloseComponent();

        builder.AddMarkupContent(44, "\r\n\r\n                    ");
        builder.OpenComponent<Telbezo.Data.Poco.RazorComponents.Components.MarkdownComponent>(45);
        builder.AddComponentParameter(46, "Content", RNote.GetMD());
        builder.CloseComponent();

        builder.AddMarkupContent(47, "\r\n\r\n                    ");
        builder.OpenComponent<RNoteDocumentRefsComponents>(48);
        builder.AddComponentParameter(49, "RNote", RNote);
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(50, "\r\n            ");
        builder.OpenElement(51, "label");
        builder.AddAttribute(52, "for", _toggleId);
        builder.AddAttribute(53, "class", "expand-button-trigger btn m-2");
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Wraps each button in a region so its inner sequence numbers 0 to 11 start afresh without
    /// clashing with the caller's; the caller passes a distinct sequence per button, so diffing
    /// stays stable when some buttons are left out.
    /// </summary>
    private void AddCommandButton(RenderTreeBuilder builder, int sequence, string type, string title, string commandId,
        Microsoft.FluentUI.AspNetCore.Components.Icon icon)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "type", type);
        builder.AddAttribute(2, "title", title);
        builder.AddAttribute(3, "class", "btn btn-xs btn-primary m-0.5");
        builder.AddAttribute(4, "data-commandid", commandId);
        // RNote is non-null here because BuildRenderTree, the only caller, returns early on a null
        // note.
        builder.AddAttribute(5, "data-id", RNote!.Id.ToGuidString());
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "pointer-events-none");
        builder.OpenComponent<IconComponent>(8);
        builder.AddComponentParameter(9, "Icon", icon);
        builder.AddComponentParameter(10, "Size", 20);
        builder.AddComponentParameter(11, "Color", "white");
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }
}
