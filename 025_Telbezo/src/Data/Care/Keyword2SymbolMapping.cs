/*
 * Supplies the keyword mapping base class with the text resource embedded in this assembly.
 */
using System.IO;

namespace Telbezo.Data.Care;

public class Keyword2SymbolMapping : LVCode.Keyword2LVMapperBase
{
    protected override Stream GetManifestResourceStream()
    {
        return GetType().Assembly.GetManifestResourceStream(
            "Telbezo.Data.Care.Keyword2SymbolMapping.txt");
    }
}
