/*
 * Holds the two provider name strings, vmgr and telbezo.
 */
namespace Telbezo.Data.Poco.CQRS.Connect;

public static class Providers
{
    public static string Vmgr = "vmgr";

    public static string Telbezo = "telbezo";

}
