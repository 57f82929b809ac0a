using System.Collections.Generic;
using System.Linq;
using Telbezo.Data.Care.Signing;

namespace Telbezo.Data.Scopes;

/// <summary>
/// Groups SigningSchedule items under string keys and returns them as LINQ groupings.
/// </summary>
public interface ISigningScheduleGroupingStrategy
{
    IEnumerable<IGrouping<string, SigningSchedule>> Group(IEnumerable<SigningSchedule> schedules);
}
