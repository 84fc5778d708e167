/*
 * Keeps the per-feedback EmailData rows, keyed by feedback id, and exposes a queue of feedback
 * joined to them. Changes are only staged on the context, and the caller saves them.
 */
using System.Linq;
using Sellerix.UserFeedbacks.DAL.Models;

namespace Sellerix.UserFeedbacks.DAL.Services
{
    /// <summary>
    /// Queue entry: the feedback id, its address, the user name and how many sends were counted for
    /// it.
    /// </summary>
    public struct EmailQueueObject
    {
        public long Id { get; set; }
        public string Email { get; set; }
        public string UserName { get; set; }
        public byte SendCount { get; set; }

        public EmailQueueObject(long id, string email, string userName, byte sendCount)
        {
            Id = id;
            Email = email;
            UserName = userName;
            SendCount = sendCount;
        }
    }

    public static class EmailService
    {
        public static IQueryable<EmailQueueObject> Queue(UserFeedbackContext context)
        {
            // Inner join on feedback Id to UserFeedbackId, so feedback without an EmailData row
            // never appears; after AsEnumerable, any further operators on the result run in
            // memory.
            return context.UserFeedbacks.Join(
                context.EmailData,
                feedback => feedback.Id,
                emailData => emailData.UserFeedbackId,
                (feedback, emailData) => new { feedback.Id, feedback.Email, feedback.UserName, emailData.SendCount })
                // EF6 can't translate a constructor with arguments, so the struct is built in memory.
                .AsEnumerable()
                .Select(x => new EmailQueueObject(x.Id, x.Email, x.UserName, x.SendCount))
                .AsQueryable();
        }

        public static EmailData Create(UserFeedbackContext context, UserFeedback userFeedback)
        {
            return context.EmailData.Add(new EmailData(userFeedback));
        }

        public static void Remove(UserFeedbackContext context, EmailData emailData)
        {
            context.EmailData.Remove(emailData);
        }

        /// <summary>
        /// Does nothing when no EmailData exists for the feedback id.
        /// </summary>
        public static void Remove(UserFeedbackContext context, long id)
        {
            var emailDataToRemove = context.EmailData.FirstOrDefault(data => data.UserFeedbackId == id);
            if (emailDataToRemove != null)
                Remove(context, emailDataToRemove);
        }

        public static void IncreaseSendCount(UserFeedbackContext context, long id)
        {
            var emailData = context.EmailData.FirstOrDefault(data => data.UserFeedbackId == id);
            if (emailData != null)
                emailData.SendCount += 1;
        }
    }
}
