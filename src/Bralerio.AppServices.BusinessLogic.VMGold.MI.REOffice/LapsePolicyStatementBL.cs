/*
 * Prepares the lapsed policy statement. ProcessData fetches a DataSet for
 * REOffice.LapsedPolicyStatement. For each row of its "RELapsePolicyData" table, it counts the
 * premiums falling due from AmtToBePaidBefore1 up to, but not including, PremEndDate, and sums
 * their instalments from the "PremiumSchedule" table. GetModeDiviFact turns the row's Payment code
 * into the months between dues. The count and sum are written back into UnpaidPrems and
 * TotalPremium, and the DataSet is returned as the single "MainReport" entry of a DataMembers
 * collection.
 */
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
    /// Business Access Layer for LapsePolicyStatement
    /// Description				: Business Access Layer for LapsePolicyStatement
    /// </summary>
    public class LapsePolicyStatementBL 
    {
        /// <summary>
        /// Passed to the factory. It stays null when the parameterless constructor is used.
        /// </summary>
        private DataLib dataLibrary = null;
        /// <summary>
        /// Set by CreateDALInstance on first use and reused on later calls.
        /// </summary>
        private IProcessReportData iProcessReportData = null;
        
        #region Constructors
		
        /// <summary>
		/// Default Constructor
		/// </summary>
		public LapsePolicyStatementBL()
		{
        }
        
        /// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="dataLib">Data Library</param>
		public LapsePolicyStatementBL(DataLib dataLib)
		{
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
            int i = 0;
            int modeDiviFact = 0;
            double totalPrem = 0;
            DateTime amtToBePaidNext = DateTime.Now;
            DataTable premSchedule;
            DataRow[] drows;
            try
            {
                CreateDALInstance();

                objectDataSet = iProcessReportData.ProcessReportData(parameters);

                premSchedule = objectDataSet.Tables["PremiumSchedule"];

                // With no policy rows the DataSet is returned exactly as fetched.
                if (objectDataSet.Tables["RELapsePolicyData"].Rows.Count > 0)
                {
                    foreach (DataRow topRow in objectDataSet.Tables["RELapsePolicyData"].Rows)
                    {
                        // Formatting to dd/MMM/yyyy and parsing back drops the time of day, so due
                        // dates compare by day.
                        amtToBePaidNext = Convert.ToDateTime(Convert.ToDateTime(topRow["AmtToBePaidBefore1"]).ToString("dd/MMM/yyyy"));
                        modeDiviFact = GetModeDiviFact(Convert.ToString(topRow["Payment"]));
                        // Example: with Payment "Q", a first due on 1 Jan and PremEndDate 1 Oct of
                        // the same year, the loop counts 1 Jan, 1 Apr and 1 Jul, then stops
                        // because 1 Oct is not earlier. UnpaidPrems is 3.
                        while (amtToBePaidNext < Convert.ToDateTime(Convert.ToDateTime(topRow["PremEndDate"]).ToString("dd/MMM/yyyy")))
                        {
                            if (topRow["Application"].ToString() == "MI")
                            {
                                // Takes InstPrem from the first schedule row for this policy and
                                // due date. A due date with no schedule row adds nothing but is
                                // still counted.
                                drows = premSchedule.Select("poliKey=" + topRow["poliKey"] + " AND DueDate='" + amtToBePaidNext + "'");
                                if (drows.Length > 0)
                                    totalPrem += Convert.ToDouble(drows[0]["InstPrem"]);
                            }
                            else
                            {
                                // For applications other than "MI" the total stays 0, while the
                                // count still grows.
                                totalPrem = 0;
                            }
                            amtToBePaidNext = amtToBePaidNext.AddMonths(modeDiviFact);
                            i = i + 1;
                            //A single premium, or a mode with no factor, falls due once only
                            if (modeDiviFact == 0)
                                break;
                        }
                        // Writes the results into the policy row, so the report reads them from
                        // the same DataSet.
                        topRow["UnpaidPrems"] = i;
                        topRow["TotalPremium"] = totalPrem;
                        // Both counters are reset so each policy row starts from zero.
                        i = 0;
                        totalPrem = 0;
                    }
                }
                
                

                dataMembers = new DataMembers();
                dataMember = new DataMember();
                dataMember.DataSource = objectDataSet;
                dataMember.ReportName = "MainReport";
                dataMember.ReportObjectType = ReportObjectType.Report;
                dataMembers.Add(dataMember);



            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
                premSchedule = null;
            }

            return dataMembers;
        }

        /// <summary>
        /// Returns the months added per due in ProcessData. Codes are matched exactly and
        /// case-sensitively, so a code with extra spaces or an unlisted code yields 0.
        /// </summary>
        public int GetModeDiviFact(string premMode)
        {
            int mode = 0;
            switch (premMode)
            {

                case "Y":
                    mode = 12;
                    break;
                case "H":
                    mode = 6;
                    break;
                case "Q":
                    mode = 3;
                    break;
                case "M":
                    mode = 1;
                    break;
                case "S":
                    mode = 0;
                    break;
            }

            return mode;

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
                    // Runs only while iProcessReportData is null, so once per instance.
                    iProcessReportData = MIReOfficeDALFactory.GetMIREOfficeDAL(dataLibrary, REOffice.LapsedPolicyStatement);
                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }
        #endregion
    }
}
