/*
 * Renders one collector component for each key of the DataCollection dictionary, choosing its type
 * through the injected resolver and passing the dictionary, key and date as one tuple. The render
 * fragment is rebuilt only when the comma-joined key list changes, so edits to values inside the
 * dictionary do not recreate it. Keys without a resolved type are shown as plain text, and only
 * the first rendered component gets IsFirst set.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Data;

namespace Telbezo.Server.Components.DataCollectors;

public class DataCollectionComponent : ComponentBase
{
    [Inject]
    public DataCollectorTypeResolver? DataCollectorTypeResolver { get; set; }
    
    [Parameter]
    public IDictionary<string, string>? DataCollection { get; set; }
    
    [Parameter]
    public LocalDate? Date { get; set; }
    
    private RenderFragment? DataCollectors { get; set; }

    private string _setDataCollectorKeys = string.Empty;
    
    protected override void OnParametersSet()
    {
        if (DataCollection != null && DataCollectorTypeResolver != null)
        {
            var keys = string.Join(",", DataCollection.Keys);
            if (keys != _setDataCollectorKeys)
            {
                _setDataCollectorKeys = keys;

                DataCollectors = builder =>
                {
                    // isFirst stays true past unresolved keys, so the flag goes to the first
                    // resolved component rather than to the first key.
                    var isFirst = true;
                    foreach (var dataCollectorType in DataCollection)
                    {
                        if (DataCollectorTypeResolver.ResolveType(dataCollectorType.Key) is { } dcType)
                        {
                            builder.OpenComponent(0, dcType);
                            builder
                                .AddAttribute(1, nameof(DCBaseComponent.SetValueProperty),
                                    (DataCollection, dataCollectorType.Key, Date));
                            if (isFirst)
                            {
                                builder
                                    .AddAttribute(2, nameof(DCBaseComponent.IsFirst), true);
                                isFirst = false;
                            }
                            builder
                                .CloseComponent();
                        } 
                        else
                        {
                            builder.AddContent(2, dataCollectorType.Key);
                        }
                    }
                };
            }
        }
        else
        {
            // Clearing the key cache makes the next non-null dictionary rebuild the fragment even
            // if its keys match the old ones.
            DataCollectors = null;
            _setDataCollectorKeys = string.Empty;
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddContent(0, DataCollectors);
    }
}
