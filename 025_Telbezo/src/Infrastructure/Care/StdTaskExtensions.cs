/*
 * Reads a standard task's DataCollection text as JSON into a string-to-string dictionary, and
 * returns an empty dictionary when that text is null or empty.
 */
using System.Collections.Generic;
using Telbezo.Common;
using Telbezo.Data.Standards;

namespace Telbezo.Infrastructure.Care
{
    public static class StdTaskExtensions
    {
        public static IDictionary<string, string> GetDataCollection(this StdTask stdTask)
        {
            if (string.IsNullOrEmpty(stdTask.DataCollection))
                return new Dictionary<string, string>();

            return JsonTdSerializer.DeserializeObject<Dictionary<string, string>>(stdTask.DataCollection);
        }
    }
}
