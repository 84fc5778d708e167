/*
 * Stages create, edit, lookup and delete of the per-user sync flag; nothing here saves.
 */
using System.Linq;
using Sellerix.UserFeedbacks.DAL.Models;

namespace Sellerix.UserFeedbacks.DAL.Services
{
    public class UserIsSyncService
    {
        /// <summary>
        /// A second row for the same UserId conflicts on the UserId primary key.
        /// </summary>
        public static void Create(UserFeedbackContext context, long userId, bool isSync)
        {
            context.UserIsSyncs.Add(new UserIsSync(userId, isSync));
        }

        public static UserIsSync Edit(UserFeedbackContext context, long userId, bool isSync)
        {
            // First throws when the user has no row, so Create must come first; the flag is
            // written only when it changes.
            var userIsSync = context.UserIsSyncs.First(x => x.UserId == userId);
            if (userIsSync.IsSync != isSync)
                userIsSync.IsSync = isSync;
            return userIsSync;
        }

        public static UserIsSync Find(UserFeedbackContext context, long userId)
        {
            // Returns null for a user without a row.
            return context.UserIsSyncs.FirstOrDefault(x => x.UserId == userId);
        }

        public static void Delete(UserFeedbackContext context, long userId)
        {
            // An unknown user has no sync row, so there is nothing to remove.
            var userIsSync = Find(context, userId);
            if (userIsSync != null)
                context.UserIsSyncs.Remove(userIsSync);
        }
    }
}
