/*
 * Declares the identity resources (scopes) that clients can request, together with the user claim
 * types each one brings into the profile request. Each resource is a private subclass that sets
 * its name and claims in its constructor.
 */
using System.Collections.Generic;
using IdentityServer4.Models;

namespace Telbezo.Identity.IdSrv.Config;

public class IdentityResources
{
    /// <summary>
    /// The enumeration is lazy, so each call builds new resource objects.
    /// </summary>
    public static IEnumerable<IdentityResource> GetIdentityResources()
    {
        yield return new OpenId();
        yield return new Profile();
        yield return new Telbezo();
        yield return new IdentityManager();
    }

    private class OpenId : IdentityResource
    {
        public OpenId()
        {
            Name = "openid";
            DisplayName = "Your user identifier";
            // Claim types named by a resource are merged into the requested claims that
            // ProfileService resolves.
            UserClaims = new List<string>
            {
                "sub", "name"
            };
        }
    }

    private class Profile : IdentityResource
    {
        public Profile()
        {
            Name = "profile";
            DisplayName = "User profile";
            Description = "Your user profile information (first name, last name, etc.)";
            UserClaims = new List<string>
            {
                "family_name", "given_name", "birthdate"
            };
        }
    }

    private class Telbezo : IdentityResource
    {
        public Telbezo()
        {
            Name = "telbezo";
            // This resource has no display name. Its claims cover both subject-level and
            // tenant-level data, and ProfileService routes each type to a different source.
            UserClaims = new List<string>
            {
                "name", "family_name", "given_name",
                "subjectid",
                "branchid", "ltenant", "tenantid",
                "endpoint", "feature", "role", "perm"
            };
        }
    }
    
    private class IdentityManager : IdentityResource
    {
        public IdentityManager()
        {
            Name = "idmgr";
            // "name" and "role" are also part of other scopes here, so they can be requested
            // through more than one resource.
            UserClaims = new List<string> { "name", "role" };
        }
    }
}
