using System.Threading.Tasks;
using Telbezo.Infrastructure;

namespace Telbezo.Module.Login;

/// <summary>
/// The identity server's address from the local login settings (set on the login screen); this
/// machine until one is entered.
/// </summary>
public class IdentityInfoProvider : IIdentityInfoProvider
{
    public const string DefaultAddress = "https://localhost/";

    public Task<Uri> GetIdentityAddress()
    {
        var address = new LocalSettingsProvider<LoginSettings>(LoginSettings.Id).GetSettings()?.IdentityAddress;
        return Task.FromResult(Uri.TryCreate(address, UriKind.Absolute, out var uri) ? uri : new Uri(DefaultAddress));
    }
}
