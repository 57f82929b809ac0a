/*
 * Contract to run database migrations and to list applied ones as strings.
 */
namespace Telbezo.Data.Migrations
{
    public interface IDatabaseMigrator
    {
        string[] Migrate();
        string[] GetAppliedMigrations();
    }
}
