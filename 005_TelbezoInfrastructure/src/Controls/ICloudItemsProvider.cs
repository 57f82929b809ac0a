/*
 * Fetches cloud items asynchronously for a label list string, optionally limited to a branch id.
 */
using Telbezo.Data;
using Telbezo.Infrastructure.Session;
//--------------------------------------------------------------------------
namespace Telbezo.Infrastructure.Controls;
public interface ICloudItemsProvider
{
  Task<IEnumerable<CloudItem>> GetItemsAsync(String labelLists, Uid branchId = null);
}
