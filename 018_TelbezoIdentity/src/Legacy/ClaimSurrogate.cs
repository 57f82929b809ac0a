/*
 * Exposes a single user attribute, chosen by claim type, as a string that can be read and written
 * through a getter and setter pair. The generic Create takes the property from a member-access
 * lambda and wraps reflection get and set calls on the given instance. The async Create loads the
 * user only for claim types it recognises, then picks either a direct property binding or a custom
 * conversion. Unrecognised types and a null user both yield null.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using Telbezo.Identity.Model;

namespace Telbezo.Identity.Legacy
{
    internal class ClaimSurrogate
    {
        private readonly Action<string> _setter;

        private readonly Func<string> _getter;

        public ClaimSurrogate(Action<string> setter, Func<string> getter)
        {
            this._setter = setter;
            this._getter = getter;
        }

        public string Value
        {
            // A null getter reads as null and a null setter makes assignment a no-op, which is how
            // read-only surrogates such as the combined name work.
            get => this._getter?.Invoke();
            set => this._setter?.Invoke(value);
        }

        public static ClaimSurrogate Create<T>(T instance, Expression<Func<T, string>> e)
        {
            // The lambda body must be a direct property access such as x => x.UserName; any other
            // shape makes these casts throw InvalidCastException.
            var pi = (PropertyInfo)((MemberExpression)e.Body).Member;
            // Both closures capture the instance, so reads and writes go to the live object rather
            // than a snapshot.
            return new ClaimSurrogate(v => pi.SetValue(instance, v),
                () => (string)pi.GetValue(instance));
        }

        public static async Task<ClaimSurrogate> Create(string type, Func<Task<User>> getUser)
        {
            switch (type)
            {
                case "username":
                case "password":
                case "totp_key":
                case "name":
                case "family_name":
                case "given_name":
                case "bpk":
                case "gbr":
                case "birthdate":
                case "refid":
                case "q":
                case "yubikey_identity":
                    // The user is fetched only after the type is known to be handled, so unknown
                    // types never trigger the load.
                    var user = await getUser();
                    if (user != null)
                        switch (type)
                        {
                            case "username":
                                return Create(user, x => x.UserName);
                            case "name":
                                // The result is read-only. For example, FamilyName "Doe" with a
                                // null GivenName gives "Doe " before trimming, and "Doe" after it.
                                return new ClaimSurrogate(
                                    null,
                                    () => $"{user.FamilyName} {user.GivenName}".Trim());
                            case "family_name":
                                return Create(user, x => x.FamilyName);
                            case "given_name":
                                return Create(user, x => x.GivenName);
                            case "birthdate":
                                // Unparseable text clears BirthDate to null. A date of 5 March
                                // 1990 reads back as "1990-03-05".
                                return new ClaimSurrogate(v => user.BirthDate = DateTime.TryParse(v, out var dt) ? dt : null,
                                    () => user.BirthDate?.ToString("yyyy-MM-dd"));
                            case "refid":
                                return Create(user, x => x.ExternalReference);
                            case "q":
                                return Create(user, x => x.Qualification);
                            case "gbr":
                                return Create(user, x => x.Gbr);
                            case "password":
                                return Create(user, x => x.PasswordHash);
                            case "yubikey_identity":
                                return Create(user, x => x.Yubikey);
                            case "totp_key":
                                return Create(user, x => x.TOTPKey);
                        }

                    break;
            }

            return null;
        }
    }
}
