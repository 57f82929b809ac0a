namespace Telbezo.Identity.Configuration;

public static class Constants
{
    /// <summary>
    /// The user claims passed on to a tenant's api2 when it is asked for further claims: who the
    /// user is, where and how they signed in.
    /// </summary>
    public static class ClaimTypes
    {
        public static readonly string[] All =
        [
            "sub", "sid", "name", "family_name", "given_name", "birthdate", "amr",
            "ltenant", "tenant", "tenantid", "endpoint", "role",
        ];
    }
}
