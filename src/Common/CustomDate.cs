using System;

namespace Sellerix.Common
{
    public static class CustomDate
    {
        /// <summary>
        /// The current time in Unix seconds, UTC.
        /// </summary>
        public static int Now
        {
            get { return (int) DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
        }
    }
}
