/*
 * OpenID Connect handler that maps an external login onto an existing local user before the
 * standard user-information step runs. It first looks the user up by the bpk claim as a stored
 * identification key, then falls back to an exact match on birth date, given name and surname that
 * must hit exactly one user. The incoming claims are then reshaped, with short claim names, a
 * combined name and a sub taken from the local user id, and passed on to the base handler.
 */
using System.Security.Claims;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.OpenIdConnect;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.Protocols.OpenIdConnect;
using System.Text.Encodings.Web;
using Microsoft.EntityFrameworkCore;

namespace Telbezo.Identity.IdSrv.IdAustria
{
    public class IdAustriaHandler : OpenIdConnectHandler
    {
        private readonly Model.TdIdentityDbContext _dbContext;

        public IdAustriaHandler(IOptionsMonitor<OpenIdConnectOptions> options, ILoggerFactory logger, HtmlEncoder htmlEncoder, UrlEncoder encoder, ISystemClock clock, Model.TdIdentityDbContext dbContext) : base(options, logger, htmlEncoder, encoder, clock)
        {
            _dbContext = dbContext;
        }

        protected override async Task<HandleRequestResult> GetUserInformationAsync(OpenIdConnectMessage message, System.IdentityModel.Tokens.Jwt.JwtSecurityToken jwt, ClaimsPrincipal principal, AuthenticationProperties properties)
        {
            // Without the bpk claim no lookup is possible, so the login fails at once.
            var bpk = principal.Claims.Where(x => x.Type == "urn:pvpgvat:oidc.bpk").Select(x => x.Value).FirstOrDefault();
            if (string.IsNullOrEmpty(bpk))
            {
                return HandleRequestResult.Fail("Login mit Id-Austria ist fehlgeschlagen.");
            }

            // FirstOrDefaultAsync on an int gives 0 when no key matches, and 0 stands for "not
            // found" in the steps that follow.
            var id = await _dbContext.UserIdentificationKeys.Where(x => x.Key == bpk && x.Type == Model.UserIdentificationKeyType.IdAustriaBpk).Select(x => x.UserId).FirstOrDefaultAsync();

            if (id == 0)
            {
                var birthdateStr = principal.Claims.Where(x => x.Type == ClaimTypes.DateOfBirth).Select(x => x.Value).FirstOrDefault();
                var givenName = principal.Claims.Where(x => x.Type == ClaimTypes.GivenName).Select(x => x.Value).FirstOrDefault();
                var surName = principal.Claims.Where(x => x.Type == ClaimTypes.Surname).Select(x => x.Value).FirstOrDefault();
                if (DateTime.TryParseExact(birthdateStr, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var birthdate))
                {
                    // Take(2) is enough to tell one match from several; two or more matching users
                    // leave id at 0, so an ambiguous person never logs in. A missing birth date,
                    // or one not in yyyy-MM-dd form, skips this fallback entirely.
                    var ids = await _dbContext.Users.Where(x => x.BirthDate == birthdate).Where(x => x.GivenName == givenName && x.FamilyName == surName).Select(x => x.Id).Take(2).ToListAsync();
                    id = ids.Count == 1 ? ids[0] : 0;
                }
            }

            if (id == 0)
            {
                return HandleRequestResult.Fail("Ihr Id-Austria wurde noch nicht im telbezo hinterlegt.");
            }

            Dictionary<string, string> map = new Dictionary<string, string>()
            {
                { ClaimTypes.Surname, "family_name" },
                { ClaimTypes.GivenName, "given_name" },
                { ClaimTypes.DateOfBirth, "birthdate" }
            };

            // The incoming sub is dropped because it is replaced by the local one below; claim
            // types found in the map are renamed and all others are kept unchanged.
            var claims = principal.Claims.Where(x => x.Type != "sub").Select(x => map.TryGetValue(x.Type, out var value) ? new Claim(value, x.Value) : x).ToList();
            // Family name comes first, then a space, then the given name, trimmed: family "X" with
            // no given name gives "X", and with both missing the trimmed result is empty, so no
            // name claim is added.
            var name = (claims.Where(x => x.Type == "family_name").Select(x => x.Value).FirstOrDefault() + " " + claims.Where(x => x.Type == "given_name").Select(x => x.Value).FirstOrDefault()).Trim();
            if (!string.IsNullOrEmpty(name))
            {
                claims.Add(new Claim("name", name));
            }
            // The subject becomes the local user id converted by Model.User.IntToLetters, so the
            // rest of the login sees the local account rather than the external subject.
            claims.Add(new Claim("sub", Model.User.IntToLetters(id)));
            principal = new ClaimsPrincipal(new ClaimsIdentity(claims, "idaustria"));
            return await base.GetUserInformationAsync(message, jwt, principal, properties);
        }
    }
}
