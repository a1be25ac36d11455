#region NameSpaces
using System;
#endregion

namespace Bralerio.AppServices.Exception
{
    /// <summary>
    /// Application Exception
    /// Description				: Exception raised by the Business Logic and Data Access Layers, wrapping the system exception that caused it
    /// </summary>
    public class Exception : System.Exception
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Message describing where the error occured</param>
        /// <param name="innerException">Exception that caused this one</param>
        public Exception(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }

        #endregion
    }
}
