using System;
using Telbezo.Data.Care;
using Telbezo.Utils;

namespace Telbezo.Data.Care
{
    public static class IPlanTaskDefinitionExtensions
    {
        public static int GetSpan(this IPlanTaskDefinition d)
        {
            // A null definition yields 0.
            if (d == null) return 0;

           // Missing "Span" key or a non-integer value both yield 0, so callers cannot distinguish
           // them.
           if (!d.DataCollection.TryGetValue("Span",out var s) || !int.TryParse(s,out var r))
            {
                return 0;
            }

            return r;
        }

    }
}
