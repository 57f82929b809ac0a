/*
 * Code-behind for an authorized page shown in CanExecuteLayout; its only state is an optional
 * subject id read from the query string.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Telbezo.Data.Poco.RazorComponents.Administration;
using Telbezo.Data.Views.Components.Layout;

namespace Telbezo.Data.Views.Components.Pages;

[Layout(typeof(CanExecuteLayout))]
[Authorize]
public partial class ClientMasterdata : ComponentBase
{    
    [SupplyParameterFromQuery]
    private Guid? subjectId {get;set;}
}
