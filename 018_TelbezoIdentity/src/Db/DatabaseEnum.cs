/*
 * Numeric enumerations for identification key kinds and authenticator device kinds.
 */
namespace Telbezo.Identity.Db
{
    public enum UserIdentificationKeyType
    {
        BpkMotile = 1
    }

    public enum DeviceType
    {
        Undefined = 0,
        U2f = 1,
        Fido2 = 2
    }
}
