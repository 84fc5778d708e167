/*
 * Migration that creates a CustomSettings key-value table and drops it again on Down.
 */
namespace Sellerix.UserFeedbacks.DAL.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddSettings : DbMigration
    {
        public override void Up()
        {
            // Key is a byte primary key, so the table holds at most 256 settings, one row per key.
            CreateTable(
                "dbo.CustomSettings",
                c => new
                    {
                        Key = c.Byte(nullable: false),
                        Value = c.String(),
                    })
                .PrimaryKey(t => t.Key);
            
        }
        
        public override void Down()
        {
            DropTable("dbo.CustomSettings");
        }
    }
}
