//--------------------------------------------------------------------------
namespace Telbezo.Infrastructure;
/// <summary>
/// Supplies the identity address asynchronously as a Uri.
/// </summary>
public interface IIdentityInfoProvider
{
  Task<Uri> GetIdentityAddress();
}
