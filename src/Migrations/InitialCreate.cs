/*
 * Creates the first schema: a UserFeedbacks table keyed by an identity Id, and a UserIsSyncs table
 * keyed directly by UserId, which allows one sync flag per user. Down drops both tables again.
 */
namespace Sellerix.UserFeedbacks.DAL.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class InitialCreate : DbMigration
    {
        public override void Up()
        {
            // Message and AdminComment are capped at 2048 characters, ClientLogStatus holds the
            // FeedbackStatus byte, and Created holds Unix seconds as an int.
            CreateTable(
                "dbo.UserFeedbacks",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        UserId = c.Long(nullable: false),
                        UserName = c.String(),
                        AdminComment = c.String(maxLength: 2048),
                        ClientLogStatus = c.Byte(nullable: false),
                        Message = c.String(maxLength: 2048),
                        LogBytes = c.Binary(),
                        Created = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // UserId is the key but not an identity, so callers must supply it.
            CreateTable(
                "dbo.UserIsSyncs",
                c => new
                    {
                        UserId = c.Long(nullable: false),
                        IsSync = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.UserId);
            
        }
        
        public override void Down()
        {
            DropTable("dbo.UserIsSyncs");
            DropTable("dbo.UserFeedbacks");
        }
    }
}
