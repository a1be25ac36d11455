/*
 * Builds the commission payable statement. ProcessData fetches a DataSet for
 * REOffice.CommissionPayableStatement, assigns a commission rate to transaction rows in memory,
 * and returns the DataSet as the single "MainReport" entry of a DataMembers collection. Table 0
 * holds transactions and the optional table 1 holds rate rules. CalculateCommission turns each
 * rule into a DataView filter and passes each matching unprocessed transaction to
 * SetCommissionToTransaction, which checks age, policy year (through GetPolicyYear) and payment
 * mode before writing CommRate and setting IsProcessed to 1. IsProcessed is the shared state that
 * keeps a transaction from being rated twice, so the first matching rule in table 1's order wins.
 */
#region NameSpaces
using System;
using System.Data;
using System.Text;

using Bralerio.Shared.DataAccess;
using Bralerio.Shared.Report;
using Bralerio.Shared.VMGold.MI;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MI;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MI;
#endregion

namespace Bralerio.AppServices.BusinessLogic.VMGold.MI
{
    /// <summary>
    /// Business Logic Class for CommissionPayableStmt
    /// Description				: Business Logic Class for CommissionPayableStmt
    /// </summary>
    public class CommissionPayableStmtBL
    {
        /// <summary>
        /// Passed to both factories. It is set only by the constructor, since this class has no
        /// parameterless one.
        /// </summary>
        private DataLib dataLibrary = null;
        /// <summary>
        /// Set by CreateDALInstance on first use and kept for later calls.
        /// </summary>
        private IProcessReportData iProcessReportData = null;

        #region Constructors
		
        /// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="dataLib">Data Library</param>
		public CommissionPayableStmtBL(DataLib dataLib)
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
			
			DataSet commPayaSet = null;

            try
            {
                CreateDALInstance();

                // The returned DataSet is changed in place by CalculateCommission before it is
                // handed back.
                commPayaSet = iProcessReportData.ProcessReportData(parameters);

                //Calculate the Commission

                CalculateCommission(commPayaSet);

                dataMembers = new DataMembers();
                dataMember = new DataMember();
                dataMember.DataSource = commPayaSet;
                dataMember.ReportName = "MainReport";
                dataMember.ReportObjectType = ReportObjectType.Report;
                dataMembers.Add(dataMember);

            }
            catch
            {
                throw;
            }

            return dataMembers;
        }
        #endregion

        #region PrivateMethods
        /// <summary>
        /// Rates every transaction in table 0 that some rule in table 1 matches. Without a second
        /// table, or with an empty one, only the CommAmount expression is set and no rates are
        /// written.
        /// </summary>
        private void CalculateCommission(DataSet commPayaSet)
        {
            string insuID = "", prodID = "", commDate = "";
            string termFrom = "", termTo = "", pptFrom = "", pptTo = "";
            string ageFrom = "", ageTo = "", sumFrom = "", sumTo = "";
            string annuPremFrom = "", annuPremTo = "";
            string chkSCGroup = "";
            bool isAgeChk = false;
            StringBuilder filterString = null;
            DataView dv = null;
            DataTable commPayableTbl = null;
            DataTable commTypTbl = null;

            ICalculatorDAL iCommonCalc = null;

            try
            {
                commPayableTbl = commPayaSet.Tables[0];

                if (commPayaSet.Tables.Count > 1)
                {
                    commTypTbl = commPayaSet.Tables[1];
                }

                // CommAmount becomes a computed column that follows CommRate. A rate written later
                // shows up at once, so AnnuPrem 12000 with CommRate 5 gives 600.
                commPayableTbl.Columns["CommAmount"].Expression = "AnnuPrem * CommRate/100";

                if (commTypTbl != null && commTypTbl.Rows.Count > 0)
                {
                    // The default view is shared across all rules; only its RowFilter changes from
                    // one rule to the next.
                    dv = commPayableTbl.DefaultView;
                    foreach (DataRow commTypRow in commTypTbl.Rows)
                    {
                        filterString = new StringBuilder();
                        // Checked before each rule. Once every transaction is processed, the else
                        // branch leaves the loop and the remaining rules are skipped.
                        if (commPayableTbl.Select("IsProcessed = 0 OR IsProcessed IS NULL").Length > 0)
                        {
                            chkSCGroup = commTypRow["SaleChanGrouID"].ToString();
                            // WEFDate is turned into a dd/MM/yyyy string and quoted as a literal
                            // in the DateOfPaym condition below.
                            commDate = Convert.ToDateTime(commTypRow["WEFDate"]).ToString("dd/MM/yyyy");
                            termFrom = commTypRow["TermFrom"].ToString();
                            termTo = commTypRow["TermTo"].ToString();
                            pptFrom = commTypRow["PPTFrom"].ToString();
                            pptTo = commTypRow["PPTTo"].ToString();
                            sumFrom = commTypRow["SumFrom"].ToString();
                            sumTo = commTypRow["SumTo"].ToString();
                            annuPremFrom = commTypRow["AnnuPremFrom"].ToString();
                            annuPremTo = commTypRow["AnnuPremTo"].ToString();
                            ageFrom = commTypRow["AgeFrom"].ToString();
                            ageTo = commTypRow["AgeTo"].ToString();

                            // Transactions already rated by an earlier rule are excluded here,
                            // which is what makes the first matching rule win.
                            filterString.Append(" ( IsProcessed = 0 OR IsProcessed IS NULL ) ");
                            filterString.Append(" AND SaleChanGrouID = ");
                            filterString.Append(chkSCGroup);
                            

                            // When IsInsuProd is true, the rule is narrowed to one insurer and
                            // product. When it is null or false, the rule applies to all of them
                            // within the sales channel group.
                            if (!Convert.IsDBNull(commTypRow["IsInsuProd"]) && Convert.ToBoolean(commTypRow["IsInsuProd"]))
                            {
                                insuID = commTypRow["InsuID"].ToString();
                                prodID = commTypRow["ProdID"].ToString();
                                filterString.Append("AND InsuID = ");
                                filterString.Append(insuID);
                                filterString.Append(" AND ProdID = ");
                                filterString.Append(prodID);
                            }

                            filterString.Append(" AND DateOfPaym >= '");
                            filterString.Append(commDate);
                            filterString.Append("' ");

                            // An upper bound of zero or less means the rule sets no bound on that
                            // field; the same pattern is used for premium term, sum assured and
                            // annual premium below. TermFrom 10 with TermTo 20 adds "Term >= 10
                            // AND Term <= 20".
                            if (Convert.ToDouble(termTo) > 0)
                            {
                                filterString.Append(" AND Term >= ");
                                filterString.Append(termFrom);
                                filterString.Append(" AND Term <= ");
                                filterString.Append(termTo);
                            }

                            if (Convert.ToDouble(pptTo) > 0)
                            {
                                filterString.Append(" AND PremTerm >= ");
                                filterString.Append(pptFrom);
                                filterString.Append(" AND PremTerm <= ");
                                filterString.Append(pptTo);
                            }

                            if (Convert.ToDouble(sumTo) > 0)
                            {
                                filterString.Append(" AND SumAssu >= ");
                                filterString.Append(sumFrom);
                                filterString.Append(" AND SumAssu <= ");
                                filterString.Append(sumTo);
                            }

                            if (Convert.ToDouble(annuPremTo) > 0)
                            {
                                filterString.Append(" AND AnnuPrem >= ");
                                filterString.Append(annuPremFrom);
                                filterString.Append(" AND AnnuPrem <= ");
                                filterString.Append(annuPremTo);
                            }

                            // Age is not part of the filter, because it has to be computed per row
                            // from the birth date. This flag tells SetCommissionToTransaction to
                            // check the AgeFrom to AgeTo band.
                            if (Convert.ToDouble(ageTo) > 0)
                            {
                                isAgeChk = true;
                            }
                            else
                            {
                                isAgeChk = false;
                            }

                            dv.RowFilter = "";
                            // The view now shows only the unprocessed transactions that meet this
                            // rule's fixed conditions.
                            dv.RowFilter = filterString.ToString();
                            // A new calculator object is obtained for every rule row, even when
                            // the view turns out to be empty.
                            iCommonCalc = CreateCommonLibDALInstance();

                            if (dv.Count > 0)
                            {
                                // Rows that become IsProcessed = 1 drop out of the filtered view
                                // at once. Walking from the last index down keeps the indexes
                                // still to be visited valid.
                                for (int i = dv.Count - 1; i >= 0; i--)
                                {
                                    SetCommissionToTransaction(iCommonCalc, commTypRow, dv[i], isAgeChk);
                                }
                                // Commits the rows marked in this pass before the next rule
                                // filters the table again.
                                commPayableTbl.AcceptChanges();
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Applies one rate rule to one transaction row. Top-up rows ("T") take TopUpRate at once,
        /// with no age, policy-year or mode check. Other rows take CommRate only when every check
        /// passes; otherwise they are left unprocessed for later rules.
        /// </summary>
        private void SetCommissionToTransaction(ICalculatorDAL iCommonCalc, DataRow rateRow, DataRowView tranRow, bool isAgeParamPresent)
        {
            DateTime commDate, fupDate;
            int age = 0;
            bool isPaymModeMatch = true;
            int poliYear = 0;
            int poliFrom = 0, poliTo = 0, minAge = 0, maxAge = 0;
            string tranType = "";

            commDate = Convert.ToDateTime(tranRow["CommDate"]);

            poliFrom = Convert.ToInt16(rateRow["PoliYearFrom"]);
            // A missing PoliYearTo is read as 99, so the rule then covers every policy year from
            // PoliYearFrom to 99.
            poliTo = Convert.ToInt16(rateRow["PoliYearTo"] == DBNull.Value ? "99" : rateRow["PoliYearTo"]);
            
            minAge = Convert.ToInt16(rateRow["AgeFrom"]);
            maxAge = Convert.ToInt16(rateRow["AgeTo"]);
            tranType = tranRow["TranType"].ToString().Trim();

            

            if (tranType == "T")
            {
                tranRow["CommRate"] = rateRow["TopUpRate"];
                tranRow["IsProcessed"] = 1;
            }
            else
            {
                if (isAgeParamPresent)
                {
                    if (tranRow["BirtDate"] != DBNull.Value)
                    {
                        // Age is worked out by the calculator for this product as at the
                        // commission date.
                        age = iCommonCalc.GetAge(Convert.ToInt32(tranRow["ProdID"]), false, commDate, Convert.ToDateTime(tranRow["BirtDate"]));
                    }
                    else
                    {
                        // An age band cannot be checked without a birth date. The row stays
                        // unprocessed and can still be matched by a later rule that has no age
                        // band.
                        return;
                    }
                }

                // The transaction's mode must appear in the rule's PaymMode text, so "Q" matches a
                // rule holding "YHQ". Mode "S" also matches any rule whose PPTFrom and PPTTo are
                // both 1.
                if (!rateRow["PaymMode"].ToString().Contains(tranRow["PaymMode"].ToString().Trim())
                    && !(Convert.ToInt16(rateRow["PPTFrom"]) == 1 && Convert.ToInt16(rateRow["PPTTo"]) == 1 && tranRow["PaymMode"].ToString().Trim() == "S"))
                {
                    isPaymModeMatch = false;
                }
                else
                {
                    isPaymModeMatch = true;
                }

                fupDate = Convert.ToDateTime(tranRow["DueTo"]);
                // The policy year runs from the commission date to the DueTo date.
                poliYear = GetPolicyYear(commDate, fupDate);

                // All bounds are inclusive. The age band counts only when the rule has one.
                if ((!isAgeParamPresent || (isAgeParamPresent && (age >= minAge && age <= maxAge)))
                    && (poliYear >= poliFrom && poliYear <= poliTo)
                    && isPaymModeMatch)
                {
                    if (tranType == "T")
                    {
                        tranRow["CommRate"] = rateRow["TopUpRate"];
                    }
                    else
                    {
                        tranRow["CommRate"] = rateRow["CommRate"];
                    }

                    tranRow["IsProcessed"] = 1;
                }
            }
        }

        /// <summary>
        /// Returns the 1-based policy year of fupDate counted from commDate, in whole months
        /// divided by 12.
        /// </summary>
        private int GetPolicyYear(DateTime commDate, DateTime fupDate)
        {
            int policyYear = 0;

            try
            {
                if (!fupDate.Equals(commDate))
                {
                    // Example: commDate 15 Mar 2020 and fupDate 10 Mar 2022 give 24 months. Since
                    // 15 > 10 that drops to 23, 23 / 12 is 1, and the result is policy year 2.
                    int diff = (fupDate.Year - commDate.Year) * 12 + fupDate.Month - commDate.Month;

                    // A month is not complete until the day of month is reached again.
                    if (commDate.Day > fupDate.Day)
                        diff--;
                    policyYear = diff / 12;
                    policyYear++;
                }
                else
                {
                    // Identical dates count as the first policy year.
                    return 1;
                }

                return policyYear;
            }
            catch
            {
                throw;
            }
        }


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
                    iProcessReportData = MIReOfficeDALFactory.GetMIREOfficeDAL(dataLibrary, REOffice.CommissionPayableStatement);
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

        /// <summary>
        /// Create the MI COmmonLib DAL Factory & return the DAL Object
        /// </summary>
        /// <returns>Returns DAL Object</returns>
        private ICalculatorDAL CreateCommonLibDALInstance()
        {
            ICalculatorDAL iCalculatorDAL = null;

            try
            {
                // A new factory over the same data library is built on each call, and the caller
                // receives a new calculator each time.
                CommonLibDALFactory commonLibDALFactory = new CommonLibDALFactory(dataLibrary); //Creating COmmonLib DAL Instance
                iCalculatorDAL = commonLibDALFactory.GetCommonCalculatorDAL();//Get the DAL Object
            }
            catch
            {
                throw;
            }

            return iCalculatorDAL;
        }

        #endregion
    }
}
