/*
 * Marks objects whose contents can be refreshed asynchronously.
 */
namespace Telbezo.Infrastructure;
public interface IRefreshAsync
{
  Task RefreshAsync();
}
