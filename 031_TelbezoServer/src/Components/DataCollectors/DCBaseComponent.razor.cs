/*
 * Binds a collector component to one entry of a shared string dictionary. The parent passes the
 * dictionary, key and date as one tuple parameter, and OnParametersSet hands them once to the
 * IDataCollector.SetValue implementation. After that, derived components read and write that entry
 * through GetValue and SetValue. AfterDataCollectionSet lets subclasses react once the binding
 * exists.
 */
using Microsoft.AspNetCore.Components;
using Telbezo.Data;
using Telbezo.Infrastructure.Care.Documentation;

namespace Telbezo.Server.Components.DataCollectors;

/// <summary> Data collector component where the output value is always a single string
/// </summary>
public abstract class DCBaseComponent : ComponentBase, IDataCollectorComponent
{
    [Parameter]
    public (IDictionary<string, string>?, string?, LocalDate?) SetValueProperty { 
        get; 
        set; 
    }
    
    [Parameter]
    public bool IsFirst
    {
        get;
        set;
    }

    private IDictionary<string, string>? _dataCollection;
    private string _key = string.Empty;
    
    protected void SetValue (string? value)
    {
        if (_dataCollection != null)
        {
            if (_dataCollection.ContainsKey(_key) == false)
            {
                // Null is stored as an empty string, so GetValue returns "" for both a cleared
                // entry and a missing one.
                _dataCollection.Add(_key, value ?? string.Empty);
            }
            else if (_dataCollection[_key] != value)
            {
                _dataCollection[_key] = value ?? string.Empty;
            }
        }
    }

    protected string GetValue ()
    {
        return (_dataCollection != null && _dataCollection.ContainsKey(_key)) 
               ? _dataCollection[_key] 
               : string.Empty;
    }
    
    protected override void OnParametersSet()
    {
        
        // Binding starts only when at least one tuple item is non-null, and only while no
        // dictionary is bound, so later parameter sets never rebind.
        if (SetValueProperty is not (null, null, null))
        {
            if (_dataCollection == null)
            {
                ((IDataCollector)this).SetValue(
                    SetValueProperty.Item1!, 
                    SetValueProperty.Item2!, 
                    SetValueProperty.Item3!);
            }
        }
        
        base.OnParametersSet();
    }

    void IDataCollector.SetValue(IDictionary<string, string> dataCollection, string key, LocalDate date)
    {
        _dataCollection = dataCollection;
        _key = key;

        AfterDataCollectionSet();
    }
    
    /// <summary>
    /// Called after SetValue was called. Only when _dataCollection has been 
    /// and key have been set.
    /// </summary>
    protected virtual void AfterDataCollectionSet()
    {
    }
}
