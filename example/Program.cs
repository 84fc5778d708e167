/*
 * Runs the feedback data layer once against the default database: saves two feedback entries with
 * emails, bumps the first email's send count, then prints each entry the email queue returns.
 */
using System;
using Sellerix.UserFeedbacks.DAL;
using Sellerix.UserFeedbacks.DAL.Services;

namespace Sellerix.UserFeedbacks.Example
{
    internal static class Program
    {
        private static void Main()
        {
            // The default name opens UserFeedbackEntities.db in the working folder.
            using (var context = new UserFeedbackContext())
            {
                var first = UserFeedbackService.CreateWithEmail(context, 1, "ann", "The app crashes on start",
                    "ann@example.org", null);
                UserFeedbackService.CreateWithEmail(context, 2, "bob", "Please add a dark theme", "bob@example.org", null);
                context.SaveChanges();

                // This comes after the first save because first.Item1.Id is a database identity
                // and is unset until then.
                EmailService.IncreaseSendCount(context, first.Item1.Id);
                context.SaveChanges();

                foreach (var email in EmailService.Queue(context))
                    Console.WriteLine("{0} {1} {2}: sent {3} times", email.Id, email.UserName, email.Email, email.SendCount);
            }
        }
    }
}
