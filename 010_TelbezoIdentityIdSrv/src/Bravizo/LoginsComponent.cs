/*
 * Loads the logins of a tenant and renders them as a listbox named userId. OnInitializedAsync
 * resolves the Tenant parameter to a connection string, reads the entries from LoginsProvider and
 * keys them by id. BuildRenderTree renders nothing while that dictionary is empty. A failed load
 * is logged and leaves the dictionary empty.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.CompilerServices;
using Microsoft.Extensions.Logging;

namespace Telbezo.Identity.IdSrv.Bravizo;

public class LoginsComponent : ComponentBase
{
  protected override void BuildRenderTree(
    #nullable disable
    Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
  {
    // Logins is still empty when Tenant is empty, no connection string is found, or loading threw;
    // in each case nothing is rendered.
    if (this.Logins.Count > 0)
    {
      __builder.OpenComponent<Microsoft.FluentUI.AspNetCore.Components.FluentListbox<string>>(0);
      __builder.AddComponentParameter(1, "Id", (object) "userId");
      __builder.AddComponentParameter(2, "Name", (object) "userId");
      __builder.AddComponentParameter(3, "Autofocus", (object) RuntimeHelpers.TypeCheck<bool>(true));
      // One row per login plus the blank first option, capped at 10: 3 logins give 4 rows, 20
      // logins give 10.
      __builder.AddComponentParameter(4, "Size", (object) RuntimeHelpers.TypeCheck<int>(Math.Min(10, this.Logins.Count + 1)));
      __builder.AddComponentParameter(5, "onkeydown", (object) "OnListBoxKey(this, event)");
      __builder.AddAttribute(6, "ChildContent", (RenderFragment) (__builder2 =>
      {
        // An option with an empty value is added ahead of the logins.
        __Blazor.Telbezo.Identity.IdSrv.Bravizo.LoginsComponent.TypeInference.CreateFluentOption_0<string>(__builder2, 7, null, 8, "", 9, true);
        foreach (KeyValuePair<string, string> login in this.Logins)
        {
          // Each option takes the login key, the entry id, as its value, shows the name as its
          // text and carries the script call ShowEnterPassword().
          __Blazor.Telbezo.Identity.IdSrv.Bravizo.LoginsComponent.TypeInference.CreateFluentOption_1<string>(__builder2, 10, null, 11, "ShowEnterPassword()", 12, "text-lg p-2", 13, login.Key, 14, (RenderFragment) (__builder3 => __builder3.AddContent(15, login.Value)));
        }
      }));
      __builder.CloseComponent();
    }
  }

  [Inject]
  private ConnectionStringProvider? csProvider { get; set; }

  [Inject]
  private ILogger<LoginsComponent>? logger { get; set; }

  /// <summary>
  /// Starts empty, so a render before or without a successful load shows no listbox.
  /// </summary>
  private Dictionary<string, string> Logins { get; set; } = new Dictionary<string, string>(0);

  [Parameter]
  public string Tenant { get; set; } = string.Empty;

  protected override async Task OnInitializedAsync()
  {
    if (!string.IsNullOrEmpty(this.Tenant))
    {
      string tenant = this.csProvider?.ForTenant(this.Tenant);
      if (!string.IsNullOrEmpty(tenant))
      {
        LoginsProvider loginsProvider = new LoginsProvider(tenant);
        try
        {
          // ToDictionary throws on a repeated id; the catch below then logs it and Logins keeps
          // its empty value.
          this.Logins = ((IEnumerable<LoginsProvider.Entry>) await loginsProvider.GetEntries("*")).ToDictionary<LoginsProvider.Entry, string, string>((Func<LoginsProvider.Entry, string>) (x => x.Id.ToString()), (Func<LoginsProvider.Entry, string>) (x => x.Name));
        }
        catch (Exception ex)
        {
          this.logger?.LogError(ex, nameof (OnInitializedAsync));
        }
      }
    }
  }
}
