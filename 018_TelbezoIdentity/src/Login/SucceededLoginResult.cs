/*
 * Represents a successful login, built either from explicit user fields or from a claims set, of
 * which only subject and name are read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using Telbezo.Identity.Db;

namespace Telbezo.Identity.Login
{
    public sealed class SucceededLoginResult : LoginResult
    {
        public int SubjectId { get; }
        public string Name { get; } = string.Empty;
        public string UserName { get; } = string.Empty;
        public string SecondFactor { get; } = string.Empty;

        public SucceededLoginResult(int subjectId, string name, string userName, string secondFactor)
        {
            SubjectId = subjectId;
            Name = name;
            UserName = userName;
            SecondFactor = secondFactor;
        }

        public SucceededLoginResult(IEnumerable<Claim> claims)
        {
            // Takes the first "sub" claim, or an empty string when there is none, and passes it
            // through User.LetterToInt; this constructor leaves UserName and SecondFactor empty.
            SubjectId = User.LetterToInt(claims.Where(x => x.Type == "sub").Select(x => x.Value).FirstOrDefault() ?? string.Empty);
            Name = claims.Where(x => x.Type == "name").Select(x => x.Value).FirstOrDefault() ?? string.Empty;
        }
    }
}
