/*
 * Opens a subject's care plan as a PDF. Permission is checked first, then the subject becomes the
 * shared "current_client" value. The plan report provider is then told to include plan and tasks
 * and is resolved into a query, and a non-null query is loaded into the PDF viewer.
 */
using System;
using System.Windows;
using System.Threading.Tasks;
using Google.Protobuf.Collections;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Engagements;
using Telbezo.Data.Cqrs.Tasks;
using Telbezo.Data.InformationProvider;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Busy;
using Telbezo.Infrastructure.Care;
using Telbezo.Infrastructure.Care.Engagements;
using Telbezo.Infrastructure.Current;
using Telbezo.Infrastructure.XReport;
using Telbezo.Data;
using Telbezo.Common.Session;

namespace Telbezo.Module.Care.Engagements;

public class EngagementsViewInfoStrategy
{
	private readonly PlanPdfReportWithoutSubscription _planXReportProvider;
    private readonly IXReportPdfViewer _pdfViewer;
    private readonly IIsBusyController _isBusyController;
    private readonly IContextPolicyClient _policyClient;
    private readonly ICurrent<Uid> _current;

    public EngagementsViewInfoStrategy(ICurrentEntityMediator currentMediator, PlanPdfReportWithoutSubscription planXReportProvider, IXReportPdfViewer pdfViewer, IIsBusyController isBusyController, IContextPolicyClient policyClient)
	{
		_planXReportProvider = planXReportProvider;
        _pdfViewer = pdfViewer;
        _isBusyController = isBusyController;
        _policyClient = policyClient;

        // This is null when no mediator is given.
        _current = currentMediator?.ResolveCurrent<Uid>("current_client");
	}

    public async Task ViewPlan(Uid subjectId)
    {
	    // The busy token stays active until the method returns, including on the early returns.
	    using var busy = _isBusyController?.Start();
		
	    // The check is skipped when no policy client is injected. Without the Intervention
	    // permission, the method returns silently.
	    if (_policyClient != null && !await _policyClient.HasPermission(Permissions.Intervention))
	    {
		    return;
	    }
	    
        // The subject is set as the current client before the report is resolved.
        _current.Current = subjectId;
        _planXReportProvider.ShowPlan = true;
        _planXReportProvider.ShowTasks = true;
        var query = await _planXReportProvider.Resolve();
        // When no query is resolved, the viewer is left untouched.
        if (query == null) return;
        
        await _pdfViewer.Load(query);

    }
}
