#region NameSpaces
using System;
using System.Data;

using Bralerio.Shared.DataAccess;
using Bralerio.Shared.Report;
using Bralerio.Shared.VMGold.MI;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MI;
#endregion

namespace Bralerio.AppServices.BusinessLogic.VMGold.MI
{
    /// <summary>
    /// Business Layer Class for PolicyRegister
    /// Description				: Business Layer Class for PolicyRegister
    /// </summary>
    public class PolicyRegisterBL 
    {
        private DataLib dataLibrary = null;
        /// <summary>
        /// Created on the first ProcessData call and reused by later calls on the same instance.
        /// </summary>
        private IProcessReportData iProcessReportData = null;
        
        #region Constructors
		
        /// <summary>
		/// Default Constructor
		/// </summary>
		public PolicyRegisterBL()
		{
        }
        
        /// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="dataLib">Data Library</param>
		public PolicyRegisterBL(DataLib dataLib)
		{
			// Stays null if the default constructor is used; it is passed to the factory as it is.
			dataLibrary = dataLib;
		}
        #endregion
        

        
        #region PublicMethods
		/// <summary>
		/// Asks the Data Access Layer Method for Data and populates the Datamebers collection
		/// </summary>
		/// <param name="parameters">Contains Parameters Required for Processing Data</param>
		public DataMembers ProcessData(ProcessParameters parameters)
        {
			DataMembers dataMembers = null;
			DataMember dataMember = null;
			DataSet objectDataSet = null;

            try
            {
                // Has to run first, since iProcessReportData starts out null.
                CreateDALInstance();

                objectDataSet = iProcessReportData.ProcessReportData(parameters);
                dataMembers = new DataMembers();
                dataMember = new DataMember();
                // The dataset goes to the report unchanged, as the single member named
                // "MainReport".
                dataMember.DataSource = objectDataSet;
                dataMember.ReportName = "MainReport";
                dataMember.ReportObjectType = ReportObjectType.Report;
                dataMembers.Add(dataMember);
            }
            catch (Bralerio.AppServices.Exception.Exception ex)
            {
                // Errors already of the application's exception type pass through; any other is
                // wrapped with the method name and its message.
                throw ex;
            }
            catch (System.Exception ex)
            {
                throw new Bralerio.AppServices.Exception.Exception("SYSTEM EXCEPTION occured in Bralerio.AppServices.BusinessLogic.VMGold.MI.POlicyRegisterBL.ProcessData() " + ex.Message,ex);
            }

            return dataMembers;
        }

        #endregion

        #region PrivateMethods

        /// <summary>
        /// Create and assign the Data Layer Object
        /// </summary>
        private void CreateDALInstance()
        {
            try
            {
                //Data Access Layer Instantiation.
                if (iProcessReportData == null)
                {
                    iProcessReportData = MIReOfficeDALFactory.GetMIREOfficeDAL(dataLibrary, REOffice.PolicyRegister);
                }
            }
            catch (Bralerio.AppServices.Exception.Exception ex)
            {
                throw ex;
            }
            catch (System.Exception ex)
            {
                throw new Bralerio.AppServices.Exception.Exception("SYSTEM EXCEPTION occured in Bralerio.AppServices.BusinessLogic.VMGold.MI.PolicyRegisterBL.ProcessData() " + ex.Message, ex);
            }
        }
        #endregion
    }
}
