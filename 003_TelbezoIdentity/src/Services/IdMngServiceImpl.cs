/*
 * Exposes a gRPC identity-management service that accepts command and query requests and sends
 * each one to identity, FIDO or tenant logic according to the request's oneof case. Every public
 * entry point first calls CheckRights on the caller's ClaimsPrincipal and replies with an error
 * object, not an exception, when the check fails. Tenant initialization reads tenants from
 * configuration, keeps the requested names and creates the missing non-V tenants in the identity
 * database through the shared DbContext. It then hands the V tenants to a second step. The private
 * helpers further down import per-tenant staff rows as users, derive short unique usernames and
 * write the new identity ids back to each tenant's own SQL database.
 */
#nullable enable
using System.Data;
using Dapper;
using Grpc.Core;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Telbezo.Identity.Db;
using Telbezo.Identity.Interfaces;
using Telbezo.Identity.IdMng.Api.Services;
using Telbezo.Identity.Models;
using Tenant = Telbezo.Identity.Models.Tenant;

namespace Telbezo.Identity.Services
{
    public partial class IdMngServiceImpl : IdMngService.IdMngServiceBase
    {
        private readonly IIdentityDataService _identityDataService;
        private readonly IFidoDataService _fidoRepository;
        /// <summary>
        /// Supplies the configured tenant list; its Type decides whether a tenant counts as V
        /// (Secondary) or not.
        /// </summary>
        private readonly TenantFromConfigProvider _tenantProvider;
        /// <summary>
        /// Resolves a per-tenant SQL connection string from the tenant name. CreateDbEntries uses
        /// it for direct Dapper updates outside the DbContext.
        /// </summary>
        private readonly ConnectionStringProvider45 _connectionStringProvider45;
        /// <summary>
        /// Shared EF context. Helpers below add entities and call SaveChangesAsync many times on
        /// it, so the steps run in sequence and not in one transaction.
        /// </summary>
        private readonly TdIdentityDbContext _dbContext;
        private readonly Microsoft.Extensions.Logging.ILogger<IdMngServiceImpl> _logger;
        private readonly Microsoft.Extensions.Configuration.IConfiguration _configuration;

        public IdMngServiceImpl(
            IIdentityDataService identityDataService,
            IFidoDataService fidoRepository,
            TenantFromConfigProvider tenantProvider,
            ConnectionStringProvider45 connectionStringProvider45,
            TdIdentityDbContext dbContext,
            Microsoft.Extensions.Logging.ILogger<IdMngServiceImpl> logger,
            Microsoft.Extensions.Configuration.IConfiguration configuration)
        {
            _identityDataService = identityDataService;
            _fidoRepository = fidoRepository;
            _tenantProvider = tenantProvider;
            _connectionStringProvider45 = connectionStringProvider45;
            _dbContext = dbContext;
            _logger = logger;
            _configuration = configuration;
        }

        /// <summary>
        /// Grants access only when all three hold: the principal is authenticated, it has a "sub"
        /// claim that parses as an int, and that user id has the IdentityManagerAdministrator role.
        /// A missing claim or a non-numeric subject such as a GUID returns false without querying
        /// roles.
        /// </summary>
        private async Task<bool> CheckRights(System.Security.Claims.ClaimsPrincipal principal)
        {
            if (principal.Identity?.IsAuthenticated == true)
            {
                var claim = principal.Claims.FirstOrDefault(x => x.Type == "sub");
                if (claim is not null && int.TryParse(claim.Value, out var id))
                {
                    var isAdmin = await _identityDataService.CheckIfUserHasRole(id, "IdentityManagerAdministrator");
                    if (isAdmin)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Dispatches one write command per call based on the oneof case. The reply's Success and
        /// ErrorMsg come straight from the called service method.
        /// </summary>
        public override async Task<SimpleReply> Execute(CommandRequest request, ServerCallContext context)
        {
            var user = context.GetHttpContext().User;
            // The authorization check runs before the switch, so an unauthorized caller never
            // reaches any handler, including the "not implemented" cases.
            var isAllowed = await CheckRights(user);
            if (!isAllowed)
            {
                return new SimpleReply
                {
                    Success = false,
                    ErrorMsg = "Nicht authentifiziert!"
                };
            }

            // Most handlers receive the caller's principal. The three deployment commands are the
            // exception and are called without it.
            return request.CommandCase switch
            {
                CommandRequest.CommandOneofCase.UpdateUser => await _identityDataService.UpdateUser(
                    request.UpdateUser,
                    user),
                CommandRequest.CommandOneofCase.UpdateUserTenant => await _identityDataService.UpdateUserTenant(
                    request.UpdateUserTenant,
                    user),
                CommandRequest.CommandOneofCase.CreateUserClaim => await _identityDataService.CreateUserClaim(
                    request.CreateUserClaim,
                    user),
                CommandRequest.CommandOneofCase.CreateTenant => await _identityDataService.CreateTenant(
                    request.CreateTenant,
                    user),
                CommandRequest.CommandOneofCase.DeleteTenant => await _identityDataService.DeleteTenant(
                    request.DeleteTenant,
                    user),
                CommandRequest.CommandOneofCase.DeleteToken => await _fidoRepository.DeleteToken(request.DeleteToken,
                    user),
                CommandRequest.CommandOneofCase.DeleteUser => await _identityDataService.DeleteUser(
                    request.DeleteUser,
                    user),
                CommandRequest.CommandOneofCase.DeleteUserClaim => await _identityDataService.DeleteUserClaim(
                    request.DeleteUserClaim,
                    user),
                CommandRequest.CommandOneofCase.MoveToken => await _fidoRepository.MoveToken(request.MoveToken, user),
                CommandRequest.CommandOneofCase.RegisterFido2Credentials =>
                    await _fidoRepository.RegisterFido2Credentials(request.RegisterFido2Credentials, user),
                CommandRequest.CommandOneofCase.ResetUserPassword => await _identityDataService.ResetUserPassword(
                    request.ResetUserPassword,
                    user),
                CommandRequest.CommandOneofCase.SetPassword => await _identityDataService.SetUserPassword(
                    new IdRequest
                    {
                        Id = request.SetPassword.UserId
                    },
                    request.SetPassword.Password,
                    user),
                CommandRequest.CommandOneofCase.UpdateTenant => await _identityDataService.UpdateTenant(
                    request.UpdateTenant,
                    user),
                CommandRequest.CommandOneofCase.InitializeTenants => await InitializeTenants(
                    request.InitializeTenants,
                    user),
                CommandRequest.CommandOneofCase.CreateDeployment => await _identityDataService.CreateDeployment(
                    request.CreateDeployment),
                CommandRequest.CommandOneofCase.UpdateDeployment => await _identityDataService.UpdateDeployment(
                    request.UpdateDeployment),
                CommandRequest.CommandOneofCase.DeleteDeployment => await _identityDataService.DeleteDeployment(
                    request.DeleteDeployment),
                CommandRequest.CommandOneofCase.None => new SimpleReply
                {
                    Success = false, ErrorMsg = "not implemented"
                },
                _ => new SimpleReply
                {
                    Success = false, ErrorMsg = "not implemented"
                },
            };
        }

        /// <summary>
        /// Fetches the FIDO2 attestation options and then overrides DefaultPin with the
        /// "Fido:DefaultPin" setting. An absent or empty setting leaves whatever the repository
        /// returned.
        /// </summary>
        private async Task<GetAttestationOptionsReply> GetAttestationOptionsWithPin(GetAttestationOptionsRequest request)
        {
            var res = await _fidoRepository.GetFido2GetAttestationOptions(request);
            var pin = _configuration["Fido:DefaultPin"];
            if (!string.IsNullOrEmpty(pin))
            {
                res.DefaultPin = pin;
            }

            return res;
        }

        /// <summary>
        /// Builds tenant DTOs purely from configuration without touching the database. A tenant is
        /// flagged IsV exactly when its configured Type is Secondary.
        /// </summary>
        private GetTenantsReply GetTenantsFromConfig()
        {
            var response = new GetTenantsReply();
            var list = _tenantProvider.Tenants
                .Select(x => new Tenant
                {
                    Name = x.Name,
                    IsV = x.Type == TenantType.Secondary
                })
                .ToList();
            response.Tenants.AddRange(list);
            return response;
        }

        /// <summary>
        /// Read-side counterpart of Execute. Each case fills exactly one reply field of
        /// ResultContainer, and failures are reported through Error rather than a Success flag.
        /// </summary>
        public override async Task<ResultContainer> Query(QueryRequest request, ServerCallContext context)
        {
            var user = context.GetHttpContext().User;
            var isAllowed = await CheckRights(user);
            if (!isAllowed)
            {
                return new ResultContainer
                {
                    Error = "nicht authentifiziert!"
                };
            }

            return request.QueryCase switch
            {
                QueryRequest.QueryOneofCase.GetNextUserId => new ResultContainer
                {
                    IdReply = await _identityDataService.GetNextUserId(),
                },
                QueryRequest.QueryOneofCase.GetUser => new ResultContainer
                {
                    UserReply = await _identityDataService.GetUser(request.GetUser),
                },
                QueryRequest.QueryOneofCase.GetUsers => new ResultContainer
                {
                    UsersReply = await _identityDataService.GetUsers(request.GetUsers),
                },
                QueryRequest.QueryOneofCase.GetUserTenants => new ResultContainer
                {
                    UserTenantsReply = await _identityDataService.GetUserTenants(request.GetUserTenants),
                },
                QueryRequest.QueryOneofCase.GetUserClaims => new ResultContainer
                {
                    UserClaimsReply = await _identityDataService.GetUserClaims(request.GetUserClaims),
                },
                QueryRequest.QueryOneofCase.GetUserTokens => new ResultContainer
                {
                    TokensReply = await _identityDataService.GetUserTokens(request.GetUserTokens),
                },
                QueryRequest.QueryOneofCase.GetFido2GetAttestationOptions => new ResultContainer
                {
                    GetAttestationOptionsReply = await GetAttestationOptionsWithPin(request.GetFido2GetAttestationOptions),
                },
                QueryRequest.QueryOneofCase.GetTenants => new ResultContainer
                {
                    GetTenantsReply = await _identityDataService.GetTenants(request.GetTenants),
                },
                QueryRequest.QueryOneofCase.GetTenant => new ResultContainer
                {
                    GetTenantReply = await _identityDataService.GetTenant(request.GetTenant),
                },
                QueryRequest.QueryOneofCase.CheckPassword => new ResultContainer
                {
                    CheckPasswordReply = await _identityDataService.CheckPassword(request.CheckPassword),
                },
                QueryRequest.QueryOneofCase.GetTenantsFromConfigRequest => new ResultContainer
                {
                    GetTenantsReply = GetTenantsFromConfig()
                },
                QueryRequest.QueryOneofCase.GetDeployments => new ResultContainer()
                {
                    GetDeploymentsReply = await _identityDataService.GetDeployments(request.GetDeployments)
                },
                QueryRequest.QueryOneofCase.GetDeployment => new ResultContainer()
                {
                    GetDeploymentReply = await _identityDataService.GetDeployment(request.GetDeployment)
                },
                QueryRequest.QueryOneofCase.None => new ResultContainer
                {
                    Error = "nicht implementiert!",
                },
                _ => new ResultContainer
                {
                    Error = "nicht implementiert!",
                }
            };
        }

        /// <summary>
        /// Standalone entry point for tenant initialization with its own rights check. Execute
        /// reaches the same private overload through its InitializeTenants case.
        /// </summary>
        public async Task<SimpleReply> InitializeTenants(InitializeTenantsRequest request, ServerCallContext context)
        {
            var user = context.GetHttpContext().User;
            var isAllowed = await CheckRights(user);
            if (!isAllowed)
            {
                return new SimpleReply()
                {
                    Success = false,
                    ErrorMsg = "Nicht authentifiziert!"
                };
            }

            return await InitializeTenants(request, user);
        }

        /// <summary>
        /// Runs in two phases: first the non-V tenants are created in the identity database, then
        /// the V tenants are processed. A failure in the first phase returns before the second
        /// phase starts.
        /// </summary>
        private async Task<SimpleReply> InitializeTenants(InitializeTenantsRequest request,
            System.Security.Claims.ClaimsPrincipal principal)
        {
            var tenantNames = GetTenantsFromConfig();
            // Only configured tenants are considered, matched case-insensitively. For example,
            // requesting "NORTH" picks the configured "north", and a requested name that is not
            // configured is silently dropped.
            var tenants = tenantNames.Tenants.Where(x => request.Names.Contains(x.Name, StringComparer.OrdinalIgnoreCase))
                .ToArray();

            var tTenants = tenants.Where(x => !x.IsV).ToArray();
            var tdResult = await InitializeTd13Tenants(tTenants);
            if (!tdResult.Success)
            {
                return new SimpleReply()
                {
                    Success = false,
                    ErrorMsg = tdResult.ErrorMsg
                };
            }

            var vTenants = tenants.Where(x => x.IsV).ToList();
            var res = await InitializeTenantsV(vTenants);
            return res.Success
                ? new SimpleReply() { Success = true }
                : new SimpleReply() { Success = false, ErrorMsg = res.ErrorMsg };
        }

        /// <summary>
        /// Creates every given tenant that is not yet in the database, one SaveChangesAsync per
        /// tenant. Tenants created before a failing save stay persisted. Empty input creates
        /// nothing and still reports success.
        /// </summary>
        private async Task<SimpleReply> InitializeTd13Tenants(Tenant[] tenants)
        {
            // An empty GetTenantsRequest is used here to fetch the existing tenants. If that
            // lookup fails, its error message is passed through unchanged.
            var dbTennant = await _identityDataService.GetTenants(new GetTenantsRequest());
            if (!dbTennant.Success)
            {
                return new SimpleReply()
                {
                    Success = false,
                    ErrorMsg = dbTennant.ErrorMsg
                };
            }

            var toCreate = tenants
                .Where(x => dbTennant.Tenants.All(y => y.Name != x.Name))
                .ToArray();
            foreach (var item in toCreate)
            {
                var tenant = new Db.Tenant
                {
                    Name = item.Name,
                    IsV = false
                };
                _dbContext.Tenants.Add(tenant);
                await _dbContext.SaveChangesAsync();
            }

            return new SimpleReply
            {
                Success = true,
                ErrorMsg = string.Empty
            };
        }

        /// <summary>
        /// Imports staff rows tenant by tenant. For each tenant it ensures a V tenant row exists,
        /// creates or reuses an identity user per row, links the user to the tenant and writes the
        /// user id back to tblPfleger in that tenant's own database.
        /// </summary>
        private async Task CreateDbEntries(List<PflegerOfTenantResult> all)
        {
            // Sorting before grouping makes the groups arrive in ascending tenant-name order,
            // because GroupBy keeps the order of first occurrence.
            foreach (var tenantWithUsers in all.OrderBy(x => x.Tenant).GroupBy(x => x.Tenant))
            {
                // The lookup uses the lowercased tenant name, but a newly created tenant keeps the
                // key as given.
                var dbTenant = await _dbContext.Tenants.Where(x => x.Name == tenantWithUsers.Key.ToLower())
                    .FirstOrDefaultAsync();
                if (dbTenant is null)
                {
                    _logger.LogInformation("Creating tenant '{tenant}'", tenantWithUsers.Key);
                    dbTenant = new Db.Tenant()
                    {
                        Name = tenantWithUsers.Key,
                        IsV = true
                    };
                    _dbContext.Tenants.Add(dbTenant);
                    await _dbContext.SaveChangesAsync();
                }

                // One connection is opened per tenant group and reused for every write-back update
                // in that group.
                var cs = _connectionStringProvider45.GetConnectionString(tenantWithUsers.Key);
                using var cn = new SqlConnection(cs);
                await cn.OpenAsync();

                foreach (var u in tenantWithUsers)
                {
                    Db.User dbUser;

                    // Rows matching either of two fixed name pairs are mapped to the existing user
                    // ids 1 and 2 instead of being inserted. They still get a tenant link and a
                    // write-back below.
                    if (u is
                        {
                            Nachname: "Ellavan", 
                            Vorname: "Software"
                        })
                    {
                        _logger.LogInformation("Using existing user '{name1} {name2}'", u.Nachname,
                            u.Vorname);
                        dbUser = new Db.User
                        {
                            Id = 1
                        };
                    }
                    else if (u is
                             {
                                 Nachname: "Demo", 
                                 Vorname: "User"
                             })
                    {
                        _logger.LogInformation("Using existing user '{name1} {name2}'", u.Nachname,
                            u.Vorname);
                        dbUser = new Db.User
                        {
                            Id = 2
                        };
                    }
                    else
                    {
                        _logger.LogInformation("Creating user '{name1} {name2}'", u.Nachname,
                            u.Vorname);
                        // Null name fields become empty strings. The Username is whatever
                        // SetUserNames assigned earlier, or empty if it found no candidate.
                        dbUser = new Db.User()
                        {
                            GivenName = u.Vorname ?? string.Empty,
                            FamilyName = u.Nachname ?? string.Empty,
                            Gbr = u.GbrNummer ?? string.Empty,
                            UserName = u.Username ?? string.Empty,
                        };
                        _dbContext.Users.Add(dbUser);
                        // Saving right away is what fills dbUser.Id, which the tenant link and the
                        // SQL update below both need.
                        await _dbContext.SaveChangesAsync();
                    }
                    _dbContext.UserTenants.Add(new Db.UserTenant()
                    {
                        UserId = dbUser.Id,
                        Tenant = dbTenant
                    });
                    await _dbContext.SaveChangesAsync();

                    const string sql = """
                                       Update tblPfleger set TdIdentityId = @identity where PflegerId = @pflegerId
                                       """;
                    // Stores the identity user id on the source staff row, keyed by PflegerID, so
                    // the tenant database points at the identity user.
                    await cn.ExecuteAsync(sql, new { identity = dbUser.Id, pflegerId = u.PflegerID });
                }

                await cn.CloseAsync();
                await cn.DisposeAsync();
            }
        }

        /// <summary>
        /// Assigns each staff entry a short lowercase username that is unique within the list and
        /// not already in existing. The list is changed in place: each chosen entry is replaced
        /// with a copy that carries the new Username. Entries for which no candidate is left keep
        /// their current Username.
        /// </summary>
        private static void SetUserNames(ref List<PflegerOfTenantResult> pfleger, List<string> existing)
        {
            // Returns the first length characters, or the whole string if shorter. Null becomes
            // "", so later candidates can be empty strings.
            static string Prefix(string? value, int length)
            {
                var text = value ?? string.Empty;
                return text.Length <= length ? text : text.Substring(0, length);
            }

            // Builds up to three candidates per person. For given name "Anna" and family name
            // "Berg" they are "anb" (two letters + one letter), "abe" (one + two) and "ann" (first
            // three of the given name). A given or family name starting with "sch" in any case
            // skips the candidate that takes two letters from that name.
            List<string> GetInitials(PflegerOfTenantResult it)
            {
                var l = new List<string>();
                if (Prefix(it.Vorname, 3).ToLower() != "sch")
                {
                    l.Add(Prefix(it.Vorname, 2).ToLower() + Prefix(it.Nachname, 1).ToLower());
                }

                if (Prefix(it.Nachname, 3).ToLower() != "sch")
                {
                    l.Add(Prefix(it.Vorname, 1).ToLower() + Prefix(it.Nachname, 2).ToLower());
                }

                // The pattern always matches because Prefix never returns null, so the
                // three-letter candidate is always added.
                if (Prefix(it.Vorname, 3).ToLower() is {} v)
                {
                    l.Add(v);
                }
                
                return l;
            }

            var names = new List<(int idx, List<string> names)>();
            for (var i = 0; i < pfleger.Count; i++)
            {
                names.Add((i, GetInitials(pfleger[i])));
            }

            // Counts every candidate across all people, duplicates within one person's own list
            // included. A string counted once is unique to its owner; a string counted more than
            // once goes to the shared set, where only the first person to claim it gets it.
            var uniques = new HashSet<string>(
                names.SelectMany(x => x.names).OrderBy(x => x).GroupBy(x => x).Where(x => x.Count() == 1)
                    .Select(x => x.Key));
            var others = new HashSet<string>(
                names.SelectMany(x => x.names).OrderBy(x => x).GroupBy(x => x).Where(x => x.Count() > 1)
                    .Select(x => x.Key));

            // Names already taken are removed from both unique and shared. Intersect compares
            // case-sensitively, so the existing names only match if they are lowercase.
            foreach (var n in uniques.Intersect(existing).ToArray())
            {
                uniques.Remove(n);
            }
            others.ExceptWith(existing);

            // People with fewer candidates choose first; OrderBy is stable, so ties keep list
            // order. For example, a person with only ["sab"] chooses before a person with
            // ["sab","pme","pet"].
            foreach (var name in names.OrderBy(x => x.names.Count))
            {
                // A unique candidate is owned by one person only, so it need not be removed after
                // use.
                var n = name.names.Where(x => uniques.Contains(x)).FirstOrDefault();
                // An empty candidate found here also counts as no match and falls through to the
                // shared set.
                if (string.IsNullOrEmpty(n))
                {
                    n = name.names.Where(x => others.Contains(x)).FirstOrDefault();
                    if (!string.IsNullOrEmpty(n))
                    {
                        // Removing the taken shared name keeps a later person with the same
                        // candidate from receiving it again.
                        others.Remove(n);
                    }
                }

                if (!string.IsNullOrEmpty(n))
                {
                    pfleger[name.idx] = pfleger[name.idx] with
                    {
                        Username = n
                    };
                }
            }
        }

        /// <summary>
        /// Positional record for one staff row of a tenant. Tenant is the grouping key in
        /// CreateDbEntries, and Username is filled through a with-copy in SetUserNames.
        /// TdIdentityId defaults to null.
        /// </summary>
        private record PflegerOfTenantResult(
            int PflegerID,
            string? Vorname,
            string? Nachname,
            string? GbrNummer,
            string Tenant,
            string Username,
            int? TdIdentityId = null);
    }
}
