//--------------------------------------------------------------------------
namespace Telbezo.Infrastructure.Controls;
/// <summary>
/// Loads a URL, optionally invoking a callback when done.
/// </summary>
public delegate void LoadUrlDelegate(String url, Action onDone = null);
