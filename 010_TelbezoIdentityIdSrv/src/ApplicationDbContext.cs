using Microsoft.EntityFrameworkCore;

namespace Telbezo.Identity.IdSrv;

/// <summary>
/// The OpenIddict store (applications, authorizations, scopes, tokens) in a SQLite file below
/// PersistKeysToFileSystem; the entities come from options.UseOpenIddict().
/// </summary>
public class ApplicationDbContext(DbContextOptions<ApplicationDbContext> options) : DbContext(options);
