namespace Torsavex.Licensing
{
    using System;
    using System.Net.NetworkInformation;

    /// <summary>
    /// Extension methods.
    /// </summary>
    internal static class ExceptionExtensions
    {
        /// <summary>
        /// Determines whether the exception was caused by a timed out connection.
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        public static bool IsConnectionTimeout(this Exception ex)
        {
            // Only the direct inner exception is checked; a timeout nested any deeper returns
            // false.
            return ex.InnerException is StateMachineTimeoutExpiredException;
        }

        /// <summary>
        /// Determines whether the exception was caused by a connection being closed.
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        public static bool IsConnectionClosed(this Exception ex)
        {
            // Matches on the message text, so a localized framework message won't match. Both the
            // exception and its direct inner exception are checked, and any PingException counts
            // as closed.
            return ex.Message.StartsWith("The underlying connection was closed", StringComparison.OrdinalIgnoreCase) ||
          (ex.InnerException != null && ex.InnerException.Message.StartsWith("The underlying connection was closed", StringComparison.OrdinalIgnoreCase)) ||
          (ex is PingException);
        }
    }
}
