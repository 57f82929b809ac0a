using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Telbezo.Start.Components.Pages;

[Authorize(Policy = "Authorized")]
public partial class Support : ComponentBase
{
}
