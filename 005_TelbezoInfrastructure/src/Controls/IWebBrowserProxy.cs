/*
 * Wraps a registered web browser. It can load an XReport address with an optional completion
 * callback, print, report its URL, pass intercom data, and register or remove JavaScript extension
 * handlers by function name.
 */
using Telbezo.Infrastructure.XReport;
//--------------------------------------------------------------------------
namespace Telbezo.Infrastructure.Controls;
public interface IWebBrowserProxy
{
  void Load(XReportUri uri, Action onDone = null);
  void Print();
  void RegisterJSExtensionHandler(String functionName, WebBrowserJSExtensionHandlerDelegate handle);
  void UnRegisterJSExtensionHandler(String functionName);
  Boolean HasBrowserRegistration { get; }
  void SetBrowser(WebBrowserRegistration registration);
  void Call(WebBrowserIntercomData data);
  String GetUrl();
}
