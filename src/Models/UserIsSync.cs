/*
 * One row per user holding a sync flag, keyed by the user id.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Sellerix.UserFeedbacks.DAL.Models
{
    public class UserIsSync
    {
        /// <summary>
        /// DatabaseGeneratedOption.None means the caller supplies UserId; the database does not
        /// generate it.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long UserId { get; set; }
        public bool IsSync { get; set; }

        public UserIsSync()
        {
        }

        public UserIsSync(long userId, bool isSync)
        {
            UserId = userId;
            IsSync = isSync;
        }
    }
}
