#region NameSpaces
using System.Collections.ObjectModel;
#endregion

namespace Bralerio.Shared.Report
{
    /// <summary>
    /// Collection of ProcessParameter handed to a Business Logic class
    /// </summary>
    public class ProcessParameters : Collection<ProcessParameter>
    {
        #region PublicMethods

        /// <summary>
        /// Returns the parameter of that name
        /// </summary>
        /// <param name="name">Parameter name</param>
        /// <returns>The parameter, or null when there is none of that name</returns>
        public ProcessParameter Item(string name)
        {
            // Linear scan. With duplicate names the first one added wins, though DataLib binds
            // every one.
            foreach (ProcessParameter parameter in this)
            {
                if (parameter.Name == name)
                {
                    return parameter;
                }
            }

            return null;
        }

        #endregion
    }
}
