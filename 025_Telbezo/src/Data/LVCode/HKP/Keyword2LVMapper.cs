/*
 * Overrides the base stream hook to return the embedded Keyword2LVMapping.txt resource from this
 * class's assembly.
 */
using System.IO;

namespace Telbezo.Data.LVCode.HKP
{
    public class Keyword2LVMapper : Keyword2LVMapperBase
    {
        protected override Stream GetManifestResourceStream()
        {
            return GetType()
                .Assembly.GetManifestResourceStream(@"Telbezo.Data.LVCode.HKP.Keyword2LVMapping.txt");
        }
    }
}
