/*
 * Prepares the premium outstanding report. ProcessData fetches a DataSet for
 * REOffice.PremiumOutstandingReport. For each row of "REPremOutstandingData", it counts and sums
 * the premiums falling due inside the StartDate to EndDate window given in the parameters, taking
 * instalments from "PremiumSchedule". GetModeDiviFact supplies the months between dues. Results go
 * into UnpaidPrems and TotalPremium, and the DataSet is returned as the single "MainReport" entry
 * of a DataMembers collection.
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
	/// Business Access Layer for PremiumOutStandingReport
	/// Description				: Business Access Layer for PremiumOutStandingReport
	/// </summary>
	public class PremiumOutstandingBL
	{
		private DataLib dataLibrary = null;
		private IProcessReportData iProcessReportData = null;
        
		#region Constructors

		/// <summary>
		/// Default Constructor
		/// </summary>
		public PremiumOutstandingBL()
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="dataLib">Data Library</param>
		public PremiumOutstandingBL(DataLib dataLib)
		{
			dataLibrary = dataLib;
		}
		#endregion

		/// <summary>
		/// Requires "StartDate" and "EndDate" items in parameters whenever there is at least one
		/// policy row.
		/// </summary>
		public DataMembers ProcessData(ProcessParameters parameters)
		{
			DataMembers dataMembers = null;
			DataMember dataMember = null;
			DataSet objectDataSet = null;
			int i = 0;
			int modeDiviFact = 0;
			double totalPrem = 0;
			DateTime startDate = DateTime.Now, endDate = DateTime.Now, amtToBePaidNext = DateTime.Now;
			DataRow[] drows;
			DataTable premSchedule = null;
			try
			{
				CreateDALInstance();

				objectDataSet = iProcessReportData.ProcessReportData(parameters);

				premSchedule = objectDataSet.Tables["PremiumSchedule"];

				if (objectDataSet.Tables["REPremOutstandingData"].Rows.Count > 0)
				{
					// Both window bounds are cut to the day, the same way the due dates are.
					startDate = Convert.ToDateTime(Convert.ToDateTime(parameters.Item("StartDate").Value).ToString("dd/MMM/yyyy"));
					endDate = Convert.ToDateTime(Convert.ToDateTime(parameters.Item("EndDate").Value).ToString("dd/MMM/yyyy"));

					foreach (DataRow topRow in objectDataSet.Tables["REPremOutstandingData"].Rows)
					{
						amtToBePaidNext = Convert.ToDateTime(Convert.ToDateTime(topRow["AmtToBePaidBefore1"]).ToString("dd/MMM/yyyy"));
						modeDiviFact = GetModeDiviFact(Convert.ToString(topRow["Payment"]));
						// A due is counted only while it is within StartDate to EndDate inclusive
						// and before PremEndDate. The loop stops at the first due outside that
						// range, so monthly dues starting 10 Feb against a window from 1 Mar to 31
						// Mar count 0.
						while (amtToBePaidNext >= startDate && amtToBePaidNext <= endDate && amtToBePaidNext < Convert.ToDateTime(Convert.ToDateTime(topRow["PremEndDate"]).ToString("dd/MMM/yyyy")))
						{
							if (topRow["Application"].ToString() == "MI")
							{
								// A due with no matching schedule row adds nothing to the total
								// but is still counted.
								drows = premSchedule.Select("PoliKey=" + topRow["PoliKey"] + " AND DueDate='" + amtToBePaidNext + "'");
								if (drows.Length > 0)
									totalPrem += Convert.ToDouble(drows[0]["InstPrem"]);
							}
							else
							{
								totalPrem = 0;
							}
							amtToBePaidNext = amtToBePaidNext.AddMonths(modeDiviFact);
							i = i + 1;
							//A single premium, or a mode with no factor, falls due once only
							if (modeDiviFact == 0)
								break;
						}
						// A policy whose first due lies outside the window gets 0 for both values.
						topRow["UnpaidPrems"] = i;
						topRow["TotalPremium"] = totalPrem;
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
			catch (Bralerio.AppServices.Exception.Exception ex)
			{
				throw ex;
			}
			catch (System.Exception ex)
			{
				throw new Bralerio.AppServices.Exception.Exception("SYSTEM EXCEPTION occured in Bralerio.AppServices.BusinessLogic.VMGold.MI.PremiumDueBL.ProcessData() " + ex.Message, ex);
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
					iProcessReportData = MIReOfficeDALFactory.GetMIREOfficeDAL(dataLibrary, REOffice.PremiumOutstandingReport);
				}
			}
			catch (Bralerio.AppServices.Exception.Exception ex)
			{
				throw ex;
			}
			catch (System.Exception ex)
			{
				throw new Bralerio.AppServices.Exception.Exception("SYSTEM EXCEPTION occured in Bralerio.AppServices.BusinessLogic.VMGold.MI.PremiumDueBL.ProcessData() " + ex.Message, ex);
			}
		}
		#endregion
	}
}
