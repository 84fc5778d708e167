/*
 * Entity Framework 6 context for feedback, sync flags, settings and email data in the dbo schema.
 * The static constructor removes the database initializer, so the context does not create or check
 * the database on first use. ExecuteSql runs raw SQL text, and Added lists entities staged for
 * insert.
 */
using System.Data.Entity;
using System.Linq;
using Sellerix.Logger;
using Sellerix.UserFeedbacks.DAL.Models;

namespace Sellerix.UserFeedbacks.DAL
{
    public class UserFeedbackContext : DbContext
    {
        static UserFeedbackContext()
        {
            Database.SetInitializer<UserFeedbackContext>(null);
        }

        //для миграций
        public UserFeedbackContext() : this("UserFeedbackEntities")
        {
        }

        public UserFeedbackContext(string nameOrConnectionString)
            : base(nameOrConnectionString)
        {
            // With lazy loading on, the virtual EmailData navigation can load on first access.
            Configuration.LazyLoadingEnabled = true;
        }

        public DbSet<UserFeedback> UserFeedbacks { get; set; }
        public DbSet<UserIsSync> UserIsSyncs { get; set; }
        public DbSet<CustomSetting> CustomSettings { get; set; }
        public DbSet<EmailData> EmailData { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.HasDefaultSchema("dbo");
            // EmailData shares its feedback's key: a feedback has zero or one EmailData, each
            // EmailData requires its feedback, and deleting the feedback deletes it.
            modelBuilder.Entity<EmailData>().HasKey(m => m.UserFeedbackId);
            modelBuilder.Entity<UserFeedback>()
                .HasOptional(m => m.EmailData)
                .WithRequired(m => m.UserFeedback)
                .WillCascadeOnDelete(true);
        }

        public int ExecuteSql(string sql)
        {
            // At Trace level the SQL text is passed to Log.w before it runs.
            if (Log.ShouldLog(LogLevel.Trace))
                Log.w(sql);
            return Database.ExecuteSqlCommand(sql);
        }

        public System.Collections.Generic.IEnumerable<System.Data.Entity.Infrastructure.DbEntityEntry<T>> Added<T>()
            where T : class
        {
            return ChangeTracker.Entries<T>().Where(e => e.State == EntityState.Added);
        }

        public static UserFeedbackContext Create()
        {
            return new UserFeedbackContext();
        }

        public class Initializer : IDatabaseInitializer<UserFeedbackContext>
        {
            public void InitializeDatabase(UserFeedbackContext context)
            {
            }
        }
    }
}
