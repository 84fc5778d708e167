/*
 * Entity Framework 6 migration that adds an EmailDatas table, holding a byte SendCount for each
 * feedback entry, and an Email column on UserFeedbacks; Down removes both.
 */
namespace Sellerix.UserFeedbacks.DAL.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddEmails : DbMigration
    {
        public override void Up()
        {
            // Keyed on UserFeedbackId, so each feedback entry has at most one email row,
            // deleted with its entry.
            CreateTable(
                "dbo.EmailDatas",
                c => new
                    {
                        UserFeedbackId = c.Long(nullable: false),
                        SendCount = c.Byte(nullable: false),
                    })
                .PrimaryKey(t => t.UserFeedbackId)
                .ForeignKey("dbo.UserFeedbacks", t => t.UserFeedbackId, cascadeDelete: true)
                .Index(t => t.UserFeedbackId);
            
            // With no nullable argument the column allows null, so feedback rows that already
            // exist get a null Email.
            AddColumn("dbo.UserFeedbacks", "Email", c => c.String());
        }
        
        public override void Down()
        {
            // Down undoes Up in reverse: the foreign key and index go before the EmailDatas table
            // that holds them.
            DropForeignKey("dbo.EmailDatas", "UserFeedbackId", "dbo.UserFeedbacks");
            DropIndex("dbo.EmailDatas", new[] { "UserFeedbackId" });
            DropColumn("dbo.UserFeedbacks", "Email");
            DropTable("dbo.EmailDatas");
        }
    }
}
