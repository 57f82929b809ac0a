using System;
using System.Collections.Generic;
using System.Linq;
using Telbezo.Data.Care;

namespace Telbezo.Module.Administration
{
    /// <summary>
    /// The qualifications an employment can name, keyed by the qualification's name as stored in
    /// the employment (the care qualifications, without Unspecified).
    /// </summary>
    public class QualificationsProvider
    {
        public IDictionary<string, string> Qualifications { get; } = Enum.GetValues<Qualification>()
            .Where(x => x != Qualification.Unspecified)
            .ToDictionary(x => x.ToString().ToUpper(), x => x.ToString().ToUpper());
    }
}
