#region NameSpaces
using System.Data;
#endregion

namespace Bralerio.Shared.Report
{
    /// <summary>
    /// Data handed to the report renderer
    /// Description				: One data source of a report, with the name of the report that draws it
    /// </summary>
    public class DataMember
    {
        #region Properties

        /// <summary>
        /// Data of the report
        /// </summary>
        public DataSet DataSource { get; set; }

        /// <summary>
        /// Name of the report (or sub report) that draws the data
        /// </summary>
        public string ReportName { get; set; }

        /// <summary>
        /// Kind of report object
        /// </summary>
        public ReportObjectType ReportObjectType { get; set; }

        #endregion
    }
}
