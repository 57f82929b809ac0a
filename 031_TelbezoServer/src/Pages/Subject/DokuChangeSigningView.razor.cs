/*
 * A subject settings page that shows one button for each named task-overview range from
 * TimingContext. Clicking a button saves that range's key under the "tvr" setting. It then
 * navigates to the subject's doku page for the same Diff and passes the key as the tvr query
 * value. A nested render-mode attribute makes the page interactive on the server without
 * prerendering.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;

using Telbezo.Common.Interval;
using Telbezo.Data.Settings;
using Telbezo.Server.Shared;




namespace Telbezo.Server.Pages.Subject;


[Authorize]
[Layout(typeof(SubjectSettingsLayout))]
[InteractiveServerNoPrerender]
[Route("/Subject/{subjectId:guid}/doku/csv/{diff:int?}")]
public class DokuChangeSigningView : ComponentBase
{
    [Parameter] public System.Guid SubjectId { get; set; }
    [Parameter] public int Diff { get; set; }

    /// <summary>
    /// Keys are the values that get stored; the dictionary values are the button labels.
    /// </summary>
    private IDictionary<string, string> Entries { get; } = TimingContext.GetTaskOverviewRangeNames();

    [Inject] private IDbSettingsProvider settingsProvider { get; set; }
    [Inject] private NavigationManager navigationManager { get; set; }


    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "m-5 flex flex-col");
        foreach (var entry in Entries)
        {
            builder.OpenElement(2, "button");
            builder.AddAttribute(3, "class", "btn m-2");
            // In C#, each foreach iteration gets its own entry variable, so every button's lambda
            // passes its own key.
            builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnClick(entry.Key)));
            builder.AddContent(5, entry.Value);
            builder.CloseElement();
        }
        builder.CloseElement();
    }


    private async Task OnClick( string key )
    {
        // The setting write is awaited, so it finishes before navigation starts.
        await settingsProvider.SetSettings("tvr", key);
        navigationManager.NavigateTo($"Subject/{SubjectId}/doku/{Diff}?tvr={key}", forceLoad: false);
    }


    private sealed class InteractiveServerNoPrerenderAttribute : RenderModeAttribute
    {
        public override IComponentRenderMode Mode => new InteractiveServerRenderMode(prerender: false);
    }
}
