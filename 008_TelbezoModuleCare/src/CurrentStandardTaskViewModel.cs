/*
 * Concrete entry-list screen for label type 2. It passes the query engine and that type to the
 * shared base, which loads, filters and runs commands.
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
public class CurrentStandardTaskViewModel : CurrentStandardViewModelBase 
    {
    public CurrentStandardTaskViewModel(ICmdQryEngine qryEngine):base(qryEngine, 2)
        {
        DisplayName = "StandardTasks";
        }

    public string DisplayName { get; }
    }
}
