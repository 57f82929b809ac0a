#nullable enable
using Dapper;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Telbezo.Identity.Models;
using Tenant = Telbezo.Identity.Models.Tenant;

namespace Telbezo.Identity.Services
{
    public partial class IdMngServiceImpl
    {
        /// <summary>
        /// Links the staff of the secondary (td45) tenants to the identity database: every active
        /// staff member with a login and no TdIdentityId yet gets a user (with a user name from
        /// the initials), a link to the tenant, and the id written back to the staff row.
        /// </summary>
        private async Task<SimpleReply> InitializeTenantsV(List<Tenant> tenants)
        {
            try
            {
                var all = new List<PflegerOfTenantResult>();
                foreach (var tenant in tenants)
                {
                    var cs = _connectionStringProvider45.GetConnectionString(tenant.Name);
                    if (string.IsNullOrEmpty(cs))
                        return new SimpleReply { Success = false, ErrorMsg = $"Keine Datenbank für Mandant '{tenant.Name}'" };

                    await using var cn = new SqlConnection(cs);
                    var rows = await cn.QueryAsync<(int PflegerId, string? Vorname, string? Nachname, string? GbrNummer, string? Benutzername)>(
                        "select p.PflegerId, p.Vorname, p.Nachname, p.GbrNummer, p.Benutzername\n" +
                        "from tblPfleger p\n" +
                        "where p.TdIdentityId IS NULL AND p.Benutzername IS NOT NULL AND p.Benutzername NOT LIKE ''\n" +
                        "AND p.[Status] & CAST(2 AS smallint) = CAST(0 AS smallint)");
                    all.AddRange(rows.Select(x => new PflegerOfTenantResult(x.PflegerId, x.Vorname, x.Nachname, x.GbrNummer, tenant.Name, x.Benutzername ?? string.Empty)));
                }

                var existing = await _dbContext.Users.Where(x => x.UserName != null).Select(x => x.UserName!.ToLower()).ToListAsync();
                SetUserNames(ref all, existing);
                await CreateDbEntries(all);
                return new SimpleReply { Success = true };
            }
            catch (Exception e)
            {
                _logger.LogError(e, "InitializeTenantsV");
                return new SimpleReply { Success = false, ErrorMsg = e.Message };
            }
        }
    }
}
