/*
 * Builds SQLite databases for the tests by having a DbMigrator bring an empty temporary file up to
 * date. The test applies the three migrations and checks that none are pending and that the schema
 * matches the model. It then saves one row of each entity and reads them all back in a new
 * context.
 */
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Migrations;
using System.IO;
using System.Linq;
using Sellerix.UserFeedbacks.DAL;
using Sellerix.UserFeedbacks.DAL.Migrations;
using Sellerix.UserFeedbacks.DAL.Models;
using Xunit;

namespace UserFeedbacks.DAL.Tests
{
    public class MigrationTests
    {
        /// <summary>
        /// TargetDatabase points migrations at the given connection and the System.Data.SQLite
        /// provider that SqliteConfiguration registers.
        /// </summary>
        public static DbMigrator Migrator(string connectionString)
        {
            return new DbMigrator(new Configuration
            {
                TargetDatabase = new DbConnectionInfo(connectionString, SqliteConfiguration.ProviderName)
            });
        }

        /// <summary>
        /// An empty SQLite file that the migrations have brought up to date.
        /// </summary>
        public static string NewDatabase()
        {
            // GetTempFileName creates an empty file, which SQLite opens as a new database. Foreign
            // Keys=True turns on enforcement, which cascade deletes depend on.
            var connectionString = "Data Source=" + Path.GetTempFileName() + ";Foreign Keys=True";
            Migrator(connectionString).Update();
            return connectionString;
        }

        [Fact]
        public void MigrationsCreateAWorkingDatabaseFromAnEmptyFile()
        {
            var connectionString = NewDatabase();

            var migrator = Migrator(connectionString);
            // OrderBy sorts the timestamped ids, so the check doesn't depend on the order
            // GetDatabaseMigrations returns them in.
            Assert.Equal(new[] { "201709150912301_InitialCreate", "201710060827595_AddSettings", "201711011607141_AddEmails" },
                migrator.GetDatabaseMigrations().OrderBy(id => id));
            Assert.Empty(migrator.GetPendingMigrations());
            using (var context = new UserFeedbackContext(connectionString))
            {
                // Passing true makes the call throw, rather than return false, when the database
                // holds no model metadata.
                Assert.True(context.Database.CompatibleWithModel(true));
                var feedback = context.UserFeedbacks.Add(new UserFeedback(7, "ann", "", 0, "hi", "ann@example.org", new byte[] { 1, 2 }));
                context.EmailData.Add(new EmailData(feedback));
                context.UserIsSyncs.Add(new UserIsSync(7, true));
                context.CustomSettings.Add(new CustomSetting(3, "on"));
                context.SaveChanges();
            }
            using (var context = new UserFeedbackContext(connectionString))
            {
                var feedback = context.UserFeedbacks.Single();
                Assert.Equal(new byte[] { 1, 2 }, feedback.LogBytes);
                Assert.Equal("ann@example.org", feedback.Email);
                Assert.Equal(feedback.Id, context.EmailData.Single().UserFeedbackId);
                Assert.True(context.UserIsSyncs.Single().IsSync);
                Assert.Equal("on", context.CustomSettings.Single(s => s.Key == 3).Value);
            }
        }
    }
}
