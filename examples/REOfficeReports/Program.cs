/*
 * Runs seven report classes over one period from the command line and prints each returned data
 * member's tables to the console. One ProcessParameters and one DataLib are shared by every
 * report, and each result goes straight to Print. The reports run one after another, and no
 * exception is caught, so a failure in one report stops the rest.
 */
#region NameSpaces
using System;
using System.Data;
using System.Globalization;
using System.Linq;

using Bralerio.Shared.DataAccess;
using Bralerio.Shared.Report;
using Bralerio.AppServices.BusinessLogic.VMGold.MI;
#endregion

namespace Bralerio.Examples.REOfficeReports
{
    /// <summary>
    /// Example caller: runs the seven MI RE office reports for a period and prints their data
    /// Usage				: REOfficeReports StartDate EndDate (yyyy-MM-dd), with BRALERIO_CONNECTION_STRING set
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Both arguments are required: a missing one throws IndexOutOfRangeException, and an
        /// unparseable date throws FormatException.
        /// </summary>
        public static void Main(string[] args)
        {
            //The BLs were written for Indian regional settings
            CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("en-IN");

            ProcessParameters parameters = new ProcessParameters();
            // The invariant culture makes an input such as 2024-04-01 parse the same way despite
            // the en-IN culture set above. The names must match the @StartDate and @EndDate
            // placeholders in the report queries, because DataLib binds each parameter by its
            // name.
            parameters.Add(new ProcessParameter("StartDate", DateTime.Parse(args[0], CultureInfo.InvariantCulture)));
            parameters.Add(new ProcessParameter("EndDate", DateTime.Parse(args[1], CultureInfo.InvariantCulture)));
            // The connection string is read from BRALERIO_CONNECTION_STRING at this point. Each
            // query opens and disposes its own connection, so sharing this object keeps no
            // connection open.
            DataLib dataLib = new DataLib();

            Print("Annuity statement", new AnnuityStatementBL(dataLib).ProcessData(parameters));
            Print("Commission payable statement", new CommissionPayableStmtBL(dataLib).ProcessData(parameters));
            Print("Lapsed policy statement", new LapsePolicyStatementBL(dataLib).ProcessData(parameters));
            Print("Policy register", new PolicyRegisterBL(dataLib).ProcessData(parameters));
            Print("Premium deposit register", new PremiumDepositRegisterBL(dataLib).ProcessData(parameters));
            Print("Premium due", new PremiumDueBL(dataLib).ProcessData(parameters));
            Print("Premium outstanding", new PremiumOutstandingBL(dataLib).ProcessData(parameters));
        }

        /// <summary>
        /// Prints each member's report name and each table's rows
        /// </summary>
        private static void Print(string title, DataMembers dataMembers)
        {
            Console.WriteLine("== " + title);
            foreach (DataMember dataMember in dataMembers)
            {
                Console.WriteLine(dataMember.ReportName);
                foreach (DataTable table in dataMember.DataSource.Tables)
                {
                    // Prints a header line with the table name and its column names joined by " |
                    // ".
                    Console.WriteLine("  " + table.TableName + ": " + String.Join(" | ", Array.ConvertAll(table.Columns.Cast<DataColumn>().ToArray(), column => column.ColumnName)));
                    foreach (DataRow row in table.Rows)
                    {
                        // Dates are printed as dd/MM/yyyy. Other values go through
                        // Convert.ToString in the current culture, and a DBNull value prints as an
                        // empty string.
                        Console.WriteLine("    " + String.Join(" | ", Array.ConvertAll(row.ItemArray, value => value is DateTime date ? date.ToString("dd/MM/yyyy") : Convert.ToString(value))));
                    }
                }
            }
        }
    }
}
