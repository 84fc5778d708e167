/*
 * Migrations configuration for UserFeedbackContext that applies only explicit migration classes
 * and seeds nothing.
 */
namespace Sellerix.UserFeedbacks.DAL.Migrations
{
    using System.Data.Entity.Migrations;

    internal sealed class Configuration : DbMigrationsConfiguration<UserFeedbackContext>
    {
        public Configuration()
        {
            // Schema changes must come from coded migrations.
            AutomaticMigrationsEnabled = false;
        }

        protected override void Seed(UserFeedbackContext context)
        {
        }
    }
}
