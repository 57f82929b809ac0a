/*
 * Renders selected components for one subject on two dates and merges each pair into an HTML diff
 * that ends up in DiffContent. OnInitializedAsync builds an HtmlRenderer from the injected
 * services, picks components by the Kind query values and calls CreateDiff for each in a fixed
 * order. CreateDiff renders the component once for each date that is given and passes both outputs
 * to HtmlDiff only when both exist. The Id, Date1 and Date2 query values are shared by every
 * component rendered in one request.
 */
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Telbezo.Data.Poco.RazorComponents;
using Telbezo.Data.Poco.RazorComponents.Administration;
using Telbezo.Data.Poco.RazorComponents.Care;

namespace Telbezo.Data.Views.Components.Pages;

[Authorize]
public partial class Diff : ComponentBase
{
    /// <summary>
    /// Passed under whatever id parameter name the caller of CreateDiff supplies, such as SubjectId
    /// or SubjectTextId.
    /// </summary>
    [SupplyParameterFromQuery]
    private Guid? Id { get; set; }
    
    /// <summary>
    /// Each date that is present produces one rendering; with only one date the raw HTML of that
    /// rendering is shown without diff markup.
    /// </summary>
    [SupplyParameterFromQuery]
    private DateTime? Date1 { get; set; }
    
    [SupplyParameterFromQuery]
    private DateTime? Date2 { get; set; }
    
    /// <summary>
    /// From and To are used only for the dossier rendering.
    /// </summary>
    [SupplyParameterFromQuery]
    private DateTime? From { get; set; }
    
    [SupplyParameterFromQuery]
    private DateTime? To { get; set; }
    
    /// <summary>
    /// Matched case-insensitively; an empty array selects cmd, ps, a, b, pp and emd, while dok and
    /// rnote appear only when named explicitly.
    /// </summary>
    [SupplyParameterFromQuery]
    private string[] Kind { get; set; } = [];

    /// <summary>
    /// The component outputs are concatenated with no separator, in the order the kinds are
    /// checked, not the order given in Kind.
    /// </summary>
    private string DiffContent { get; set; } = string.Empty;

    [Inject] 
    private IServiceProvider ServiceProvider { get; set; }
    
    protected override async Task OnInitializedAsync()
    {
        // Leaves DiffContent empty.
        if (ServiceProvider is null)
        {
            return;
        }

        var loggerFactory = ServiceProvider.GetRequiredService<ILoggerFactory>();
        
        // Disposed when the method ends, so it stays alive through every awaited rendering below.
        using var htmlRenderer = new HtmlRenderer(ServiceProvider, loggerFactory);
        var renderer = new RazorComponentRenderer(htmlRenderer);
        
        var diffs = new List<string>();

        if (Kind.Length == 0 || Kind.Any(x =>string.Equals("cmd", x, StringComparison.OrdinalIgnoreCase)))
        {
            diffs.Add(await CreateDiff<ClientMasterdataComponent>(renderer, nameof(ClientMasterdataComponent.SubjectId)));
        }

        if (Kind.Length == 0 || Kind.Any(x =>string.Equals("ps", x, StringComparison.OrdinalIgnoreCase)))
        {
            diffs.Add(await CreateDiff<PersonenstammblattComponent>(renderer, nameof(PersonenstammblattComponent.SubjectId)));
        }
        
        if (Kind.Length == 0 || Kind.Any(x =>string.Equals("a", x, StringComparison.OrdinalIgnoreCase)))
        {
            diffs.Add(await CreateDiff<AbsencesComponent>(renderer, nameof(AbsencesComponent.SubjectId)));
        }
        
        if (Kind.Length == 0 || Kind.Any(x =>string.Equals("b", x, StringComparison.OrdinalIgnoreCase)))
        {
            diffs.Add(await CreateDiff<BranchesClientComponent>(renderer, nameof(BranchesClientComponent.SubjectId)));
        }
        
        if (Kind.Length == 0 || Kind.Any(x =>string.Equals("pp", x, StringComparison.OrdinalIgnoreCase)))
        {
            // Both renderings of the subject plan get the same fixed flags: details shown, tasks
            // hidden.
            var additionalParameters = new Dictionary<string, object>
            {
                { nameof(SubjectPlanComponent.ShowDetails) , true },
                { nameof(SubjectPlanComponent.ShowTasks) , false },
            };
            
            var resultSubjectPlan = await CreateDiff<SubjectPlanComponent>(renderer, nameof(SubjectPlanComponent.SubjectId), additionalParameters);
            
            // Aus der HTML-Datei werden die Guids entfernt, die am Anfang durchgeführter Maßnahmen angezeigt werden.
            // Sie dienen der Identifizierung der einzelnen Maßnahmen.
            // Würden sie stehen bleiben, würde die Diff-Funktionsweise beeinträchtigt.
            var replaced = resultSubjectPlan;
            {
                var regex = new Regex(@"<div id=(?<id>[({]?[a-fA-F0-9]{8}[-]?([a-fA-F0-9]{4}[-]?){3}[a-fA-F0-9]{12}[})]?)");
                var indices = regex.Matches(replaced).Select(x => new {Index = x.Index, Id = x.Groups["id"].Value}).ToArray();
            
                // Match indices refer to the unmodified string, so each insertion shifts later
                // positions by its length; offset keeps every insert point aligned with its match.
                var offset = 0;
                foreach (var index in indices)
                {
                    var insertion = $"{Environment.NewLine}<div hidden>{index.Id}</div>{Environment.NewLine}";
                    replaced = replaced.Insert(index.Index + offset, insertion);
                    offset += insertion.Length;
                }

                var regex2 = new Regex(@"<div hidden>(?<id>[({]?[a-fA-F0-9]{8}[-]?([a-fA-F0-9]{4}[-]?){3}[a-fA-F0-9]{12}[})]?)</div>");
                replaced = regex2.Replace(replaced, "");
            }
            
            diffs.Add(replaced);
        }
        
        if (Kind.Any(x =>string.Equals("dok", x, StringComparison.OrdinalIgnoreCase)))
        {
            // From and To may be null and are passed through unchanged.
            var additionalParameters = new Dictionary<string, object>
            {
                { nameof(SubjectDossierComponent.From) , From },
                { nameof(SubjectDossierComponent.To) , To },
            };
            
            diffs.Add(await CreateDiff<SubjectDossierComponent>(renderer, nameof(SubjectDossierComponent.SubjectId), additionalParameters));
        }
        
        if (Kind.Any(x =>string.Equals("rnote", x, StringComparison.OrdinalIgnoreCase)))
        {
            // This component takes the query Id under SubjectTextId instead of SubjectId.
            diffs.Add(await CreateDiff<RNoteComponent2>(renderer, nameof(RNoteComponent2.SubjectTextId)));
        }

        if (Kind.Length == 0 || Kind.Any(x =>string.Equals("emd", x, StringComparison.OrdinalIgnoreCase)))
        {
            diffs.Add(await CreateDiff<EmployeeMasterdataComponent>(renderer, nameof(EmployeeMasterdataComponent.SubjectId)));
        }
        
        // Because each kind is tested with Any, repeating a value in Kind does not repeat its
        // output.
        DiffContent = string.Join("", diffs);
    }

    /// <summary>
    /// Returns an empty string when neither date is set, the single rendering when one date is set,
    /// and the HtmlDiff of the Date1 and Date2 renderings when both are set.
    /// </summary>
    private async Task<string> CreateDiff<T>(
        RazorComponentRenderer renderer, 
        string nameofIdParameter, 
        Dictionary<string, object>? additionalParameters = null,
        Action<Dictionary<string, object>>? configParameters = null) 
        where T : IComponent
    {
        string? content1 = null;
        string? content2 = null;
        
        if (Date1.HasValue)
        {
            // Copies additionalParameters so the two renderings never share one dictionary; the
            // initializer uses Add, so an additionalParameters entry with the id or Date key
            // throws ArgumentException.
            var parameters = new Dictionary<string, object>(additionalParameters ?? new ())
            {
                { nameofIdParameter, Id },
                { nameof(ClientMasterdataComponent.Date), Date1 }
            };
            // Runs after the defaults are filled in, so it can add or overwrite any entry,
            // including the id and the date.
            configParameters?.Invoke(parameters);
                
            content1 = await renderer.RenderComponent<T>(parameters);
        }

        if (Date2.HasValue)
        {
            var parameters = new Dictionary<string, object>(additionalParameters ?? new ())
            {
                { nameofIdParameter, Id },
                { nameof(ClientMasterdataComponent.Date), Date2 }
            };
            configParameters?.Invoke(parameters);
            
            content2 = await renderer.RenderComponent<T>(parameters);
        }

        if (content1 == null)
        {
            return content2 ?? string.Empty;
        }
        
        if (content2 == null)
        {
            return content1;
        }

        return HtmlDiff(content1, content2);
    }
    
    /// <summary>
    /// c1 is treated as the old version and c2 as the new one.
    /// </summary>
    private string HtmlDiff(string c1, string c2)
    {
        var hd = new HtmlDiff.HtmlDiff(c1, c2);
        
        // Keeps a dd.mm.yyyy date together as one unit, so a changed date is marked as a whole
        // rather than digit by digit.
        hd.AddBlockExpression(new Regex(@"\d\d\.\d\d\.\d\d\d\d"));
        // Keeps the phrase "bei Bedarf" together as one unit in the comparison.
        hd.AddBlockExpression(new Regex(@"bei Bedarf"));
        hd.IgnoreWhitespaceDifferences = true;
        hd.OrphanMatchThreshold = 0.2;
        hd.RepeatingWordsAccuracy = 0.5;

        var content = hd.Build();
        
        // Removes insertion and deletion elements whose content is only whitespace; the class must
        // be "diff" plus exactly three word characters, as in diffins or diffdel.
        content = new Regex("<ins class='diff\\w\\w\\w'>\\s*</ins>").Replace(content, "");
        content = new Regex("<del class='diff\\w\\w\\w'>\\s*</del>").Replace(content, "");

        return content;
    }
}
