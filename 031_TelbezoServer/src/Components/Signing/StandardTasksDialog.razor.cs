/*
 * Dialog body that lets the user pick one standard text through a single-selection autocomplete
 * whose search is handled by Content.Search. Choosing an option writes it into
 * Content.StandardText and calls Content.AddStandardTask. The dialog closes if StandardText is
 * empty after that call and stays open otherwise. The render tree is built by hand, binding
 * SelectedOptions two-way to the Selected property.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.CompilerServices;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.FluentUI.AspNetCore.Components;
using Telbezo.Infrastructure.Care.Documentation;

namespace Telbezo.Server.Components.Signing;

public class StandardTasksDialogComponent : ComponentBase,
    IDialogContentComponent<FromStandardTasksMessageContainer>
{
    [Parameter] 
    public FromStandardTasksMessageContainer Content { get; set; } = default!;

    [CascadingParameter] 
    public FluentDialog Dialog { get; set; } = default!;

    public IEnumerable<string> Selected
    {
        get => string.IsNullOrEmpty(Content.StandardText)
            ? []
            : new[] { Content.StandardText };
        set
        {
            // Only the first selected item is used; clearing the selection sets StandardText to
            // null, and nothing is added.
            Content.StandardText = value?.FirstOrDefault();

            if (string.IsNullOrEmpty(Content.StandardText) == false)
            {
                AddStandard();
            }
        }
    }

    private async Task AddStandard()
    {
        if (string.IsNullOrEmpty(Content.StandardText) == false)
        {
            await Content.AddStandardTask();
            if (string.IsNullOrEmpty(Content.StandardText))
            {
                await Dialog.CloseAsync();
            }
        }
    }

    private async Task OnSearchAsync(OptionsSearchEventArgs<string> e)
    {
        // The results replace the autocomplete's option list for the typed text.
        e.Items = await Content.Search(e.Text);
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<FluentAutocomplete<string>>(0);
        __builder.AddComponentParameter(1, "Class", "w-full");
        // Limits the autocomplete to one chosen option, matching the single-item form of Selected.
        __builder.AddComponentParameter(2, "MaximumSelectedOptions",
            RuntimeHelpers.TypeCheck<int?>(1));
        __builder.AddComponentParameter(3, "OnOptionsSearch",
            EventCallback.Factory.Create<OptionsSearchEventArgs<string>>(this, OnSearchAsync));
        __builder.AddComponentParameter(4, "SelectedOptions", Selected);
        // Selection changes flow back through the Selected setter, which is what triggers the add.
        __builder.AddComponentParameter(5, "SelectedOptionsChanged",
            EventCallback.Factory.Create<IEnumerable<string>>(this,
                RuntimeHelpers.CreateInferredEventCallback(this, __value => Selected = __value, Selected)));
        __builder.AddComponentParameter(6, "SelectedOptionsExpression",
            RuntimeHelpers.TypeCheck<Expression<Func<IEnumerable<string>>>>(() => Selected));
        __builder.CloseComponent();
    }
}
