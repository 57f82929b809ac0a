/*
 * Holds the persisted login settings; Id is the key LocalSettingsProvider uses for them throughout
 * this module.
 */
namespace Telbezo.Module.Login;

public class LoginSettings
{
    public string IdentityAddress { get; set; }
    public string AppUpdateAddress { get; set; }
    public string LastDataAddress { get; set; }
    public string LoginMethod { get; set; }

    public static string Id = nameof(LoginSettings);
}
