//--------------------------------------------------------------------------
namespace Telbezo.Infrastructure.Controls;
/// <summary>
/// Specifies the different modes of Internet Explorer browser emulation.
/// Copied from https://msdn.microsoft.com/en-us/library/ee330730(v=vs.85).aspx
/// Mostly used <a href="https://www.programcreek.com/2015/01/change-webbrowser-version-in-wpf-app/">Jump to code</a>
/// </summary> 
public enum BrowserEmulationVersion
{
  /// <summary>
  /// Default behaviour
  /// </summary>
  Default = 0,
  /// <summary>
  /// Internet Explorer 7. Webpages will display in IE7 Standards mode, regardless of the !DOCTYPE directive.
  /// </summary>
  Version7 = 7000,
  /// <summary>
  /// Internet Explorer 8. Webpages containing standards-based !DOCTYPE directives will display in IE8 mode.
  /// </summary>
  Version8 = 8000,
  /// <summary>
  /// Internet Explorer 8. Internet Explorer 8 Standards mode. Webpages containing standards-based !DOCTYPE directives 
  /// will display in IE8 mode.
  /// </summary>
  Version8Standards = 8888,
  /// <summary>
  /// Internet Explorer 9. Webpages containing standards-based !DOCTYPE directives will display in IE9 mode.
  /// </summary>
  Version9 = 9000,
  /// <summary>
  /// Internet Explorer 9. Internet Explorer 9 Standards mode. Webpages containing standards-based !DOCTYPE directives 
  /// will display in IE9 mode.
  /// </summary>
  Version9Standards = 9999,
  /// <summary>
  /// Internet Explorer 10. Webpages containing standards-based !DOCTYPE directives will display in IE10 mode.
  /// </summary>
  Version10 = 10000,
  /// <summary>
  /// Internet Explorer 10. Internet Explorer 10 Standards mode. Webpages containing standards-based !DOCTYPE directives 
  /// will display in IE10 mode.
  /// </summary>
  Version10Standards = 10001,
  /// <summary>
  /// Internet Explorer 11. Webpages containing standards-based !DOCTYPE directives will display in IE11 mode.
  /// </summary>
  Version11 = 11000,
  /// <summary>
  /// Internet Explorer 11. Webpages containing standards-based !DOCTYPE directives will display in Microsoft Edge mode.
  /// </summary>
  Version11Edge = 11001
}
