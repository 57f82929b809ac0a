using Telbezo.Data;
using Telbezo.Data.Cqrs.PdfReport;
using Telbezo.Infrastructure;

namespace Telbezo.Module.Care.Engagements;

/// <summary>
/// Filters of the engagements report: the period and either the current client or the current
/// employee (selecting one deselects the other and deselecting drops its id).
/// </summary>
public class EngagementsQuerySettings : NotifyPropertyChangedBase
{
    private bool _selectClient;
    private bool _selectEmployee;
    private LocalDate _from = LocalDate.Today;
    private LocalDate _to = LocalDate.Today;
    private Uid _employeeID;
    private Uid _clientID;

    public bool SelectClient
    {
        get => _selectClient;
        set
        {
            if (!SetProperty(ref _selectClient, value, () => SelectClient)) return;
            if (SelectClient && SelectEmployee) SelectEmployee = false;
            if (!SelectClient) ClientID = null;
        }
    }

    public bool SelectEmployee
    {
        get => _selectEmployee;
        set
        {
            if (!SetProperty(ref _selectEmployee, value, () => SelectEmployee)) return;
            if (SelectClient && SelectEmployee) SelectClient = false;
            if (!SelectEmployee) EmployeeID = null;
        }
    }

    public LocalDate From
    {
        get => _from;
        set
        {
            if (SetProperty(ref _from, value, () => From) && From > To) To = From;
        }
    }

    public LocalDate To
    {
        get => _to;
        set
        {
            if (SetProperty(ref _to, value, () => To) && To < From) From = To;
        }
    }

    public Uid EmployeeID
    {
        get => _employeeID;
        set => SetProperty(ref _employeeID, value, () => EmployeeID);
    }

    public Uid ClientID
    {
        get => _clientID;
        set => SetProperty(ref _clientID, value, () => ClientID);
    }

    /// <summary>
    /// The report query of the filters: for the selected client or employee, else for neither.
    /// </summary>
    public EngagementsPdfQuery Query
    {
        get
        {
            var query = new EngagementsPdfQuery { From = From, To = To };
            if (SelectClient && ClientID != null) query.ClientId = ClientID;
            else if (SelectEmployee && EmployeeID != null) query.EmployeeId = EmployeeID;
            return query;
        }
    }
}
