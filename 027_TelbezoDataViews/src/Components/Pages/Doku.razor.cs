/*
 * Loads the data for a documentation page. It first settles the task view range, taking the query
 * value, then the stored "tvr" setting, then the timing context default. It turns an optional Date
 * into a day offset from today and asks the timing context for the date ranges at that offset. It
 * then queries one signing subject covering the span of those ranges. CanExecute is exposed for
 * the page's commands and refuses the wound commands.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Http.Extensions;
using Serilog;
using Telbezo.Common;
using Telbezo.Common.Interval;
using Telbezo.Data.Care.Signing;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Care;
using Telbezo.Data.Poco.RazorComponents;
using Telbezo.Data.Settings;
using Telbezo.Data.Views.Components.Layout;

namespace Telbezo.Data.Views.Components.Pages;

[Layout(typeof(BaseLayout))]
[Authorize]
public partial class Doku : ComponentBase
{
    [SupplyParameterFromQuery]
    public Guid? subjectId { get; set; }

    [Inject] 
    private IDbSettingsProvider settingsProvider { get; set; } = null!;
    
    [Inject] 
    private ITimingContextProvider timingContextProvider { get; set; } = null!;
    
    [SupplyParameterFromQuery]
    public string Date { get; set; } = string.Empty;

    [SupplyParameterFromQuery(Name = "tvr")]
    public string TaskViewRange { get; set; } = string.Empty;
    
    [SupplyParameterFromQuery]
    public int? LookAhead { get; set; }
    
    [SupplyParameterFromQuery]
    public int? LookBehind { get; set; }
    
    /// <summary>
    /// Day offset from today; replaced by the offset of Date whenever Date parses.
    /// </summary>
    [SupplyParameterFromQuery]
    public int Diff { get; set; }

    [Inject] 
    private ICmdQryEngine cmdQueryEngine { get; set; } = null!;

    private DateRange[] Ranges { get; set; } = [];

    private SigningSubject? signingSubject;
    
    /// <summary>
    /// Only CreateWound, HideWound and ChangeWound are refused; every other command id is allowed.
    /// </summary>
    private CanExecuteContainer CanExecute { get; } = 
        CanExecuteContainer.Delegate(commandid => commandid switch 
        {
            "CreateWound" => false,
            "HideWound" => false,
            "ChangeWound" => false,
            _ => true
        });
    
    protected override async Task OnInitializedAsync()
    {
        var timingContext = await timingContextProvider.Get();
        
        if (string.IsNullOrEmpty(TaskViewRange))
        {
            // Stored under the same key as the query parameter name.
            var storedTaskViewRange = await settingsProvider.GetValue("tvr");

            if (string.IsNullOrEmpty(storedTaskViewRange))
            {
                storedTaskViewRange = timingContext.Info.DefaultViewRange;
            }
            
            Log.Information(storedTaskViewRange);
            
            TaskViewRange = storedTaskViewRange!;
        }
        
        if (!string.IsNullOrEmpty(Date) && DateTimeHelper.Parse(Date, out var date))
        {
            // A Date three days after today gives 3, and a date two days back gives -2.
            Diff = date.Subtract(DateTime.Today).Days;     
        }
        
        Ranges = timingContext.GetRanges(Diff, TaskViewRange).ToArray();

        // With no ranges no query is sent and signingSubject stays null.
        if (Ranges.Length != 0)
        {
            // The query spans from the first range's Date to the last range's To.
            var from = Ranges.First().Date;
            var to = Ranges.Last().To;
            
            var query = new GetSigningSubjectQuery()
            {
                Options = new SigningSubjectFillOptions { From = from, To = to, RNotes = true, Absences = true, PTasks = true, Tokens = true}
            };

            // Only an explicit subjectId is added to SubjectIds; otherwise the list is left as the
            // query creates it.
            if (subjectId != null)
            {
                query.SubjectIds.Add(subjectId.ToUidEx());
            }
            
            var response = await cmdQueryEngine.QueryOneEx(query);
            // Keeps just the first returned subject; a null response or an empty result leaves
            // null.
            signingSubject = response?.SigningSubjects.FirstOrDefault();
        }
    }
}
