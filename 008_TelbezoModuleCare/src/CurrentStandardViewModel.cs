/*
 * Concrete entry-list screen for label type 1. The base class does all querying, filtering and
 * command handling; this class only fixes the type and display name.
 */
using Caliburn.Micro;
using Telbezo.Infrastructure.Controls;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Telbezo.Infrastructure;
using Telbezo.Common.UI;
using Telbezo.Data.Cqrs.Labels;
using Telbezo.Data.Cqrs;

namespace Telbezo.Module.Care
{
public class CurrentStandardViewModel : CurrentStandardViewModelBase
    {
    public CurrentStandardViewModel(ICmdQryEngine qryEngine):base(qryEngine, 1)
        {
        DisplayName = "Standard";
        }

    public string DisplayName { get; }
    }
}
