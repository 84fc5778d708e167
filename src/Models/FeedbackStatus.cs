namespace Sellerix.UserFeedbacks.DAL.Models
{
    /// <summary>
    /// Stored in UserFeedback.ClientLogStatus; new feedback starts at New.
    /// </summary>
    public enum FeedbackStatus : byte
    {
        New = 0,
        InReview = 1,
        Closed = 2
    }
}
