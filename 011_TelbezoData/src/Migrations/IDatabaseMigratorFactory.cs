/*
 * Creates a database migrator for the given connection string.
 */
namespace Telbezo.Data.Migrations
{
    public interface IDatabaseMigratorFactory
    {
        IDatabaseMigrator Create(string connectionstring);
    }
}
