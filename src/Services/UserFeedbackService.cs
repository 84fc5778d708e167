/*
 * Static helpers for creating, editing, querying and deleting feedback rows on a
 * UserFeedbackContext. CreateWithEmail pairs a new feedback with an EmailData row through
 * EmailService. Find and FindByStatus return composable queries. Every change is only staged until
 * the caller saves.
 */
using System;
using System.Data.Entity;
using System.Linq;
using Sellerix.UserFeedbacks.DAL.Models;

namespace Sellerix.UserFeedbacks.DAL.Services
{
    public class UserFeedbackService
    {
        /// <summary>
        /// New feedback starts with an empty admin comment and status New.
        /// </summary>
        public static UserFeedback Create(UserFeedbackContext context, long userId, string userName, string message,
            string email, byte[] logBytes)
        {
            return context.UserFeedbacks.Add(new UserFeedback(userId, userName, string.Empty, (byte) FeedbackStatus.New, message, email, logBytes));
        }

        public static Tuple<UserFeedback, EmailData> CreateWithEmail(UserFeedbackContext context, long userId, string userName,
                                                                     string message,
                                                                     string email, byte[] logBytes)
        {
            var feedback = Create(context, userId, userName, message, email, logBytes);
            // The EmailData is built from the feedback before either is saved, so both are
            // inserted by the same SaveChanges.
            var emailData = EmailService.Create(context, feedback);

            return new Tuple<UserFeedback, EmailData>(feedback, emailData);

        }

        public static UserFeedback Edit(long id, UserFeedbackContext context, FeedbackStatus status,
            string adminComment = null)
        {
            // First throws InvalidOperationException when no feedback has this id.
            var userFeedback = context.UserFeedbacks.First(x => x.Id == id);
            // A null or empty comment leaves the stored one unchanged, so Edit cannot clear it;
            // the status is written only when it differs.
            if (!string.IsNullOrEmpty(adminComment))
                userFeedback.AdminComment = adminComment;
            if (userFeedback.ClientLogStatus != (byte) status)
                userFeedback.ClientLogStatusType = status;
            return userFeedback;
        }

        public static IQueryable<UserFeedback> Find(long? userId, UserFeedbackContext context)
        {
            IQueryable<UserFeedback> q = context.UserFeedbacks;
            // A null userId returns all feedback.
            if (userId != null)
                q = q.Where(x => x.UserId == userId.Value);
            return q;
        }

        public static IQueryable<UserFeedback> FindByStatus(UserFeedbackContext context, FeedbackStatus? status = null)
        {
            IQueryable<UserFeedback> q = context.UserFeedbacks;
            if (status != null)
                q = q.Where(x => x.ClientLogStatus == (byte) status.Value);
            return q;
        }

        public static void Delete(UserFeedbackContext context, long userId)
        {
            // Loads every row of the user before removing it; the model cascades the delete to
            // each row's EmailData.
            context.UserFeedbacks.RemoveRange(context.UserFeedbacks.Where(x => x.UserId == userId).ToList());
        }
    }
}
