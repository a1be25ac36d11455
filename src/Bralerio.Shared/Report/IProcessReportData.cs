#region NameSpaces
using System.Data;
#endregion

namespace Bralerio.Shared.Report
{
    /// <summary>
    /// Data Access Layer of a report
    /// </summary>
    public interface IProcessReportData
    {
        /// <summary>
        /// Reads the report's data
        /// </summary>
        /// <param name="parameters">Contains Parameters Required for Processing Data</param>
        /// <returns>The report's tables</returns>
        DataSet ProcessReportData(ProcessParameters parameters);
    }
}
