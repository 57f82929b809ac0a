/*
 * Renders a subject's current wounds as a Blazor component. On initialization it hands the
 * optional SubjectId parameter to the injected wound view model. HeaderModel then builds the
 * header for the whole list, and HeaderModel2 builds one per wound entry, each with create and
 * print commands whose arguments come from that view model.
 */
using Microsoft.AspNetCore.Components;
using Telbezo.Data.Scopes;

namespace Telbezo.Data.Forms.RazorComponents.Wunde;

public partial class WundenComponent : ComponentBase
{
    [Microsoft.AspNetCore.Components.Parameter, Microsoft.AspNetCore.Components.EditorRequired]
    public Guid? SubjectId { get; set; }

    [Inject]
    public Telbezo.Data.Forms.Wunde.WundenViewModel WundenViewModel { get; set; }

    protected override async Task OnInitializedAsync()
    {
        if (SubjectId.HasValue)
        {
            // The view model is updated only when a SubjectId parameter was supplied; otherwise it
            // is left as it was.
            await WundenViewModel.SetSubjectId(SubjectId.ToUidEx());
        }
        await base.OnInitializedAsync();
    }
    
    
    SectionHeaderScope HeaderModel()
    {
        SectionHeaderScope scope = new(
            "aktuelle Wunden",
                       
            string.Empty,
            string.Empty,false);

        // Without a view model the header is returned with its title but no commands.
        if (WundenViewModel != null)
        {
            // Object ids are comma-joined, so ids a and b give "a,b", and an empty list gives an
            // empty string.
            var u = string.Join(",", WundenViewModel.ObjectIds);
            scope = scope
                    .AddCommand(new SectionHeaderScope.Command("CreateWound", "neue Wunde erfassen",
                ("subjectid", WundenViewModel?.SubjectId.ToGuidString())))
                    .AddCommand(new SectionHeaderScope.Command("PrintWound", "alle Verläufe",
                    ("subjectid", WundenViewModel?.SubjectId.ToGuidString()),
                    ("objectids",u)));
        }
        return scope;
    }
    SectionHeaderScope HeaderModel2(Telbezo.Data.Forms.Wunde.WundenViewModel.Entry entry)
    {
        SectionHeaderScope scope = new(

            string.Empty,
                       
            entry.Name,
            string.Empty,false);

        if (WundenViewModel != null)
        {
            // The entry's commands pass a single objectid from its Wundbeschreibungen instead of
            // the joined list.
            scope = scope
                    .AddCommand(new SectionHeaderScope.Command("CreateWound", "neue Teilwunde erfassen",
                ("subjectid", WundenViewModel?.SubjectId.ToGuidString()),("objectid", entry.Wundbeschreibungen.ObjectId)))
                    .AddCommand(new SectionHeaderScope.Command("PrintWound", "Verlauf",
                    ("subjectid", WundenViewModel?.SubjectId.ToGuidString()),
                    ("objectid", entry.Wundbeschreibungen.ObjectId)));
        }
        return scope;
    }
    
}
