// Stand-in for SQL Server, which can't be had here: runs the context on SQLite through
// System.Data.SQLite.EF6, found by EF6 in the context's assembly.
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;
using System.Data.SQLite.EF6;

namespace Sellerix.UserFeedbacks.DAL
{
    public class SqliteConfiguration : DbConfiguration
    {
        public const string ProviderName = "System.Data.SQLite";

        public SqliteConfiguration()
        {
            SetProviderFactory(ProviderName, SQLiteFactory.Instance);
            SetProviderServices(ProviderName,
                (DbProviderServices) SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices)));
            SetMigrationSqlGenerator(ProviderName, () => new SqliteMigrationSqlGenerator());
            SetDefaultConnectionFactory(new SqliteConnectionFactory());
        }
    }

    /// <summary>
    /// A connection string is used as given; a bare name opens &lt;name&gt;.db in the working folder.
    /// </summary>
    public class SqliteConnectionFactory : IDbConnectionFactory
    {
        public DbConnection CreateConnection(string nameOrConnectionString)
        {
            return new SQLiteConnection(nameOrConnectionString.Contains("=")
                ? nameOrConnectionString
                : "Data Source=" + nameOrConnectionString + ".db;Foreign Keys=True");
        }
    }
}
