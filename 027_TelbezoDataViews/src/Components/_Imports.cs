/*
 * Holds only namespace imports; the class and its empty method do nothing.
 */
using Telbezo.Data.Care;
using Telbezo.Data.Cqrs.Documents;
using Telbezo.Data.Poco.RazorComponents;
using Telbezo.Utils.Web;

namespace Telbezo.Data.Views.Components;

public class _Imports
{
    protected void Execute()
    {
    }
}
