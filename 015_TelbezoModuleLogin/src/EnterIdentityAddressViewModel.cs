using Caliburn.Micro;

namespace Telbezo.Module.Login;

/// <summary>
/// The identity server's address typed on the login screen.
/// </summary>
public class EnterIdentityAddressViewModel : Screen
{
    private string? _address;

    public string? Address
    {
        get => _address;
        set => Set(ref _address, value);
    }
}
