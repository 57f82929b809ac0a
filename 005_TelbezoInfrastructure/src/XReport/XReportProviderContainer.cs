/*
 * Wraps a lazy report provider together with a selection flag that controls its lifetime.
 * Selecting makes ProviderValue return the provider, which creates it on first read, and activates
 * it if it is an inactive IActivate. Deselecting deactivates it only if it was already created.
 * While unselected, ProviderValue returns default, so bound views only see the provider while it
 * is selected.
 */
using System.Linq.Expressions;
using Caliburn.Micro;

namespace Telbezo.Infrastructure.XReport;

public class XReportProviderContainer<T> : NotifyPropertyChangedBase2, IXReportProviderContainer<T>
{
    private bool _isSelected;

    public XReportProviderContainer(Lazy<T> xReportProvider, string group, int sort)
    {
        this.Provider = xReportProvider;
        // Name holds the group passed in.
        this.Name = group;
        this.Sort = sort;

        AddDependent(xReportProvider);
    }


    public bool IsSelected
    {
        get => _isSelected;
        set
        {
            if (SetProperty(ref _isSelected, value, () => IsSelected))
            {
                // Raised only on an actual change, so bindings re-read ProviderValue; that read is
                // what creates the lazy value.
                ReportPropertyChanged("ProviderValue");
                if (IsSelected)
                {
                    if (ProviderValue is IActivate { IsActive: false } x)
                    {
                        // Activation is started without being awaited, so the setter returns
                        // before it finishes.
                        x.ActivateAsync();
                    }
                }

                // IsValueCreated is checked first so that deselecting never creates a provider
                // only to deactivate it.
                if (!IsSelected && Provider.IsValueCreated)
                {
                    if (Provider.Value is IDeactivate x)
                        x.DeactivateAsync(true);
                }
            }
        }
    }

    public Lazy<T> Provider { get; }

    public T ProviderValue
    {
        get
        {
            if (IsSelected)
                return this.Provider.Value;

            return default(T);
        }
    }

    public string Name { get; }

    public int Sort { get; }
}
