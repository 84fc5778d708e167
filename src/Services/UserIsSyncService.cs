using System.Linq;
using Sellerix.UserFeedbacks.DAL.Models;

namespace Sellerix.UserFeedbacks.DAL.Services
{
    public class UserIsSyncService
    {
        public static void Create(UserFeedbackContext entity, long userId, bool isSync)
        {
            var userIsSync = new UserIsSync(userId, isSync);
            entity.UserIsSyncs.Add(userIsSync);
        }

        public static UserIsSync Edit(UserFeedbackContext entity, long userId, bool isSync)
        {
            // Throws if the user has no sync row.
            var userIsSync = entity.UserIsSyncs.First(x => x.UserId == userId);
            if (userIsSync.IsSync != isSync)
                userIsSync.IsSync = isSync;
            return userIsSync;
        }

        /// <summary>
        /// Returns null when the user has no sync row.
        /// </summary>
        public static UserIsSync Find(UserFeedbackContext entity, long userId)
        {
            return entity.UserIsSyncs.FirstOrDefault(x => x.UserId == userId);
        }

        public static void Delete(UserFeedbackContext entity, long userId)
        {
            // An unknown user has no sync row, so there is nothing to remove.
            var userIsSync = Find(entity, userId);
            if (userIsSync != null)
                entity.UserIsSyncs.Remove(userIsSync);
        }
    }
}
