/*
 * Lists the assemblies that the bootstrapper scans, using each module's AutofacModule type as a
 * marker for its assembly. The sequence is lazy and has sixteen entries in a fixed order. Each
 * enumeration yields them again from the start.
 */
using System.Reflection;

namespace Telbezo;
public static class CompositionHelper
{
  public static IEnumerable<System.Reflection.Assembly> GetAssemblies()
  {
    // A module that is not listed here is never scanned, so new module assemblies must be added to
    // this list.
    yield return Assembly.GetAssembly(typeof(AutofacModule));
    yield return Assembly.GetAssembly(typeof(Telbezo.Infrastructure.Client.AutofacModule));
    yield return Assembly.GetAssembly(typeof(Module.Navigation.AutofacModule));
    yield return Assembly.GetAssembly(typeof(Module.Login.AutofacModule));
    yield return Assembly.GetAssembly(typeof(Module.Administration.AutofacModule));
    yield return Assembly.GetAssembly(typeof(Module.Care.AutofacModule));
    yield return Assembly.GetAssembly(typeof(Module.Security.AutofacModule));
    yield return Assembly.GetAssembly(typeof(Module.GKK.AutofacModule));
    yield return Assembly.GetAssembly(typeof(Module.Wpf.AutofacModule));
    yield return Assembly.GetAssembly(typeof(Module.Data.AutofacModule));
    yield return Assembly.GetAssembly(typeof(Module.Forms.Wpf.AutofacModule));
    yield return Assembly.GetAssembly(typeof(Common.AutofacModule));
    yield return Assembly.GetAssembly(typeof(Telbezo.Data.AutofacModule));
    yield return Assembly.GetAssembly(typeof(Telbezo.Data.Poco.AutofacModule));
    yield return Assembly.GetAssembly(typeof(Telbezo.Data.Forms.AutofacModule));
    yield return Assembly.GetAssembly(typeof(Telbezo.Module.Fensavio.AutofacModule));
  }
}
