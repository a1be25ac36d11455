namespace Bralerio.Shared.Report
{
    /// <summary>
    /// Parameter of a report
    /// Description				: Named value bound to the report's query (@Name)
    /// </summary>
    public class ProcessParameter
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">Parameter name, without @</param>
        /// <param name="value">Parameter value</param>
        public ProcessParameter(string name, object value)
        {
            // The name is stored as given. ProcessParameters.Item compares it exactly and
            // case-sensitively.
            Name = name;
            Value = value;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Parameter name, without @
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Parameter value
        /// </summary>
        public object Value { get; set; }

        #endregion
    }
}
