/*
 * Employee variant of the current-subject view model: it hands its services to the base class,
 * fixes the subject attribute to Employee and gives the view a constant caption for display.
 */
using Telbezo.Common.Services;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.InformationProvider;

namespace Telbezo.Module.Administration;

public class CurrentEmployeeViewModel : CurrentSubjectViewModel
{
    public CurrentEmployeeViewModel(CurrentBranchViewModel currentBranch,IEventAggregator ea, ICmdQryEngine qryEngine, IInformationProviderFactory informationProviderFactory) : base(currentBranch, ea, qryEngine, informationProviderFactory)
    {
        DisplayName = "Mitarbeiter";
        Init();
    }

    public string DisplayName { get; }

    protected override SubjectAttribute Attribute { get; } = SubjectAttribute.Employee;
}
