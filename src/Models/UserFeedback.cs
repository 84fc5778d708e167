/*
 * A feedback row stores a user's message, an admin comment, log bytes and a status byte, with an
 * optional EmailData row linked one-to-one. ClientLogStatusType exposes the stored byte as a
 * FeedbackStatus without adding a column.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Sellerix.Common;

namespace Sellerix.UserFeedbacks.DAL.Models
{
    public class UserFeedback
    {
        public long Id { get; set; }
        public long UserId { get; set; }
        public string UserName { get; set; }
        [MaxLength(2048)]
        public string AdminComment { get; set; }
        public byte ClientLogStatus { get; set; }
        [MaxLength(2048)]
        public string Message { get; set; }
        public byte[] LogBytes { get; set; }
        public int Created { get; set; }
        public string Email { get; set; }

        public virtual EmailData EmailData { get; set; }

        public UserFeedback()
        {
        }

        public UserFeedback(long userId, string userName, string adminComment, byte clientLogStatus, string message,
            string email, byte[] logBytes)
        {
            UserId = userId;
            AdminComment = adminComment;
            UserName = userName;
            ClientLogStatus = clientLogStatus;
            Message = message;
            LogBytes = logBytes;
            // Created is stamped from CustomDate.Now only here; the parameterless constructor
            // leaves it 0 until Entity Framework fills it from the row.
            Created = CustomDate.Now;
            Email = email;
        }

        /// <summary>
        /// Casts both ways, so setting this writes ClientLogStatus directly.
        /// </summary>
        [NotMapped]
        public FeedbackStatus ClientLogStatusType
        {
            get { return (FeedbackStatus) ClientLogStatus; }
            set { ClientLogStatus = (byte) value; }
        }
    }
}
