/*
 * A viewer model that loads its document asynchronously from a URL or from bytes.
 */
namespace Telbezo.Infrastructure.Dialog;
public interface IPdfViewerViewModel
{
  Task LoadUrl(String url);
  Task Load(Byte[] data);
}
