/*
 * Holds one SQL text for each report and, for the report chosen at construction, runs that text
 * through DataLib with the caller's parameters. Every period filter uses BETWEEN, so both the
 * start and end dates are included. The commission, lapsed and outstanding texts each hold two
 * statements, and a name is passed for each result set, so their DataSet has two tables. Errors
 * other than the application exception are wrapped in one, with the report's name in the message.
 */
#region NameSpaces
using System;
using System.Data;

using Bralerio.Shared.DataAccess;
using Bralerio.Shared.Report;
using Bralerio.Shared.VMGold.MI;
#endregion

namespace Bralerio.AppServices.DataAccess.DAL.VMGold.MI
{
    /// <summary>
    /// Data Access Layer for the MI RE office reports
    /// Description				: Reads each report's tables for the period between @StartDate and @EndDate
    /// </summary>
    public class MIReOfficeDAL : IProcessReportData
    {
        #region Queries

        /// <summary>
        /// Selects annuities dated within the period, with the policy number and holder taken from
        /// the joined policy.
        /// </summary>
        private const string AnnuityStatementQuery =
            "SELECT a.\"PoliKey\", p.\"PoliNo\", p.\"HolderName\", a.\"AnnuDate\", a.\"AnnuAmount\" " +
            "FROM \"Annuity\" a JOIN \"Policy\" p ON p.\"PoliKey\" = a.\"PoliKey\" " +
            "WHERE a.\"AnnuDate\" BETWEEN @StartDate AND @EndDate ORDER BY a.\"AnnuDate\", p.\"PoliNo\"";

        /// <summary>
        /// Selects deposits paid in the period, together with the policy fields a commission rule
        /// is matched on. CommRate and CommAmount come back as typed NULL columns and IsProcessed
        /// as 0, so the returned table already has these columns to fill in. The second statement
        /// returns every rule, newest WEFDate first.
        /// </summary>
        private const string CommissionPayableQuery =
            "SELECT d.\"DepoKey\", p.\"PoliKey\", p.\"PoliNo\", p.\"SaleChanGrouID\", p.\"InsuID\", p.\"ProdID\", p.\"CommDate\", " +
            "d.\"TranType\", p.\"PaymMode\", p.\"Term\", p.\"PremTerm\", p.\"SumAssu\", p.\"AnnuPrem\", p.\"BirtDate\", " +
            "d.\"DateOfPaym\", d.\"DueTo\", d.\"Amount\", NULL::numeric AS \"CommRate\", NULL::numeric AS \"CommAmount\", 0 AS \"IsProcessed\" " +
            "FROM \"PremiumDeposit\" d JOIN \"Policy\" p ON p.\"PoliKey\" = d.\"PoliKey\" " +
            "WHERE d.\"DateOfPaym\" BETWEEN @StartDate AND @EndDate ORDER BY d.\"DateOfPaym\", d.\"DepoKey\"; " +
            "SELECT * FROM \"CommissionRate\" ORDER BY \"WEFDate\" DESC";

        /// <summary>
        /// This fragment has no WHERE clause and ends in a space, so a filter must be appended to
        /// it. UnpaidPrems and TotalPremium are always returned as 0 here.
        /// </summary>
        private const string UnpaidPolicyColumns =
            "SELECT p.\"PoliKey\", p.\"PoliNo\", p.\"HolderName\", p.\"Application\", p.\"PaymMode\" AS \"Payment\", " +
            "p.\"AmtToBePaidBefore1\", p.\"PremEndDate\", 0 AS \"UnpaidPrems\", 0::numeric AS \"TotalPremium\" FROM \"Policy\" p ";

        /// <summary>
        /// The join to Policy as p lets the same policy filter be appended to the schedule rows.
        /// </summary>
        private const string UnpaidScheduleColumns =
            "SELECT s.\"PoliKey\", s.\"DueDate\", s.\"InstPrem\" FROM \"PremiumSchedule\" s JOIN \"Policy\" p ON p.\"PoliKey\" = s.\"PoliKey\" ";

        private const string LapsedPolicyFilter =
            "WHERE p.\"Status\" = 'L' AND p.\"AmtToBePaidBefore1\" BETWEEN @StartDate AND @EndDate ";

        /// <summary>
        /// Selects in-force policies whose AmtToBePaidBefore1 falls on or before the period end and
        /// before PremEndDate. It has no start bound.
        /// </summary>
        private const string OutstandingPolicyFilter =
            "WHERE p.\"Status\" = 'I' AND p.\"AmtToBePaidBefore1\" <= @EndDate AND p.\"AmtToBePaidBefore1\" < p.\"PremEndDate\" ";

        /// <summary>
        /// Both statements use the same filter, so the schedule table covers exactly the listed
        /// policies. It holds their instalments from AmtToBePaidBefore1 onward, with no upper date.
        /// </summary>
        private const string LapsedPolicyQuery =
            UnpaidPolicyColumns + LapsedPolicyFilter + "ORDER BY p.\"PoliNo\"; " +
            UnpaidScheduleColumns + LapsedPolicyFilter + "AND s.\"DueDate\" >= p.\"AmtToBePaidBefore1\" ORDER BY s.\"PoliKey\", s.\"DueDate\"";

        private const string PremiumOutstandingQuery =
            UnpaidPolicyColumns + OutstandingPolicyFilter + "ORDER BY p.\"PoliNo\"; " +
            UnpaidScheduleColumns + OutstandingPolicyFilter + "AND s.\"DueDate\" BETWEEN p.\"AmtToBePaidBefore1\" AND @EndDate ORDER BY s.\"PoliKey\", s.\"DueDate\"";

        /// <summary>
        /// The inner join drops any policy whose ProdID has no Product row.
        /// </summary>
        private const string PolicyRegisterQuery =
            "SELECT p.\"PoliKey\", p.\"PoliNo\", p.\"HolderName\", p.\"ProdID\", r.\"ProdName\", p.\"CommDate\", p.\"Term\", p.\"PremTerm\", " +
            "p.\"SumAssu\", p.\"InstPrem\", p.\"PaymMode\", p.\"Status\" " +
            "FROM \"Policy\" p JOIN \"Product\" r ON r.\"ProdID\" = p.\"ProdID\" " +
            "WHERE p.\"CommDate\" BETWEEN @StartDate AND @EndDate ORDER BY p.\"CommDate\", p.\"PoliNo\"";

        private const string PremiumDepositRegisterQuery =
            "SELECT d.\"DepoKey\", d.\"PoliKey\", p.\"PoliNo\", p.\"HolderName\", d.\"DateOfPaym\", d.\"TranType\", d.\"Amount\", d.\"DueTo\" " +
            "FROM \"PremiumDeposit\" d JOIN \"Policy\" p ON p.\"PoliKey\" = d.\"PoliKey\" " +
            "WHERE d.\"DateOfPaym\" BETWEEN @StartDate AND @EndDate ORDER BY d.\"DateOfPaym\", d.\"DepoKey\"";

        /// <summary>
        /// Only in-force ('I') policies are included, and each scheduled instalment due in the
        /// period becomes one row.
        /// </summary>
        private const string PremiumDueQuery =
            "SELECT s.\"PoliKey\", p.\"PoliNo\", p.\"HolderName\", p.\"PaymMode\", s.\"DueDate\", s.\"InstPrem\" " +
            "FROM \"PremiumSchedule\" s JOIN \"Policy\" p ON p.\"PoliKey\" = s.\"PoliKey\" " +
            "WHERE p.\"Status\" = 'I' AND s.\"DueDate\" BETWEEN @StartDate AND @EndDate ORDER BY s.\"DueDate\", p.\"PoliNo\"";

        #endregion

        private DataLib dataLibrary = null;
        /// <summary>
        /// Fixed at construction, this value selects the query that every call runs.
        /// </summary>
        private REOffice reOffice;

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dataLib">Data Library</param>
        /// <param name="reOffice">Report whose data is read</param>
        public MIReOfficeDAL(DataLib dataLib, REOffice reOffice)
        {
            dataLibrary = dataLib;
            this.reOffice = reOffice;
        }

        #endregion

        #region PublicMethods

        /// <summary>
        /// Reads the report's tables
        /// </summary>
        /// <param name="parameters">Contains the StartDate and EndDate parameters</param>
        /// <returns>The report's tables</returns>
        public DataSet ProcessReportData(ProcessParameters parameters)
        {
            try
            {
                // Each table name maps to a result set in order, so two-statement queries pass two
                // names.
                switch (reOffice)
                {
                    case REOffice.AnnuityStatement:
                        return dataLibrary.ExecuteDataSet(AnnuityStatementQuery, parameters, "REAnnuityStatementData");
                    case REOffice.CommissionPayableStatement:
                        return dataLibrary.ExecuteDataSet(CommissionPayableQuery, parameters, "RECommPayableData", "CommissionRate");
                    case REOffice.LapsedPolicyStatement:
                        return dataLibrary.ExecuteDataSet(LapsedPolicyQuery, parameters, "RELapsePolicyData", "PremiumSchedule");
                    case REOffice.PolicyRegister:
                        return dataLibrary.ExecuteDataSet(PolicyRegisterQuery, parameters, "REPolicyRegisterData");
                    case REOffice.PremiumDepositRegister:
                        return dataLibrary.ExecuteDataSet(PremiumDepositRegisterQuery, parameters, "REPremDepositData");
                    case REOffice.PremiumDue:
                        return dataLibrary.ExecuteDataSet(PremiumDueQuery, parameters, "REPremDueData");
                    case REOffice.PremiumOutstandingReport:
                    // An REOffice value outside the enum falls through to the outstanding report
                    // instead of throwing.
                    default:
                        return dataLibrary.ExecuteDataSet(PremiumOutstandingQuery, parameters, "REPremOutstandingData", "PremiumSchedule");
                }
            }
            catch (Bralerio.AppServices.Exception.Exception)
            {
                // An application exception is rethrown unchanged, so it is not wrapped a second
                // time.
                throw;
            }
            catch (System.Exception ex)
            {
                // The message names the report, and the original exception is kept as the inner
                // exception.
                throw new Bralerio.AppServices.Exception.Exception("SYSTEM EXCEPTION occured in Bralerio.AppServices.DataAccess.DAL.VMGold.MI.MIReOfficeDAL.ProcessReportData(" + reOffice + ") " + ex.Message, ex);
            }
        }

        #endregion
    }
}
