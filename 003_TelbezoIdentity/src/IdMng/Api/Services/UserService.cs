/*
 * Exposes a gRPC user-administration service backed by an Entity Framework context. It lists,
 * creates, updates and deletes users, manages their role and tenant assignments, lists and removes
 * their U2F and FIDO2 tokens, and administers tenants and deployments. Most handlers first call
 * CheckRights, then load the user or tenant with the navigation data they need, and map entities
 * to protobuf messages through DbUsersToProtobufUsers or DbUserToPtobufUser. Validation failures
 * come back as a reply with Success false and an ErrorMsg, not as gRPC errors. FIDO2 registration
 * takes two calls in order: GetFido2GetAttestationOptions caches the generated options for five
 * minutes under a GUID sent as a cookie, and RegisterFido2Credentials reads that cookie to verify
 * the authenticator response.
 */
using System.Security.Claims;
using System.Security.Cryptography;
using Fido2NetLib;
using Fido2NetLib.Objects;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Memory;
using Telbezo.Identity.IdMng.Models.Protos;
using Telbezo.Identity.Db;
using Protos = Telbezo.Identity.IdMng.Models.Protos;
using Role = Telbezo.Identity.Db.Role;
using Tenant = Telbezo.Identity.IdMng.Models.Protos.Tenant;
using User = Telbezo.Identity.Db.User;

namespace Telbezo.Identity.IdMng.Api.Services;

/// <summary>
/// Overrides the handlers of the generated Users service base. Every handler works through the
/// database context, the FIDO2 library and the memory cache held in the fields below.
/// </summary>
public class UserService : Users.UsersBase
{
    private readonly TdIdentityDbContext _dbContext;
    private readonly IFido2 _fido2;

    /// <summary>
    /// Holds AttestationOptionsStore entries keyed by a GUID between the options call and the
    /// registration call.
    /// </summary>
    private readonly IMemoryCache _memoryCache;

    public UserService(TdIdentityDbContext dbContext, IFido2 fido2, IMemoryCache MemoryCache)
    {
        _dbContext = dbContext;
        _fido2 = fido2;
        _memoryCache = MemoryCache;
    }

    /// <summary>
    /// Any authenticated principal passes; no role or claim is inspected. A failure is raised as an
    /// RpcException with status Unauthenticated instead of returning false, so callers ignore the
    /// return value and rely on the throw to end the call.
    /// </summary>
    private bool CheckRights(ServerCallContext context)
    {
        var userPrincipal = context.GetHttpContext().User;
        // A principal without an identity has a null IsAuthenticated, which the null-coalescing
        // operator treats as not authenticated.
        if (userPrincipal.Identity?.IsAuthenticated ?? false)
        {
            return true;
        }

        throw new RpcException(new Status(StatusCode.Unauthenticated, "Nicht authentifiziert"));
    }

    /// <summary>
    /// Builds list-item messages holding only id, names, tenant names and role names; UserName and
    /// the other detail fields stay unset, unlike in DbUserToPtobufUser. It expects Roles with Role
    /// and Tenants with Tenant already loaded, as GetUsers arranges with Include and ThenInclude.
    /// Null names become empty strings because protobuf string fields reject null.
    /// </summary>
    private List<Protos.User> DbUsersToProtobufUsers(List<User> users)
    {
        var pUsers = users.Select(x => new Protos.User
        {
            GivenName = x.GivenName ?? string.Empty, FamilyName = x.FamilyName ?? string.Empty, Id = x.Id
        }).ToList();
        foreach (var user in pUsers)
        {
            // Matches each built message back to its entity by Id, so the names added next come
            // from the right user.
            var dbUser = users.FirstOrDefault(x => x.Id == user.Id);

            if (dbUser == null) continue;
            // A user with neither collection loaded keeps empty repeated Tenants and Roles fields.
            if (dbUser.Tenants == null && dbUser.Roles == null) continue;
            if (dbUser.Tenants != null && dbUser.Tenants.Count > 0)
            {
                var tenants = dbUser.Tenants.Select(x => x.Tenant.Name).ToList();
                user.Tenants.AddRange(tenants);
            }

            if (dbUser.Roles != null && dbUser.Roles.Count > 0)
            {
                var roles = dbUser.Roles.Select(x => x.Role.Name).ToList();
                user.Roles.AddRange(roles);
            }
        }

        return pUsers;
    }

    /// <summary>
    /// Returns one page of users ordered by Id, plus TotalCount for every matching user, so a
    /// client can page. For example, with 35 users, Start 20 and Count 10 return the 21st to 30th
    /// users by Id, StartIndex 20 and TotalCount 35.
    /// </summary>
    public override async Task<UsersReply> GetUsers(UsersRequest request, ServerCallContext context)
    {
        CheckRights(context);

        int totalCount = 0;
        List<Protos.User> result;
        // An empty or missing filter pages over all users.
        if (string.IsNullOrEmpty(request.Filter))
        {
            // Ordering before Skip and Take keeps the pages stable between calls. The Includes
            // load roles and tenants only for the users of the page.
            var dbUsers = await _dbContext.Users.OrderBy(x => x.Id).Skip(request.Start).Take(request.Count)
                .Include(x => x.Roles).ThenInclude(x => x.Role)
                .Include(x => x.Tenants).ThenInclude(x => x.Tenant)
                .ToListAsync();

            result = DbUsersToProtobufUsers(dbUsers);

            totalCount = await _dbContext.Users.CountAsync();
        }
        else
        {
            // The filter is a case-insensitive prefix match on given or family name, since both
            // sides are lowered. For example, filter "ma" matches given name "Max" or family name
            // "Mayer".
            var dbUsers = await _dbContext.Users
                .Where(x => x.GivenName.ToLower().StartsWith(request.Filter.ToLower()) || 
                            x.FamilyName.ToLower().StartsWith(request.Filter.ToLower()))
                .OrderBy(x => x.Id).Skip(request.Start).Take(request.Count)
                .Include(x => x.Roles).ThenInclude(x => x.Role)
                .Include(x => x.Tenants).ThenInclude(x => x.Tenant)
                .ToListAsync();

            result = DbUsersToProtobufUsers(dbUsers);

            // Repeats the same predicate so that TotalCount counts the filtered set. It has to be
            // kept in step with the page query above.
            totalCount = await _dbContext.Users
                .Where(x => x.GivenName.ToLower().StartsWith(request.Filter.ToLower()) || 
                            x.FamilyName.ToLower().StartsWith(request.Filter.ToLower())).CountAsync();
        }

        var reply = new UsersReply()
        {
            Success = true, StartIndex = request.Start, TotalCount = totalCount
        };
        reply.Users.AddRange(result);


        return reply;
    }

    /// <summary>
    /// Finds a role by name, or creates and saves it when none exists, then links it to the user
    /// through a new UserRole and saves again. It runs synchronously and returns a completed Task
    /// so callers can await it. It does not check whether the user already holds the role; callers
    /// compare first. SaveChanges stores every pending change in the context, so edits the caller
    /// made before this call are stored here as well.
    /// </summary>
    private Task AddRoleToUser(User user, string roleName)
    {
        var userRole = _dbContext.Roles.FirstOrDefault(x => x.Name == roleName);
        if (userRole == null)
        {
            userRole = new Role()
            {
                Name = roleName
            };
            // The new role is saved at once, before the link is made, so the role row exists when
            // the UserRole references it.
            _dbContext.Roles.Add(userRole);
            _dbContext.SaveChanges();
        }

        user.Roles.Add(new UserRole()
        {
            Role = userRole
        });
        _dbContext.SaveChanges();
        return Task.CompletedTask;
    }

    /// <summary>
    /// Creates a user from three required names. The user name may not contain whitespace and must
    /// be unique without regard to letter case. The user is saved before the optional roles are
    /// added, and the generated Id comes back in NemUserId.
    /// </summary>
    public override async Task<CreateUserReply> CreateUser(CreateUserRequest request, ServerCallContext context)
    {
        CheckRights(context);

        // Empty given, family or user name is rejected; no other user fields are set at creation.
        if (string.IsNullOrEmpty(request.GivenName) || string.IsNullOrEmpty(request.FamilyName) ||
            string.IsNullOrEmpty(request.UserName))
        {
            return new CreateUserReply()
            {
                Success = false,
                ErrorMsg = "Es müssen für alle Werte angaben gemacht werden!"
            };
        }

        // Any whitespace character is refused, tabs included. For example, "max mustermann" is
        // rejected.
        if (request.UserName.Any(char.IsWhiteSpace))
        {
            return new CreateUserReply()
            {
                Success = false,
                ErrorMsg = "Benutzername darf keine Leerzeichen enthalten!"
            };
        }

        // The comparison lowers both names, so "Max" counts as taken when "max" exists.
        bool userExists = await _dbContext.Users.AnyAsync(x => x.UserName.ToLower() == request.UserName.ToLower());
        if (userExists)
        {
            return new CreateUserReply()
            {
                Success = false,
                ErrorMsg = "Benutzername bereits vergeben!"
            };
        }

        User dbUser = new User()
        {
            GivenName = request.GivenName,
            FamilyName = request.FamilyName,
            UserName = request.UserName,
        };
        _dbContext.Users.Add(dbUser);
        // Saving here gives dbUser its generated Id before AddRoleToUser links roles to it.
        await _dbContext.SaveChangesAsync();

        // Both role flags are independent, so one new user can receive "Verwaltung" and
        // "Auszubildend" together.
        if (request.Verwaltung)
            await AddRoleToUser(dbUser, "Verwaltung");
        if (request.Trainee)
            await AddRoleToUser(dbUser, "Auszubildend");

        return new CreateUserReply()
        {
            Success = true,
            NemUserId = dbUser.Id
        };
    }

    /// <summary>
    /// Returns one user in full detail. A negative Id is rejected before any query; zero goes to
    /// the lookup and fails there if no such user exists.
    /// </summary>
    public override async Task<UserReply> GetUser(IdRequest request, ServerCallContext context)
    {
        CheckRights(context);

        if (request.Id < 0)
        {
            return new UserReply()
            {
                Success = false,
                ErrorMsg = "UserId ist falsch"
            };
        }

        // Roles with Role must be loaded because DbUserToPtobufUser derives the Trainee and
        // Verwaltung flags from role names.
        var user = await _dbContext.Users
            .Include(x => x.Roles).ThenInclude(x => x.Role)
            .Include(x => x.Tenants).ThenInclude(x => x.Tenant)
            .FirstOrDefaultAsync(x => x.Id == request.Id);
        if (user == null)
        {
            return new UserReply()
            {
                Success = false,
                ErrorMsg = "User nicht gefunden"
            };
        }

        var userReply = new UserReply()
        {
            Success = true,
        };

        userReply.User = DbUserToPtobufUser(user);
        return userReply;
    }

    /// <summary>
    /// Maps a user to the full detail message, with each null string set to empty because protobuf
    /// string setters reject null. Trainee and Verwaltung are true when the user holds a role of
    /// that exact name. PasswordSet only says whether a hash exists; the hash itself is not sent.
    /// The TOTP key and the Yubikey string are returned as stored. Roles with Role must be loaded.
    /// </summary>
    private Protos.User DbUserToPtobufUser(User user)
    {
        Protos.User reply = new Protos.User()
        {
            GivenName = user.GivenName ?? string.Empty,
            Id = user.Id,
            UserName = user.UserName ?? string.Empty,
            FamilyName = user.FamilyName ?? string.Empty,
            ExternalReference = user.ExternalReference ?? string.Empty,
            Trainee = user.Roles.Any(x => x.Role.Name == "Auszubildend"),
            Verwaltung = user.Roles.Any(x => x.Role.Name == "Verwaltung"),
            GbrNumber = user.Gbr ?? string.Empty,
            PasswordSet = !string.IsNullOrEmpty(user.PasswordHash),
            Qualification = user.Qualification ?? string.Empty,
            Totp = user.TOTPKey ?? string.Empty,
            Yubikey = user.Yubikey ?? string.Empty,
        };
        // Timestamp conversion requires a UTC DateTime, so the stored value is converted first.
        // The value is left out of the reply when no birth date is stored.
        if (user.BirthDate != null)
            reply.BirthDate = user.BirthDate.Value.ToUniversalTime().ToTimestamp();
        return reply;
    }

    /// <summary>
    /// Applies a partial update. Plain string names are always compared and overwritten, so an
    /// empty name in the request clears the stored one. Optional fields change only when their Has
    /// flag is set and the value differs. Role flags add or remove a role, and a password is hashed
    /// when one is present. All changes are saved once at the end, and the reply carries the user
    /// as stored.
    /// </summary>
    public override async Task<UserReply> UpdateUser(UserUpdateRequest request, ServerCallContext context)
    {
        CheckRights(context);

        var dbUser = await _dbContext.Users
            .Include(x => x.Roles).ThenInclude(x => x.Role)
            .Include(x => x.Tenants).ThenInclude(x => x.Tenant)
            .FirstOrDefaultAsync(x => x.Id == request.User.Id);
        if (dbUser == null)
        {
            return new UserReply()
            {
                Success = false,
                ErrorMsg = "User nicht gefunden"
            };
        }

        var reqUser = request.User;
        // A name change gets the same whitespace and case-insensitive uniqueness checks as
        // CreateUser. The inequality test is case-sensitive, so changing "max" to "Max" enters
        // this branch, finds the user's own row and is refused as taken.
        if (reqUser.UserName != dbUser.UserName)
        {
            if (reqUser.UserName.Any(char.IsWhiteSpace))
            {
                return new UserReply()
                {
                    Success = false,
                    ErrorMsg = "Benutzername darf keine Leerzeichen enthalten!"
                };
            }

            bool userExists =
                await _dbContext.Users.AnyAsync(x => x.UserName.ToLower() == reqUser.UserName.ToLower());
            if (userExists)
            {
                return new UserReply()
                {
                    Success = false,
                    ErrorMsg = "Benutzername bereits vergeben!"
                };
            }

            dbUser.UserName = reqUser.UserName;
        }

        if (reqUser.FamilyName != dbUser.FamilyName)
        {
            dbUser.FamilyName = reqUser.FamilyName;
        }

        if (reqUser.GivenName != dbUser.GivenName)
        {
            dbUser.GivenName = reqUser.GivenName;
        }

        // For the optional fields, a field that was not sent leaves the stored value alone. A
        // field that was sent with an empty string stores the empty string.
        if (reqUser.HasGbrNumber && reqUser.GbrNumber != dbUser.Gbr)
        {
            dbUser.Gbr = reqUser.GbrNumber;
        }

        if (reqUser.HasQualification && reqUser.Qualification != dbUser.Qualification)
        {
            dbUser.Qualification = reqUser.Qualification;
        }

        if (reqUser.HasExternalReference && reqUser.ExternalReference != dbUser.ExternalReference)
        {
            dbUser.ExternalReference = reqUser.ExternalReference;
        }

        // The input is normalized before comparing, so lists that differ only in spacing, order of
        // duplicates or extra trailing characters cause no change.
        if (reqUser.HasYubikey)
        {
            var dbString = GetYubiKeyDbString(reqUser.Yubikey);
            if (dbUser.Yubikey != dbString)
            {
                dbUser.Yubikey = dbString;
            }
        }

        if (reqUser.HasTotp && reqUser.Totp != dbUser.TOTPKey)
        {
            dbUser.TOTPKey = reqUser.Totp;
        }

        #region Role Checking

        // A role changes only when the requested state differs from current membership. Adding
        // goes through AddRoleToUser, which saves at once together with all earlier edits. Removal
        // waits for the final save below.
        if (reqUser.HasVerwaltung)
        {
            if (reqUser.Verwaltung != dbUser.Roles.Any(x => x.Role.Name == "Verwaltung"))
            {
                if (reqUser.Verwaltung)
                {
                    await AddRoleToUser(dbUser, "Verwaltung");
                }
                else
                {
                    // Only the user-role link is removed; the role row stays for other users.
                    dbUser.Roles.Remove(dbUser.Roles.FirstOrDefault(x => x.Role.Name == "Verwaltung"));
                }
            }
        }

        if (reqUser.HasTrainee)
        {
            if (reqUser.Trainee != dbUser.Roles.Any(x => x.Role.Name == "Auszubildend"))
            {
                if (reqUser.Trainee)
                {
                    await AddRoleToUser(dbUser, "Auszubildend");
                }
                else
                {
                    dbUser.Roles.Remove(dbUser.Roles.FirstOrDefault(x => x.Role.Name == "Auszubildend"));
                }
            }
        }

        #endregion

        // The birth date message is null when the field was not sent. ToDateTime yields UTC, which
        // is converted to local time before comparing and storing, mirroring the ToUniversalTime
        // in DbUserToPtobufUser. For example, in a zone one hour ahead of UTC, 23:00 UTC on one
        // day is stored as 00:00 on the next.
        if (reqUser.BirthDate != null)
        {
            var uDate = reqUser.BirthDate.ToDateTime().ToLocalTime();

            if (uDate != dbUser.BirthDate)
            {
                dbUser.BirthDate = reqUser.BirthDate.ToDateTime().ToLocalTime();
            }
        }

        // The password is replaced only when the field is present. An early return from here
        // leaves the edits above unsaved, except those already stored by an AddRoleToUser call.
        if (request.HasPassword)
        {
            //check if string is empty
            if (string.IsNullOrEmpty(request.Password))
            {
                return new UserReply()
                {
                    Success = false,
                    ErrorMsg = "Passwort darf nicht leer sein"
                };
            }

            //hash password
            string? passWordHash = PasswordHash.CreateHash(request.Password);
            // A null hash is treated as a failure, and nothing from this call is saved past that
            // point.
            if (passWordHash == null)
            {
                return new UserReply()
                {
                    Success = false,
                    ErrorMsg = "Passwort konnte nicht gehashed werden"
                };
            }

            dbUser.PasswordHash = passWordHash;
        }

        // One save stores all the tracked edits made above.
        await _dbContext.SaveChangesAsync();

        UserReply reply = new UserReply()
        {
            Success = true,
        };

        reply.User = DbUserToPtobufUser(dbUser);
        return reply;
    }

    /// <summary>
    /// Normalizes a comma-separated list of key strings. Entries are trimmed, entries shorter than
    /// 12 characters are dropped, each remaining entry is cut to its first 12 characters, and
    /// duplicates are removed before the list is joined with commas. For example, " cccabcdefghijkl
    /// , cccabcdefghixyz,short" gives "cccabcdefghi": both long entries share those 12 characters
    /// and "short" is dropped. Empty input gives an empty string.
    /// </summary>
    private string GetYubiKeyDbString(string yubikey)
    {
        var tokenIds = new List<string>();
        var devices = yubikey.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim())
            .Where(x => x.Length >= 12);
        foreach (var d in devices)
        {
            var devID = d.Substring(0, 12);
            tokenIds.Add(devID);
        }
        return string.Join(",", tokenIds.Distinct());
    }

    #region Tenants

    /// <summary>
    /// Returns every tenant, each marked with whether this user is assigned to it. The user's
    /// tenant ids are gathered in memory first and used inside the query projection to set
    /// UserIsAssigned.
    /// </summary>
    public override async Task<UserTenantsReply> GetUserTenants(UserTenantsRequest request, ServerCallContext context)
    {
        var dbUser = await _dbContext.Users
            .Include(x => x.Roles).ThenInclude(x => x.Role)
            .Include(x => x.Tenants).ThenInclude(x => x.Tenant)
            .FirstOrDefaultAsync(x => x.Id == request.UserId);
        if (dbUser == null)
        {
            return new UserTenantsReply()
            {
                Success = false,
                ErrorMsg = "Nutzer nicht gefunden!"
            };
        }

        var tenantsFromUser = dbUser.Tenants.Select(x => x.Tenant.Id).ToList();
        // Unlike GetTenants, this projection includes the Features of each tenant.
        var dbTenants = await _dbContext.Tenants.Select(x => new Tenant()
        {
            Id = x.Id, Deployment = x.Deployment ?? string.Empty, Features = x.Features ?? string.Empty,
            Name = x.Name ?? string.Empty,
            UserIsAssigned = tenantsFromUser.Contains(x.Id)
        }).ToListAsync();


        var reply = new UserTenantsReply()
        {
            Success = true
        };
        reply.Tenants.AddRange(dbTenants);

        return reply;
    }

    /// <summary>
    /// Assigns the tenant when State is true and removes it when State is false. Either direction
    /// fails when the user is already in the requested state, so repeating a call returns an error
    /// instead of success.
    /// </summary>
    public override async Task<UpdateReply> UpdateUserTenant(UpdateUserTenantRequest request, ServerCallContext context)
    {
        CheckRights(context);

        var dbUser = await _dbContext.Users
            .Include(x => x.Roles).ThenInclude(x => x.Role)
            .Include(x => x.Tenants).ThenInclude(x => x.Tenant)
            .FirstOrDefaultAsync(x => x.Id == request.UserId);
        if (dbUser == null)
        {
            return new UpdateReply()
            {
                Success = false,
                ErrorMsg = "Nutzer nicht gefunden!"
            };
        }

        // The tenant is looked up separately, so an unknown tenant id gives its own error message
        // rather than a "not assigned" error.
        var tenant = await _dbContext.Tenants.Where(x => x.Id == request.TenantId)
            .FirstOrDefaultAsync();
        if (tenant == null)
        {
            return new UpdateReply()
            {
                Success = false,
                ErrorMsg = "Mandant nicht gefunden!"
            };
        }

        if (request.State)
        {
            //check alread has tenant
            if (dbUser.Tenants.All(x => x.Tenant.Id != tenant.Id))
            {
                dbUser.Tenants.Add(new UserTenant()
                {
                    Tenant = tenant
                });
            }
            else
            {
                return new UpdateReply()
                {
                    Success = false,
                    ErrorMsg = "Person ist diesem Mandanten bereits zugeordnet!"
                };
            }
        }
        else
        {
            if (dbUser.Tenants.Any(x => x.Tenant.Id == tenant.Id))
            {
                // Only the user-tenant link is removed; the tenant row remains.
                dbUser.Tenants.Remove(dbUser.Tenants.FirstOrDefault(x => x.Tenant.Id == tenant.Id));
            }
            else
            {
                return new UpdateReply()
                {
                    Success = false,
                    ErrorMsg = "Person ist nicht diesem Mandanten zugeordnet!"
                };
            }
        }

        await _dbContext.SaveChangesAsync();
        return new UpdateReply()
        {
            Success = true,
        };
    }

    #endregion

    /// <summary>
    /// Lists the user's roles as claims of type "role" followed by the tenants as type "tenant",
    /// the same type strings that CreateUserClaim and DeleteUserClaim switch on. For example, role
    /// "Verwaltung" and tenant "Nord" give two claims in that order.
    /// </summary>
    public override async Task<UserClaimsReply> GetUserClaims(IdRequest request, ServerCallContext context)
    {
        CheckRights(context);

        var user = await _dbContext.Users
            .Include(x => x.Roles).ThenInclude(x => x.Role)
            .Include(x => x.Tenants).ThenInclude(x => x.Tenant)
            .FirstOrDefaultAsync(x => x.Id == request.Id);
        if (user == null)
        {
            return new UserClaimsReply()
            {
                Success = false,
                ErrorMsg = "Nutzer nicht gefunden!"
            };
        }

        List<UserClaim> claims = new List<UserClaim>();
        foreach (var r in user.Roles)
        {
            claims.Add(new UserClaim()
            {
                Value = r.Role.Name,
                Type = "role"
            });
        }

        foreach (var t in user.Tenants)
        {
            claims.Add(new UserClaim()
            {
                Value = t.Tenant.Name,
                Type = "tenant"
            });
        }

        var reply = new UserClaimsReply()
        {
            Success = true
        };
        reply.Claims.AddRange(claims);

        return reply;
    }

    /// <summary>
    /// Adds a claim by type. "role" links a role by name and creates the role row if none exists.
    /// "tenant" links an existing tenant by name. Any other type changes nothing, yet the reply
    /// still has Success true.
    /// </summary>
    public override async Task<SimpleReply> CreateUserClaim(UserClaimRequest request, ServerCallContext context)
    {
        CheckRights(context);

        var dbUser = await _dbContext.Users
            .Include(user => user.Roles)
            .ThenInclude(userRole => userRole.Role)
            .Include(user => user.Tenants)
            .ThenInclude(userTenant => userTenant.Tenant)
            .FirstOrDefaultAsync(x => x.Id == request.UserId);
        if (dbUser == null)
        {
            return new SimpleReply()
            {
                Success = false,
                ErrorMsg = "Nutzer nicht gefunden!"
            };
        }

        switch (request.Type)
        {
            case "role":
                if (dbUser.Roles.Any(x => x.Role.Name == request.Value))
                {
                    return new SimpleReply()
                    {
                        Success = false,
                        ErrorMsg = "Rolle bereits vorhanden!"
                    };
                }

                // AddRoleToUser saves by itself, so this branch needs no separate save.
                await AddRoleToUser(dbUser, request.Value);
                break;
            case "tenant":
                if (dbUser.Tenants.Any(x => x.Tenant.Name == request.Value))
                {
                    return new SimpleReply()
                    {
                        Success = false,
                        ErrorMsg = "Mandant bereits zugewiesen!"
                    };
                }
                else
                {
                    // Unlike roles, tenants are not created on demand; the name must match an
                    // existing tenant.
                    var tenant = await _dbContext.Tenants.FirstOrDefaultAsync(x => x.Name == request.Value);
                    if (tenant == null)
                    {
                        return new SimpleReply()
                        {
                            Success = false,
                            ErrorMsg = $"Mandant mit Name '{request.Value}' nicht gefunden!"
                        };
                    }

                    dbUser.Tenants.Add(new UserTenant()
                    {
                        Tenant = tenant
                    });
                    await _dbContext.SaveChangesAsync();
                }

                break;
            default: break;
        }

        return new SimpleReply()
        {
            Success = true
        };
    }

    /// <summary>
    /// Removes a role or tenant link by name for the given type. As in CreateUserClaim, an unknown
    /// type changes nothing and still reports success.
    /// </summary>
    public override async Task<SimpleReply> DeleteUserClaim(UserClaimRequest request, ServerCallContext context)
    {
        CheckRights(context);

        var dbUser = await _dbContext.Users
            .Include(user => user.Roles)
            .ThenInclude(userRole => userRole.Role)
            .Include(user => user.Tenants)
            .ThenInclude(userTenant => userTenant.Tenant)
            .FirstOrDefaultAsync(x => x.Id == request.UserId);
        if (dbUser == null)
        {
            return new SimpleReply()
            {
                Success = false,
                ErrorMsg = "Nutzer nicht gefunden!"
            };
        }

        switch (request.Type)
        {
            case "role":
                var role = dbUser.Roles.FirstOrDefault(x => x.Role.Name == request.Value);
                if (role == null)
                {
                    return new SimpleReply()
                    {
                        Success = false,
                        ErrorMsg = "Rolle nicht vorhanden!"
                    };
                }

                // Only the link is removed, and it is saved here because the shared save at the
                // end of the method does not exist.
                dbUser.Roles.Remove(role);
                await _dbContext.SaveChangesAsync();
                break;
            case "tenant":
                var tenant = dbUser.Tenants.FirstOrDefault(x => x.Tenant.Name == request.Value);
                if (tenant == null)
                {
                    return new SimpleReply()
                    {
                        Success = false,
                        ErrorMsg = "Mandant nicht zugewiesen oder nicht vorhanden!"
                    };
                }
                else
                {
                    dbUser.Tenants.Remove(tenant);
                    await _dbContext.SaveChangesAsync();
                }

                break;
            default: break;
        }

        return new SimpleReply()
        {
            Success = true
        };
    }

    /// <summary>
    /// Removes the user row found by id. No related data is loaded first.
    /// </summary>
    public override async Task<SimpleReply> DeleteUser(UserDeleteRequest request, ServerCallContext context)
    {
        CheckRights(context);

        User? user = await _dbContext.Users.FirstOrDefaultAsync(x => x.Id == request.UserId);
        if (user == null)
        {
            return new SimpleReply()
            {
                Success = false,
                ErrorMsg = "Nutzer nicht gefunden!"
            };
        }

        _dbContext.Users.Remove(user);
        await _dbContext.SaveChangesAsync();

        return new SimpleReply()
        {
            Success = true
        };
    }

    #region Tokens

    /// <summary>
    /// Lists the user's U2F tokens first and then the FIDO2 tokens, with times converted to UTC
    /// because Timestamp.FromDateTime requires the Utc kind.
    /// </summary>
    public override async Task<TokensReply> GetUserTokens(IdRequest request, ServerCallContext context)
    {
        CheckRights(context);

        var user = await _dbContext.Users.Include(user => user.U2FDevices).Include(x => x.Fido2Devices)
            .FirstOrDefaultAsync(x => x.Id == request.Id);
        if (user == null)
        {
            return new TokensReply()
            {
                Success = false,
                ErrorMsg = "Nutzer nicht gefunden!"
            };
        }

        // A U2F device that has never been used has a null Date, so Last is set to
        // DateTime.MinValue marked as UTC rather than left unset.
        var u2fTokens = user.U2FDevices.Select(x => new Token()
        {
            Id = x.Id,
            Created = Google.Protobuf.WellKnownTypes.Timestamp.FromDateTime(x.Created.ToUniversalTime()),
            Last = Google.Protobuf.WellKnownTypes.Timestamp.FromDateTime(x.Date?.ToUniversalTime() ?? DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Utc)),
            Type = TokenType.U2F
        }).ToList();
        var fido2Tokens = user.Fido2Devices.Select(x => new Token()
        {
            Id = x.Id,
            Created = Google.Protobuf.WellKnownTypes.Timestamp.FromDateTime(x.Created.ToUniversalTime()),
            Last = Google.Protobuf.WellKnownTypes.Timestamp.FromDateTime(x.Last.ToUniversalTime()),
            Type = TokenType.Fido2
        }).ToList();

        var reply = new TokensReply()
        {
            Success = true
        };
        reply.Tokens.AddRange(u2fTokens);
        reply.Tokens.AddRange(fido2Tokens);

        return reply;
    }

    /// <summary>
    /// Deletes one token of the given type. The id is searched only within this user's own devices,
    /// so a token that belongs to another user is reported as not found.
    /// </summary>
    public override async Task<SimpleReply> DeleteUserToken(DeleteTokenRequest request, ServerCallContext context)
    {
        CheckRights(context);

        var dbUser = await _dbContext.Users.Include(user => user.U2FDevices).Include(x => x.Fido2Devices)
            .FirstOrDefaultAsync(x => x.Id == request.UserId);
        if (dbUser == null)
        {
            return new SimpleReply()
            {
                Success = false,
                ErrorMsg = "Nutzer nicht gefunden!"
            };
        }


        switch (request.Type)
        {
            case TokenType.U2F:
                var u2fToken = dbUser.U2FDevices.FirstOrDefault(x => x.Id == request.TokenId);
                if (u2fToken == null)
                {
                    return new SimpleReply()
                    {
                        Success = false,
                        ErrorMsg = "Token nicht gefunden!"
                    };
                }

                dbUser.U2FDevices.Remove(u2fToken);
                break;
            case TokenType.Fido2:
                var fido2Token = dbUser.Fido2Devices.FirstOrDefault(x => x.Id == request.TokenId);
                if (fido2Token == null)
                {
                    return new SimpleReply()
                    {
                        Success = false,
                        ErrorMsg = "Token nicht gefunden!"
                    };
                }

                dbUser.Fido2Devices.Remove(fido2Token);
                break;
            // An unrecognized token type fails before anything is saved.
            default:
                return new SimpleReply()
                {
                    Success = false,
                    ErrorMsg = "Unbekannter Token Typ!"
                };
        }

        // One save serves both branches of the switch above.
        await _dbContext.SaveChangesAsync();

        return new SimpleReply()
        {
            Success = true
        };
    }

    #endregion

    /// <summary>
    /// Creates a tenant, or a deployment when the name starts with "deployment_". In that case the
    /// rest of the name becomes the deployment Id. For example, "deployment_prod" creates
    /// deployment "prod", and "deployment_" alone is rejected as empty. Other names create a tenant
    /// with no duplicate-name check.
    /// </summary>
    public override async Task<SimpleReply> CreateTenant(CreateTenantRequest request, ServerCallContext context)
    {
        CheckRights(context);

        if (string.IsNullOrEmpty(request.Name))
        {
            return new SimpleReply()
            {
                Success = false,
                ErrorMsg = "Name darf nicht leer sein!"
            };
        }

        if (request.Name.StartsWith("deployment_"))
        {
            string deploymentStr = request.Name.Substring("deployment_".Length);
            if (string.IsNullOrEmpty(deploymentStr))
            {
                return new SimpleReply()
                {
                    Success = false,
                    ErrorMsg = "Name darf nicht leer sein!"
                };
            }

            // add new deployment
            var deployment = new Deployment()
            {
                Id = deploymentStr
            };
            await _dbContext.Deployments.AddAsync(deployment);
        }
        else
        {
            // add new tenant
            var tenant = new Telbezo.Identity.Db.Tenant()
            {
                Name = request.Name
            };
            await _dbContext.Tenants.AddAsync(tenant);
        }

        await _dbContext.SaveChangesAsync();

        return new SimpleReply()
        {
            Success = true
        };
    }

    #region Fido2

    /// <summary>
    /// This is the first step of FIDO2 registration. It builds credential-creation options for the
    /// user, caches them and returns them as JSON for the client. An unknown user gives Success
    /// false with no message.
    /// </summary>
    public override async Task<GetAttestationOptionsReply> GetFido2GetAttestationOptions(
        GetAttestationOptionsRequest request, ServerCallContext context)
    {
        CheckRights(context);

        var dbUser = await _dbContext.Users.Include(x => x.Fido2Devices).FirstOrDefaultAsync(x => x.Id == request.UserId);
        if (dbUser == null)
        {
            return new GetAttestationOptionsReply()
            {
                Success = false
            };
        }

        string name = dbUser.UserName;
        // A fresh random 64-byte user handle is drawn until no stored FIDO2 device has that
        // handle. Because of this, each registration gets its own handle rather than one handle
        // per user.
        byte[] userHandle = new byte[64];
        bool exists;
        do
        {
            RandomNumberGenerator.Fill(userHandle);
            exists = await _dbContext.Fido2Devices.Where(x => x.UserHandle == userHandle).AnyAsync();
        } while (exists);

        var user = new Fido2User()
        {
            Id = userHandle,
            Name = name,
            DisplayName = dbUser.GivenName + " " + dbUser.FamilyName
        };

        // Collects the credential ids of this user's devices, which the authenticator is asked not
        // to register again. When the user holds role "U2FTokenDepot", the role filter removes
        // every row and the exclusion list is empty.
        var excludeReadOnlyToken = await _dbContext.Fido2Devices.Where(x => x.UserId == request.UserId)
            .Where(x => !x.User.Roles.Any(r => r.Role.Name == "U2FTokenDepot"))
            .Select(x => x.CredentialId).ToListAsync();
        var excludedTokenDescriptors =
            excludeReadOnlyToken.Select(x => new PublicKeyCredentialDescriptor(x)).ToList();

        // Configure custom authenticator selections
        var authenticatorSelection = new AuthenticatorSelection()
        {
            UserVerification = UserVerificationRequirement.Discouraged,
            AuthenticatorAttachment = AuthenticatorAttachment.CrossPlatform,
            ResidentKey = ResidentKeyRequirement.Required
        };

        // Requests a cross-platform, resident key with user verification discouraged, indirect
        // attestation and the credProps extension. The security-key hint is set on the result
        // afterwards.
        var attestationOptions = _fido2.RequestNewCredential(new RequestNewCredentialParams()
        {
            User = user,
            ExcludeCredentials = excludedTokenDescriptors,
            AuthenticatorSelection = authenticatorSelection,
            AttestationPreference = AttestationConveyancePreference.Indirect,
            Extensions = new AuthenticationExtensionsClientInputs()
            {
                CredProps = true
            }
        });
        
        attestationOptions.Hints = new[] {PublicKeyCredentialHint.SecurityKey};

        // A new GUID per request keys the cache entry and travels to the client as a cookie.
        // Calling this method again overwrites the cookie, so the earlier entry can no longer be
        // reached and expires after its five minutes.
        Guid guid = Guid.NewGuid();
        context.GetHttpContext().Response.Cookies.Append("Attestation.Fido2.Options.GUID", guid.ToString());
        // The entry records the user id it was issued for, so the registration step can refuse a
        // response for a different user.
        _memoryCache.Set(guid, new AttestationOptionsStore(attestationOptions) {UserId = request.UserId},
            TimeSpan.FromMinutes(5));

        return new GetAttestationOptionsReply()
        {
            Success = true,
            OptionsJson = attestationOptions.ToJson()
        };
    }

    /// <summary>
    /// This is the second step of FIDO2 registration. It parses the authenticator's JSON and
    /// requires USB or NFC transport. It fetches the cached options through the cookie and lets the
    /// FIDO2 library verify the response with a uniqueness check, then stores the new device. Any
    /// exception is written to the console and returned as Success false with the exception
    /// message.
    /// </summary>
    public override async Task<SimpleReply> RegisterFido2Credentials(RegisterCredentialRequest request,
        ServerCallContext context)
    {
        CheckRights(context);
        try
        {
            var dbUser = await _dbContext.Users.Include(x => x.Fido2Devices).FirstOrDefaultAsync(x => x.Id == request.UserId);
            if (dbUser == null)
            {
                return new SimpleReply()
                {
                    Success = false,
                    ErrorMsg = "Nutzer konnte nicht gefunden werden!"
                };
            }

            var parsedResponse =
                System.Text.Json.JsonSerializer.Deserialize<AuthenticatorAttestationRawResponse>(request
                    .TokenResponseRaw);
            if (parsedResponse == null)
            {
                return new SimpleReply()
                {
                    Success = false,
                    ErrorMsg = "Response konnte nicht deserialisiert werden!"
                };
            }

            // A response listing only other transports is refused. For example, transports "usb"
            // and "nfc" pass, and "internal" alone fails.
            if (!parsedResponse.Response.Transports.Any(x =>
                    x == AuthenticatorTransport.Usb || x == AuthenticatorTransport.Nfc))
            {
                return new SimpleReply()
                {
                    Success = false,
                    ErrorMsg = "Token muss entweder USB oder NFC unterstützen!"
                };
            }

            string? options = context.GetHttpContext().Request.Cookies["Attestation.Fido2.Options.GUID"];
            // The cookie is deleted on the response right away, whatever the outcome. The cache
            // entry itself stays until it expires.
            context.GetHttpContext().Response.Cookies.Delete("Attestation.Fido2.Options.GUID");
            // When the cookie is missing, parsing the empty string throws a FormatException, which
            // the catch block turns into a failed reply.
            var id = Guid.Parse(options ?? String.Empty);
            // The options are refused when the entry has expired after five minutes or was never
            // set, or when it was issued for a different user id.
            if (!_memoryCache.TryGetValue(id, out AttestationOptionsStore? optionsStore) ||
                optionsStore == null ||
                optionsStore.UserId != request.UserId)
            {
                return new SimpleReply()
                {
                    Success = false,
                    ErrorMsg = "Keine Attestation Optionen gefunden!"
                };
            }

            // Create callback function
            IsCredentialIdUniqueToUserAsyncDelegate callback = async (args, cancellationToken) =>
            {
                // The credential id is checked against the FIDO2 devices of all users, not only
                // this user's. Returning false makes the library reject the registration.
                var exists = await _dbContext.Fido2Devices.Where(x => x.CredentialId == args.CredentialId)
                    .AnyAsync(cancellationToken);
                if (exists)
                {
                    return false;
                }

                return true;
            };

            // Create options and validate response
            var success = await _fido2.MakeNewCredentialAsync(new MakeNewCredentialParams()
            {
                AttestationResponse = parsedResponse,
                OriginalOptions = optionsStore.AttestationOptions,
                IsCredentialIdUniqueToUserCallback = callback
            });

            // If success, store credential
            if (success != null)
            {
                // Created and Last both get the local time of registration, which GetUserTokens
                // later converts with ToUniversalTime. Device records the HTTP connection id, and
                // Rp records the relying party id from the cached options.
                DateTime now = DateTime.Now;
                var fido2Device = new Fido2Device()
                {
                    UserId = request.UserId,
                    AaGuid = success.AaGuid,
                    PublicKey = success.PublicKey,
                    UserHandle = success.User.Id,
                    CredentialId = success.Id,
                    SignatureCounter = success.SignCount,
                    Created = now,
                    Last = now,
                    Device = context.GetHttpContext().Connection.Id ?? string.Empty,
                    Rp = optionsStore.AttestationOptions.Rp.Id ?? string.Empty,
                };
                dbUser.Fido2Devices.Add(fido2Device);
                await _dbContext.SaveChangesAsync();
            }

            return new SimpleReply()
            {
                Success = true
            };
        }
        catch (Exception e)
        {
            // Exceptions from parsing, cookie handling, verification or saving all end here.
            Console.WriteLine(e);
            return new SimpleReply()
            {
                Success = false,
                ErrorMsg = e.Message
            };
        }
    }


    #endregion

    #region Tenants

    /// <summary>
    /// Lists tenants whose name starts with the filter, ignoring letter case; an empty filter
    /// returns all tenants. Features are not included in this list.
    /// </summary>
    public override async Task<GetTenantsReply> GetTenants(GetTenantsRequest request, ServerCallContext context)
    {
        CheckRights(context);

        var dbTenants = await _dbContext.Tenants
            .Where(x => string.IsNullOrEmpty(request.Filter) || x.Name.ToLower().StartsWith(request.Filter.ToLower()))
            .Select(
                x => new Tenant()
                {
                    Id = x.Id,
                    Name = x.Name ?? string.Empty,
                    Deployment = x.Deployment ?? string.Empty
                }).ToListAsync();

        var reply = new GetTenantsReply()
        {
            Success = true
        };

        reply.Tenants.AddRange(dbTenants);
        return reply;
    }

    /// <summary>
    /// Runs the lookup synchronously and wraps the result in a completed Task. Unlike GetTenants,
    /// the reply includes Features.
    /// </summary>
    public override Task<GetTenantReply> GetTenant(IdRequest request, ServerCallContext context)
    {
        var tenant = _dbContext.Tenants.FirstOrDefault(x => x.Id == request.Id);
        if (tenant == null)
        {
            return Task.FromResult(new GetTenantReply()
            {
                Success = false,
                ErrorMsg = "Mandant konnte nicht gefunden werden!"
            });
        }

        GetTenantReply reply = new GetTenantReply()
        {
            Success = true
        };
        reply.Tenant = new Tenant()
        {
            Id = tenant.Id,
            Name = tenant.Name ?? string.Empty,
            Deployment = tenant.Deployment ?? string.Empty,
            Features = tenant.Features ?? string.Empty
        };

        return Task.FromResult(reply);
    }

    /// <summary>
    /// Replaces Features when the value differs. A new Deployment must name an existing deployment
    /// row, while an empty string skips that check and clears the link. For example, "prod" with no
    /// such deployment fails, and "" detaches the tenant. A failed deployment check returns before
    /// saving, so a Features change made in the same call is not stored.
    /// </summary>
    public override async Task<SimpleReply> UpdateTenant(UpdateTenantRequest request, ServerCallContext context)
    {
        CheckRights(context);

        var tenant = await _dbContext.Tenants.FirstOrDefaultAsync(x => x.Id == request.Id);
        if (tenant == null)
        {
            return new SimpleReply()
            {
                Success = false,
                ErrorMsg = "Mandant konnte nicht gefunden werden!"
            };
        }

        if (request.Features != null && request.Features != tenant.Features)
        {
            tenant.Features = request.Features;
        }

        if (request.Deployment != null && request.Deployment != tenant.Deployment)
        {
            var deployment = await _dbContext.Deployments.FirstOrDefaultAsync(x => x.Id == request.Deployment);
            // The existence check is skipped only for an empty deployment name.
            if (deployment == null && !string.IsNullOrEmpty(request.Deployment))
            {
                return new SimpleReply()
                {
                    Success = false,
                    ErrorMsg = $"Deployment mit dem Namen '{request.Deployment}' konnte nicht gefunden werden!"
                };
            }

            tenant.Deployment = request.Deployment;
        }

        await _dbContext.SaveChangesAsync();
        return new SimpleReply()
        {
            Success = true
        };
    }

    /// <summary>
    /// Removes the tenant row found by id, using a synchronous lookup followed by an asynchronous
    /// save.
    /// </summary>
    public override async Task<SimpleReply> DeleteTenant(IdRequest request, ServerCallContext context)
    {
        CheckRights(context);

        var tenant = _dbContext.Tenants.FirstOrDefault(x => x.Id == request.Id);
        if (tenant == null)
        {
            return new SimpleReply()
            {
                Success = false,
                ErrorMsg = "Mandant konnte nicht gefunden werden!"
            };
        }

        _dbContext.Tenants.Remove(tenant);
        await _dbContext.SaveChangesAsync();
        return new SimpleReply()
        {
            Success = true
        };
    }

    #endregion

    /// <summary>
    /// A cache entry that pairs the generated creation options with the user id they were issued
    /// for. GetFido2GetAttestationOptions writes it, and RegisterFido2Credentials reads it back to
    /// verify the response.
    /// </summary>
    private class AttestationOptionsStore
    {
        public AttestationOptionsStore(CredentialCreateOptions attestationOptions)
        {
            AttestationOptions = attestationOptions;
        }

        public int UserId { get; set; }
        public CredentialCreateOptions AttestationOptions { get; set; }
    }
}
