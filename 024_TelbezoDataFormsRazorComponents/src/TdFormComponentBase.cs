/*
 * Common parameters for form components: the typed view model and the form context.
 */
using Microsoft.AspNetCore.Components;

namespace Telbezo.Data.Forms.RazorComponents;
public abstract class TdFormComponentBase<T> : ComponentBase
{
    [Parameter]
    public T VM { get; set; }
    [Parameter]
    public FormContext Context { get; set; }
}
