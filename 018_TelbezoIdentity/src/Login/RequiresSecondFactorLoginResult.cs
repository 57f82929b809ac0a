/*
 * Describes a login that still needs a second factor. It carries the tenant, subject and names,
 * plus the enrolled factors in four typed arrays, all set by the constructor and all settable.
 * SecondFactors joins the four arrays into one sequence.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

using Telbezo.Identity.Db;

namespace Telbezo.Identity.Login
{
    public sealed class RequiresSecondFactorLoginResult : LoginResult
    {
        public RequiresSecondFactorLoginResult(string tenant, int subjectId, string name, string userName, YubiKeyFactor[] yubiKeys, OtpFactor[] otps, U2FDevice[] u2fs, Fido2Device[] fido2s)
        {
            Tenant = tenant;
            SubjectId = subjectId;
            Name = name;
            UserName = userName;
            YubiKeys = yubiKeys;
            Otps = otps;
            U2fs = u2fs;
            Fido2s = fido2s;
        }

        public string Tenant { get; set; }

        public int SubjectId { get; set; }

        public string Name { get; set; }

        public string UserName { get;set; }

        public YubiKeyFactor[] YubiKeys { get; set; }

        public OtpFactor[] Otps { get; set; }

        public U2FDevice[] U2fs { get; set; }

        public Fido2Device[] Fido2s { get; set; }

        /// <summary>
        /// Kept out of JSON. The sequence is rebuilt lazily on each enumeration. Union drops items
        /// that are equal by default equality, and it throws if any of the four arrays is null.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<object> SecondFactors => YubiKeys.Cast<object>()
            .Union(Otps)
            .Union(U2fs)
            .Union(Fido2s);
    }
}
