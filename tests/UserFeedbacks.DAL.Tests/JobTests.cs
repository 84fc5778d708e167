/*
 * Exercises the data-layer services against a real SQLite file. Most tests write through one
 * context and save, then open a second context, so the assertions read what was stored rather than
 * what the first context still tracks. Submit is the shared setup: it saves feedback-with-email
 * rows and hands back their generated Ids.
 */
using System;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Validation;
using System.IO;
using System.Linq;
using Sellerix.Common;
using Sellerix.Logger;
using Sellerix.UserFeedbacks.DAL;
using Sellerix.UserFeedbacks.DAL.Models;
using Sellerix.UserFeedbacks.DAL.Services;
using Xunit;

namespace UserFeedbacks.DAL.Tests
{
    public class JobTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own freshly migrated
        /// database and sees no other test's rows.
        /// </summary>
        private readonly string connectionString = MigrationTests.NewDatabase();

        private UserFeedbackContext Open()
        {
            return new UserFeedbackContext(connectionString);
        }

        /// <summary>
        /// Ids come back in the order of userIds and are read after SaveChanges, when the
        /// identities are filled in. A repeated user id gives separate feedback rows.
        /// </summary>
        private long[] Submit(params long[] userIds)
        {
            using (var context = Open())
            {
                var feedbacks = userIds.Select(userId => UserFeedbackService.CreateWithEmail(context, userId, "user" + userId,
                    "message", userId + "@example.org", null).Item1).ToList();
                context.SaveChanges();
                return feedbacks.Select(f => f.Id).ToArray();
            }
        }

        /// <summary>
        /// before is taken ahead of creation, so Created must fall between it and a later Now. New
        /// feedback is expected to start as New with an empty AdminComment. Only the
        /// CreateWithEmail entry should get an email row, and its address should be readable
        /// through Email.
        /// </summary>
        [Fact]
        public void SubmitFeedback()
        {
            var before = CustomDate.Now;
            using (var context = Open())
            {
                UserFeedbackService.Create(context, 1, "ann", "plain", null, new byte[] { 9 });
                UserFeedbackService.CreateWithEmail(context, 2, "bob", "mailed", "bob@example.org", null);
                context.SaveChanges();
            }
            using (var context = Open())
            {
                // Ordering by UserId puts ann's plain entry at index 0 and bob's mailed one at
                // index 1.
                var feedbacks = context.UserFeedbacks.OrderBy(f => f.UserId).ToList();
                Assert.All(feedbacks, f => Assert.Equal(FeedbackStatus.New, f.ClientLogStatusType));
                Assert.All(feedbacks, f => Assert.Equal(string.Empty, f.AdminComment));
                Assert.All(feedbacks, f => Assert.InRange(f.Created, before, CustomDate.Now));
                Assert.Null(feedbacks[0].EmailData);
                Assert.Equal("bob@example.org", feedbacks[1].Email);
                Assert.Equal(feedbacks[1].Id, context.EmailData.Single().UserFeedbackId);
            }
        }

        /// <summary>
        /// The second Edit passes an empty comment, yet "looking" is what gets stored, so an empty
        /// comment is expected to keep the old one. Editing an id that does not exist must throw
        /// InvalidOperationException.
        /// </summary>
        [Fact]
        public void ReviewFeedback()
        {
            var id = Submit(1)[0];
            using (var context = Open())
            {
                UserFeedbackService.Edit(id, context, FeedbackStatus.InReview, "looking");
                context.SaveChanges();
                UserFeedbackService.Edit(id, context, FeedbackStatus.Closed, "");
                context.SaveChanges();
                Assert.Throws<InvalidOperationException>(() => UserFeedbackService.Edit(id + 1, context, FeedbackStatus.Closed));
            }
            using (var context = Open())
            {
                var feedback = context.UserFeedbacks.Single();
                Assert.Equal(FeedbackStatus.Closed, feedback.ClientLogStatusType);
                Assert.Equal("looking", feedback.AdminComment);
            }
        }

        /// <summary>
        /// Feedback is submitted for users 1, 1 and 2, and the third entry is closed. Find(1) then
        /// gives the first two entries and Find(null) all three. FindByStatus(Closed) gives only
        /// the third, and FindByStatus with no status gives all three.
        /// </summary>
        [Fact]
        public void ListFeedback()
        {
            var ids = Submit(1, 1, 2);
            using (var context = Open())
            {
                UserFeedbackService.Edit(ids[2], context, FeedbackStatus.Closed);
                context.SaveChanges();

                Assert.Equal(new[] { ids[0], ids[1] }, UserFeedbackService.Find(1, context).Select(f => f.Id).OrderBy(i => i));
                Assert.Equal(3, UserFeedbackService.Find(null, context).Count());
                Assert.Equal(ids[2], UserFeedbackService.FindByStatus(context, FeedbackStatus.Closed).Single().Id);
                Assert.Equal(3, UserFeedbackService.FindByStatus(context).Count());
            }
        }

        /// <summary>
        /// Delete takes a user id, not a feedback id. For user 1 it must remove both of that user's
        /// feedback rows and their email rows, leaving only the third entry.
        /// </summary>
        [Fact]
        public void DeleteUserFeedbackAlsoDeletesItsEmails()
        {
            var ids = Submit(1, 1, 2);
            using (var context = Open())
            {
                UserFeedbackService.Delete(context, 1);
                context.SaveChanges();
            }
            using (var context = Open())
            {
                Assert.Equal(ids[2], context.UserFeedbacks.Single().Id);
                Assert.Equal(ids[2], context.EmailData.Single().UserFeedbackId);
            }
        }

        /// <summary>
        /// Find on an absent key (6) gives null, and deleting that absent key must not throw, not
        /// even at the save that follows.
        /// </summary>
        [Fact]
        public void SyncFlag()
        {
            using (var context = Open())
            {
                UserIsSyncService.Create(context, 5, false);
                context.SaveChanges();
                Assert.Null(UserIsSyncService.Find(context, 6));
                UserIsSyncService.Delete(context, 6);
                UserIsSyncService.Edit(context, 5, true);
                context.SaveChanges();
            }
            using (var context = Open())
            {
                Assert.True(UserIsSyncService.Find(context, 5).IsSync);
                UserIsSyncService.Delete(context, 5);
                context.SaveChanges();
                Assert.Empty(context.UserIsSyncs);
            }
        }

        /// <summary>
        /// UpdateOrCreate on key 1 first inserts "a" and then overwrites it with "c". Query filters
        /// by key or by value, and value "" matched both rows ("c" and "b").
        /// </summary>
        [Fact]
        public void CustomSettings()
        {
            using (var context = Open())
            {
                CustomSettingsService.UpdateOrCreate(context, 1, "a");
                CustomSettingsService.Create(context, 2, "b");
                context.SaveChanges();
                CustomSettingsService.UpdateOrCreate(context, 1, "c");
                context.SaveChanges();
            }
            using (var context = Open())
            {
                Assert.Equal("c", CustomSettingsService.Find(context, 1).Value);
                Assert.Equal(2, CustomSettingsService.Query(context, 2).Single().Key);
                Assert.Equal(1, CustomSettingsService.Query(context, value: "c").Single().Key);
                Assert.Equal(2, CustomSettingsService.Query(context, value: "").Count());
                CustomSettingsService.Remove(context, CustomSettingsService.Find(context, 2));
                context.SaveChanges();
                Assert.Null(CustomSettingsService.Find(context, 2));
            }
            using (var context = Open())
            {
                // Key 1 still holds "c" from the earlier context, so this Create duplicates a key,
                // and the failure only shows up at SaveChanges as DbUpdateException.
                CustomSettingsService.Create(context, 1, "again");
                Assert.Throws<DbUpdateException>(() => context.SaveChanges());
            }
        }

        /// <summary>
        /// ids[0]'s email is removed and ids[1]'s is sent once, so the queue holds one entry with
        /// the feedback's Id, email and user name and a SendCount of 1. Removing an id that has no
        /// email (ids[0] + 100) must not throw.
        /// </summary>
        [Fact]
        public void EmailQueue()
        {
            var ids = Submit(1, 2);
            using (var context = Open())
            {
                EmailService.IncreaseSendCount(context, ids[1]);
                EmailService.Remove(context, ids[0]);
                EmailService.Remove(context, ids[0] + 100);
                context.SaveChanges();

                var queued = EmailService.Queue(context).Single();
                Assert.Equal(ids[1], queued.Id);
                Assert.Equal("2@example.org", queued.Email);
                Assert.Equal("user2", queued.UserName);
                Assert.Equal(1, queued.SendCount);
            }
        }

        /// <summary>
        /// Console.Out is captured because Log.w writes there. The first statement must report 2
        /// affected rows (user 1's two entries) and log nothing at Info, while at Trace the SQL
        /// text must appear. The finally block restores both, since Level and the console are
        /// static and shared with the other tests.
        /// </summary>
        [Fact]
        public void ExecuteSqlLogsOnlyWhenTracing()
        {
            Submit(1, 1, 2);
            var console = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            try
            {
                using (var context = Open())
                {
                    Assert.Equal(2, context.ExecuteSql("UPDATE UserFeedbacks SET ClientLogStatus = 2 WHERE UserId = 1"));
                    Assert.Equal("", log.ToString());
                    Log.Level = LogLevel.Trace;
                    context.ExecuteSql("DELETE FROM EmailDatas");
                    Assert.Contains("DELETE FROM EmailDatas", log.ToString());
                }
            }
            finally
            {
                Log.Level = LogLevel.Info;
                Console.SetOut(console);
            }
        }

        /// <summary>
        /// One CreateWithEmail call should leave exactly one feedback and one email pending in the
        /// context, and none may remain pending after SaveChanges.
        /// </summary>
        [Fact]
        public void AddedListsUnsavedEntities()
        {
            using (var context = Open())
            {
                UserFeedbackService.CreateWithEmail(context, 1, "ann", "hi", "ann@example.org", null);
                Assert.Single(context.Added<UserFeedback>());
                Assert.Single(context.Added<EmailData>());
                context.SaveChanges();
                Assert.Empty(context.Added<UserFeedback>());
            }
        }

        /// <summary>
        /// 2049 characters is one past the 2048 limit on Message, so EF validation rejects the
        /// entity at SaveChanges before any SQL is sent.
        /// </summary>
        [Fact]
        public void TooLongMessageFailsValidation()
        {
            using (var context = Open())
            {
                UserFeedbackService.Create(context, 1, "ann", new string('x', 2049), null, null);
                Assert.Throws<DbEntityValidationException>(() => context.SaveChanges());
            }
        }
    }
}
