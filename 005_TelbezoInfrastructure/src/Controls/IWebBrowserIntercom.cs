/*
 * Sends intercom data through Call and offers a Called event for listeners.
 */
using Telbezo.Common;
namespace Telbezo.Infrastructure.Controls;
public interface IWebBrowserIntercom
{
  void Call(WebBrowserIntercomData data);
  event EventHandler<GenericEventArgs<WebBrowserIntercomData>> Called;
}
