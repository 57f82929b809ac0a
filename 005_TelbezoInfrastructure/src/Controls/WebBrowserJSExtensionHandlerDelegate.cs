// ReSharper disable TooManyChainedReferences
//--------------------------------------------------------------------------
namespace Telbezo.Infrastructure.Controls;
/// <summary>
/// Handles a JavaScript extension call: it receives intercom data and returns an object.
/// </summary>
public delegate Object WebBrowserJSExtensionHandlerDelegate(WebBrowserIntercomData data);
