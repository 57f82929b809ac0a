using System.Net;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Data.Adm;
using Telbezo.Data.Scopes;
using Telbezo.Data.Poco.RazorComponents.Components;

namespace Telbezo.Data.Poco.RazorComponents.Administration;

/// <summary>
/// Shows a subject's absences with a header whose edit command depends on the cascaded permission
/// check.
/// </summary>
public class AbsencesComponent : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // With no injected scope neither header nor table renders.
        if (Absences != null)
        {
            __builder.OpenComponent<SectionHeader>(0);
            __builder.AddComponentParameter(1, "Model", HeaderModel());
            __builder.CloseComponent();

            __builder.OpenElement(2, "table");
            __builder.AddAttribute(3, "class", "table-auto w-full border-collapse");

            __builder.OpenElement(4, "tbody");

            // Entries with no end date are shown, as are those ending this year or later; ones
            // that ended in an earlier year are hidden.
            foreach (var e in Absences.Entries.Where(x => x.To ==null || !(x.To.Year < DateTime.Today.Year)))
            {
                __builder.OpenElement(5, "tr");

                __builder.OpenElement(6, "td"); 
                __builder.AddAttribute(7, "width", "25%"); 
                __builder.AddContent(8, e.Keyword);
                __builder.CloseElement();
                __builder.AddMarkupContent(9, "\r\n                    ");

                __builder.OpenElement(10, "td");
                __builder.AddAttribute(11, "width", "25%"); 
                __builder.AddContent(12, DateRange.FormatString(e.From, e.To, ""));
                __builder.CloseElement();
                __builder.AddMarkupContent(13, "\r\n                    ");

                __builder.OpenElement(14, "td");
                __builder.AddAttribute(15, "width", "50%");
                __builder.AddAttribute(16, "class", "small");
                // The note is HTML-encoded before line breaks become br tags, so only those tags
                // reach the page as markup.
                if (!string.IsNullOrEmpty(e.Note)) { __builder.AddMarkupContent(17, WebUtility.HtmlEncode(e.Note).Replace(Environment.NewLine, "<br/>")); }
                __builder.CloseElement();
                __builder.CloseElement();

            }

            __builder.CloseElement();
            __builder.CloseElement();
        }
    }


    [CascadingParameter]
    public CanExecuteContainer CanExecute { get; set; } = CanExecuteContainer.AlwaysFalse;

    #region Required Properties

    /// <summary>
    /// Subject: Uid
    /// </summary>
    [Parameter, EditorRequired] public Guid? SubjectId { get; set; }

    #endregion
    #region Optional Properties

    [Parameter] public DateTime? Date { get;set; }

    #endregion
    #region Dependecy Injektion

    [Inject] private AbsencesScope Absences { get; set; } = null!;

    #endregion

    private SectionHeaderScope HeaderModel()
    {
        var model = new SectionHeaderScope("Abwesenheiten", string.Empty, string.Empty);
        // The edit command is added only when the check allows it for this subject.
        if (CanExecute.Invoke("EditAbsences", new CanExecuteContainer.Subject2(SubjectId)))
        {
            model = model.AddCommand(new SectionHeaderScope.Command(
                                                                 "EditAbsences",
                                                                 "ändern",
    [
        ("subjectid", $"{SubjectId}"),

    ]));
        }

        return model;
    }

    protected override async Task OnInitializedAsync()
    {
        // Loading is skipped without a subject id, leaving the scope as it was.
        if (SubjectId.HasValue && Absences != null)
        {
            var subjectId = SubjectId.ToUidEx();
            await Absences.SetSubjectId(subjectId, Date.ToLocalDateEx());
        }
        await base.OnInitializedAsync();
    }
}
