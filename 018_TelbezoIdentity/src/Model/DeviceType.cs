namespace Telbezo.Identity.Model;

/// <param name="Undefined">Row in database.</param>
/// <param name="U2f">U2f-Token</param>
/// <param name="Fido2">WebAuthn</param>
public enum DeviceType
{
    /// <summary>
    /// Zero is also default(DeviceType), so an unset value reads as Undefined.
    /// </summary>
    Undefined = 0,
    U2f = 1,
    Fido2 = 2
}
