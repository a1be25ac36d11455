#region NameSpaces
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.Report;
using Bralerio.Shared.VMGold.MI;
using Bralerio.AppServices.DataAccess.DAL.VMGold.MI;
#endregion

namespace Bralerio.AppServices.DataAccess.DALFactory.VMGold.MI
{
    /// <summary>
    /// Data Access Layer Factory for the MI RE office reports
    /// </summary>
    public static class MIReOfficeDALFactory
    {
        #region PublicMethods

        /// <summary>
        /// Returns the Data Access Layer Object of a report
        /// </summary>
        /// <param name="dataLib">Data Library; null for the one that BRALERIO_CONNECTION_STRING names</param>
        /// <param name="reOffice">Report</param>
        /// <returns>Returns DAL Object</returns>
        public static IProcessReportData GetMIREOfficeDAL(DataLib dataLib, REOffice reOffice)
        {
            // A null dataLib gets a new DataLib per call, reading BRALERIO_CONNECTION_STRING at
            // that moment.
            return new MIReOfficeDAL(dataLib ?? new DataLib(), reOffice);
        }

        #endregion
    }
}
