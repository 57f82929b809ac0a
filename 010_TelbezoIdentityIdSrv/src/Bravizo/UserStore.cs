/*
 * Checks credentials and builds OpenIddict claims for users held in per-tenant SQL Server
 * databases, some of whom are also linked to a shared identity database through TdIdentityId.
 * FindByUserId picks a tenant or database connection string and loads the tblPfleger row.
 * ValidateCredentials and ChangePassword use that row to choose between two paths: linked users
 * are checked against a stored hash and their tenant membership, and the rest are checked by
 * opening a SQL connection under their own login. The claim methods read profile columns, a mail
 * contact and a pvalue on one open connection, then add a subject claim. The FIDO2 methods read
 * and update devices through the shared identity context.
 */
using Dapper;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using System.Security.Claims;
using Microsoft.Data.SqlClient;
using System.Data;
using OpenIddict.Abstractions;
using Telbezo.Identity.Db;

namespace Telbezo.Identity.IdSrv.Bravizo
{
    public class UserStore
    {
        /// <summary>
        /// Outcome of a credential check. ChangePassword returns only Failed, WrongPassword,
        /// NoAccess, UserNotFound or Success; NewPassword and Fido come only from
        /// ValidateCredentials.
        /// </summary>
        public enum CredentialValidateResult
        {
            Failed,
            WrongPassword,
            NewPassword,
            NoAccess,
            UserNotFound,
            Fido,
            Success
        }

        private ConnectionStringProvider csProvider;
        private TdIdentityDbContext tdIdentityDb;
        private ILogger<UserStore> logger;

        public UserStore(ConnectionStringProvider csProvider, TdIdentityDbContext tdIdentityDb, ILogger<UserStore> logger)
        {
            this.csProvider = csProvider;
            this.tdIdentityDb = tdIdentityDb;
            this.logger = logger;
        }

        #region TelbezoUser

        /// <summary>
        /// When both are given, tenant takes precedence over db; with neither, or with an empty
        /// resolved connection string, the result is null. Returns the first matching row mapped to
        /// a User, or null when no row matches; a null Benutzername becomes an empty string.
        /// </summary>
        public async Task<User?> FindByUserId(int userId, string tenant = "", string db = "")
        {
            string cs;
            if (!string.IsNullOrEmpty(tenant))
            {
                cs = GetConnectionStringForTenant(tenant);
            }
            else if (!string.IsNullOrEmpty(db))
            {
                cs = GetConnectionStringForDb(db);
            }
            else
            {
                return null;
            }

            if (string.IsNullOrEmpty(cs))
                return null;
            using var connection = new SqlConnection(cs);

            await connection.OpenAsync();

            var usr = await connection.QueryAsync(
                                        $@"select p.Vorname, p.Nachname, p.Benutzername, p.TdIdentityId
                                       from tblPfleger p
                                       where p.PflegerId = {userId}");
            if (usr == null)
            {                
                return null;
            }

            var result = usr.Select(x =>
            {
                var u = new User();
                u.Id = userId;
                u.Vorname = x.Vorname;
                u.Nachname = x.Nachname;
                u.Benutzername = x.Benutzername ?? string.Empty;
                u.TdIdentityId = x.TdIdentityId;
                return u;
            }).FirstOrDefault();
            
            return result;
        }

        /// <summary>
        /// Opens its own connection for the given database and disposes it afterwards; unlike
        /// GetIdentityClaims, it adds no sid or id claim.
        /// </summary>
        public async Task<Claim[]> GetClaims(int userId, string db)
        {
            using var cs = new SqlConnection(GetConnectionStringForDb(db));
            await cs.OpenAsync();
            return await GetClaims(userId, cs);
        }

        private string GetConnectionStringForDb(string db)
        {
            return csProvider.ForDB(db);
        }

        private string GetConnectionStringForTenant(string tenant)
        {
            return csProvider.ForTenant(tenant);
        }

        /// <summary>
        /// Reads one profile row on the caller's open connection, so the caller owns the connection
        /// and its lifetime. If no row matches, only the pvalue and subject claims are added, and
        /// each claim with an empty value is dropped on return.
        /// </summary>
        private async Task<Claim[]> GetClaims(int userId, SqlConnection connection)
        {
            List<Claim> claims = new List<Claim>();
            // Correlated subquery: it takes the first non-empty contact whose Bezeichnung contains
            // "mail", from a linked Bezugsperson with BezugsTypID 2, and becomes column 4 (Mail)
            // of the main query.
            var pflegerMailSql = @"(select top 1 bk.Kontakt
from [tblPflegerBezugspersonen] pb 
inner join tblBezugspersonen b on pb.BPersonID = b.BPersonID 
inner join tblBezugspersonKontakt bk on pb.BPersonID = bk.BPersonID and bk.Bezeichnung like '%mail%' and not bk.Kontakt is null and bk.Kontakt != ''
where b.BezugsTypID = 2 and pb.PflegerID = p.PflegerID) as Mail";
            var cmdtext = @$"select p.Vorname, p.Nachname, p1.Geburtstag, p1.Geschlecht
,{pflegerMailSql}
from tblPfleger p LEFT JOIN tblPfleger1 p1 on p.PflegerID = p1.PflegerID 
where p.PflegerID={userId}";
            using SqlCommand command = new SqlCommand(cmdtext, connection);
            using (var reader = await command.ExecuteReaderAsync())
            {
                if (await reader.ReadAsync())
                {
                    if (!reader.IsDBNull(0))
                    {
                        var v = reader.GetString(0);
                        if (v != null && !string.IsNullOrEmpty(v))
                            claims.Add(new Claim(OpenIddictConstants.Claims.GivenName, v));
                    }

                    if (!reader.IsDBNull(1))
                    {
                        var v = reader.GetString(1);
                        if (v != null && !string.IsNullOrEmpty(v))
                            claims.Add(new Claim(OpenIddictConstants.Claims.FamilyName, v));
                    }

                    // Joins whichever name parts exist and trims the result; for example, a given
                    // name of "Anna" with no family name yields "Anna", and with both parts
                    // missing no name claim is added.
                    var name = $"{claims.Where(x => x.Type == OpenIddictConstants.Claims.GivenName).Select(x => x.Value).FirstOrDefault()} {claims.Where(x => x.Type == OpenIddictConstants.Claims.FamilyName).Select(x => x.Value).FirstOrDefault()}".Trim();
                    if (!string.IsNullOrEmpty(name))
                        claims.Add(new Claim(OpenIddictConstants.Claims.Name, name));

                    if (!reader.IsDBNull(2))
                    {
                        var v = reader.GetDateTime(2);
                        // Dates in the year 1900 or earlier produce no birthdate claim; for
                        // example, 1900-01-01 is skipped while 1985-03-02 becomes "1985-03-02".
                        if (v.Year > 1900)
                            claims.Add(new Claim(OpenIddictConstants.Claims.Birthdate, $"{v:yyyy-MM-dd}"));
                    }

                    if (!reader.IsDBNull(3))
                    {
                        var v = reader.GetString(3);
                        if (v != null && !string.IsNullOrEmpty(v))
                            claims.Add(new Claim(OpenIddictConstants.Claims.Gender, v));
                    }

                    if (!reader.IsDBNull(4))
                    {
                        var v = reader.GetString(4);
                        if (v != null && !string.IsNullOrEmpty(v))
                            claims.Add(new Claim(OpenIddictConstants.Claims.Email, v));
                    }
                }
                // The reader has to be closed before the next command runs on the same connection,
                // because an open reader blocks further commands unless multiple active result
                // sets are enabled.
                await reader.CloseAsync();
                claims.Add(await GetPValueClaim(userId, connection));
                
                claims.Add(ClaimsHelper.GetSubjectClaim(userId, connection.DataSource, connection.Database));
                // Drops claims with empty values; this removes the pvalue claim when the scalar
                // was not a long.
                return claims.Where(x => !string.IsNullOrEmpty(x.Value)).ToArray();
            }       
        }

        /// <summary>
        /// Only a bigint (long) result becomes a value; an int, a DBNull or any other type yields
        /// an empty pvalue, which GetClaims later discards.
        /// </summary>
        private async Task<Claim> GetPValueClaim(int userId, SqlConnection connection)
        {
            using var command = new SqlCommand($"select dbo.fnTdPValue({userId})", connection);
            var result = await command.ExecuteScalarAsync();
            switch (result)
            {
                case long longVal:
                    {
                        return new Claim("pvalue", $"{longVal}");
                    }
                default:
                    return new Claim("pvalue", "");
            }
        }

        public async Task<CredentialValidateResult> ValidateCredentials(int userId, string password, string tenant)
        {
            try
            {
                // Looks the user up by tenant, so the db argument is ignored.
                var user = await FindByUserId(userId, tenant: tenant,"");
                if(user == null || (string.IsNullOrEmpty(user?.Benutzername) && user?.TdIdentityId == null))
                        return CredentialValidateResult.UserNotFound;
                // user from db
                if (user!.TdIdentityId != null)
                {
                    // Both lookups run synchronously against the identity context; the user is
                    // loaded with tenants and FIDO2 devices for the membership and device checks
                    // below.
                    var tenantDB = tdIdentityDb.Tenants.Where(x => x.Name == tenant).FirstOrDefault();
                    var dbUserTenant = tdIdentityDb.Users.Where(x => x.Id == user.TdIdentityId).Include(x => x.Tenants).Include(x => x.Fido2Devices).FirstOrDefault();
                    if (tenantDB == null || dbUserTenant == null)
                        return CredentialValidateResult.UserNotFound;
                    
                    if (!dbUserTenant.Tenants.Where(x => x.TenantId == tenantDB.Id).Any())
                        return CredentialValidateResult.NoAccess;

                    //erster login
                    if (dbUserTenant.PasswordHash == null)
                    {
                        // While no hash is stored, the identity id itself serves as the initial
                        // password, and a match asks the caller to set a new one.
                        if (password == dbUserTenant.Id.ToString())
                            return CredentialValidateResult.NewPassword;
                    }
                    if (!PasswordHash.ValidatePassword(password, dbUserTenant.PasswordHash))
                        return CredentialValidateResult.WrongPassword;
                    // Returned only after the password has matched, so a user with any registered
                    // device still has to pass the FIDO2 step.
                    if (dbUserTenant.Fido2Devices.Any())
                        return CredentialValidateResult.Fido;
                }
                else
                {
                    // Users who have only a Benutzername are checked by opening a connection to
                    // the tenant database as that SQL login; a successful open means the password
                    // was accepted, and the connection is disposed at the end of the block.
                    var scsb = new SqlConnectionStringBuilder(csProvider.ForTenant(tenant))
                    {
                        IntegratedSecurity = false,
                        UserID = user.Benutzername,
                        Password = password ?? string.Empty,
                    };
                    var cs = scsb.ConnectionString;

                    using var connection = new SqlConnection(cs);
                    //normal telbezo login


                    try
                    {
                        await connection.OpenAsync();

                    }
                    catch(SqlException ex)
                    {
                        // Only a failed-login message, matched in its German or English wording,
                        // counts as a wrong password; any other SqlException is reported as
                        // Failed.
                        if (ex.Message.StartsWith("Fehler bei der Anmeldung für den Benutzer") || ex.Message.StartsWith("Login failed for user"))
                            return CredentialValidateResult.WrongPassword;
                        return CredentialValidateResult.Failed;
                    }
                    catch
                    {
                        return CredentialValidateResult.Failed;
                    }
                }

                return CredentialValidateResult.Success;
            }
            catch(Exception e)
            {
                // Any other exception, including one from the lookup or the identity context, is
                // reported as Failed rather than thrown.
                return CredentialValidateResult.Failed;
            }

        }

        public async Task<Claim[]> GetIdentityClaims(int userId, string tenant)
        {
            try
            {
                logger.LogDebug("GetIdentityClaims");
                // Keeps whatever credentials the tenant connection string carries, but forces SQL
                // authentication instead of integrated security.
                var scsb = new SqlConnectionStringBuilder(csProvider.ForTenant(tenant))
                {
                    IntegratedSecurity = false,

                };
                var cs = scsb.ConnectionString;

                using var connection = new SqlConnection(cs);

                await connection.OpenAsync();

                var claims = await GetClaims(userId, connection);
                await connection.CloseAsync();

                // The sid and id claims share one new GUID, so each call yields a new session
                // identifier.
                var sid = $"{Guid.NewGuid()}";
                claims = [.. claims, new Claim("sid", sid), new Claim("id", sid)];

                return claims;
            }
            catch(Exception ex)
            {
                logger.LogError(ex, "GetIdentityClaims");
                // Errors are logged and reported as an empty claim array instead of being thrown.
                return [];
            }
        }

        /// <summary>
        /// Runs the token-check procedure on the given connection and converts its output
        /// parameters into claims. Guid.Parse throws on a token that is not a GUID, and that
        /// exception is not caught here.
        /// </summary>
        public async Task<Claim[]> ValidateTokenAndReturnIdentityClaims(string token, string connectionstring)
        {
            List<Claim> result = new List<Claim>();
            using var cs = new SqlConnection(connectionstring);
            await cs.OpenAsync();
            using var command = new SqlCommand();
            command.Connection = cs;
            command.CommandType = CommandType.StoredProcedure;
            command.CommandText = "proctblPflegerTokenCheck";
            command.Parameters.AddWithValue("@Token", Guid.Parse(token));

            command.Parameters.Add("@PflegerId", SqlDbType.Int);
            command.Parameters["@PflegerId"].Direction = ParameterDirection.Output;
            command.Parameters.Add("@SeniorId", SqlDbType.Int);
            command.Parameters["@SeniorId"].Direction = ParameterDirection.Output;
            command.Parameters.Add("@UseCase", SqlDbType.Int);
            command.Parameters["@UseCase"].Direction = ParameterDirection.Output;
            command.Parameters.Add("@HostId", SqlDbType.Int);
            command.Parameters["@HostId"].Direction = ParameterDirection.Output;

            // Output parameters can only be read after execution; outputs the procedure leaves
            // unset come back as DBNull, fail the int pattern checks, and add no claim.
            command.ExecuteScalar();
            
            if(command.Parameters["@PflegerId"].Value is int userId)
            {
                // Only a positive user id pulls in the full profile claims together with a new
                // shared sid/id pair; host and senior claims are added independently of it.
                if (userId > 0)
                {
                    result.AddRange( await GetClaims(userId, cs));
                    var sid = $"{Guid.NewGuid()}";
                    result.Add(new Claim("sid", sid));
                    result.Add(new Claim("id", sid));
                }
            }

            if (command.Parameters["@HostId"].Value is int hostId)
            {
                if (hostId > 0)
                {
                    result.Add(new Claim("hostid", $"{hostId}"));
                }
            }

            if (command.Parameters["@SeniorId"].Value is int seniorId)
            {
                if (seniorId > 0)
                {
                    result.Add(new Claim("seniorid", $"{seniorId}"));
                }
            }
            
            return result.ToArray();
        }

        public async Task<Telbezo.Identity.Db.User?> GetTdIdentityUserWithFido2(int TdIdentityId)
        {
            return await tdIdentityDb.Users.Where(x => x.Id == TdIdentityId).Include(x => x.Fido2Devices).FirstOrDefaultAsync();
        }

        public async Task<Fido2Device?> GetFido2DeviceById(byte[] fido2Id)
        {
            return await tdIdentityDb.Fido2Devices.Where(x => x.CredentialId == fido2Id).FirstOrDefaultAsync();
        }
        
        /// <summary>
        /// The new counter is persisted only if the device is tracked by this same context, for
        /// example one returned by GetFido2DeviceById.
        /// </summary>
        public async Task SetCounterOfFidoDevice(Fido2Device device, uint newCounter)
        {
            device.SignatureCounter = newCounter;
            await tdIdentityDb.SaveChangesAsync();
        }

        public async Task<CredentialValidateResult> ChangePassword(int userId, string db, string oldPassword, string newPassword)
        {
            try
            {
                var user = await FindByUserId(userId, "", db);

                if (user == null || (string.IsNullOrEmpty(user?.Benutzername) && user?.TdIdentityId == null))
                    return CredentialValidateResult.UserNotFound;
                // user from db
                if (user!.TdIdentityId != null)
                {
                    // The tenant name is derived from the database name so that tenant membership
                    // can be checked, just as it is at sign-in.
                    var tenant = csProvider.getTenantFromDb(db);
                    var tenantDB = tdIdentityDb.Tenants.Where(x => x.Name == tenant).FirstOrDefault();
                    var dbUserTenant = tdIdentityDb.Users.Where(x => x.Id == user.TdIdentityId).Include(x => x.Tenants).Include(x => x.Fido2Devices).FirstOrDefault();
                    if (tenantDB == null || dbUserTenant == null)
                        return CredentialValidateResult.UserNotFound;

                    if (!dbUserTenant.Tenants.Where(x => x.TenantId == tenantDB.Id).Any())
                        return CredentialValidateResult.NoAccess;

                    // While no hash exists (first login), the old password must be the identity
                    // id, as at sign-in, before the new one is set.
                    if (dbUserTenant.PasswordHash == null ? oldPassword != dbUserTenant.Id.ToString() : !PasswordHash.ValidatePassword(oldPassword, dbUserTenant.PasswordHash))
                        return CredentialValidateResult.WrongPassword;

                    // The new hash replaces the old one and is saved synchronously; after that,
                    // the identity id no longer works as the initial password.
                    var newPasswword = PasswordHash.CreateHash(newPassword);
                    dbUserTenant.PasswordHash = newPasswword;
                    tdIdentityDb.SaveChanges();

                    return CredentialValidateResult.Success;
                }
                else
                {
                    // Opening a connection with the old password checks it first, so a failed
                    // login maps to WrongPassword before ALTER LOGIN runs.
                    var scsb = new SqlConnectionStringBuilder(csProvider.ForDB(db))
                    {
                        IntegratedSecurity = false,
                        UserID = user.Benutzername,
                        Password = oldPassword ?? string.Empty,
                    };
                    var cs = scsb.ConnectionString;

                    try
                    {
                        using var connection = new SqlConnection(cs);

                        await connection.OpenAsync();
                        // Closing brackets in the login name are doubled, and single quotes in
                        // both passwords; for example, the name a]b becomes [a]]b] and the
                        // password it's becomes 'it''s'. OLD_PASSWORD makes the server check the
                        // old password once more.
                        var command = new SqlCommand
                        {
                            Connection = connection,
                            CommandText = $"ALTER LOGIN [{user.Benutzername.Replace("]", "]]")}] WITH PASSWORD = '{(newPassword ?? string.Empty).Replace("'", "''")}' OLD_PASSWORD = '{(oldPassword ?? string.Empty).Replace("'", "''")}'",
                            CommandType = CommandType.Text,
                        };
                        await command.ExecuteNonQueryAsync();
                        return CredentialValidateResult.Success;
                    }
                    catch (SqlException ex)
                    {
                        if (ex.Message.StartsWith("Fehler bei der Anmeldung für den Benutzer") || ex.Message.StartsWith("Login failed for user"))
                            return CredentialValidateResult.WrongPassword;
                        return CredentialValidateResult.Failed;
                    }
                    catch
                    {
                        return CredentialValidateResult.Failed;
                    }
                }
            }

            catch (Exception e)
            {
                return CredentialValidateResult.Failed;
            }
        }
        
        #endregion
    }
}
