#region NameSpaces
using System;
using System.Data;
using System.Globalization;

using Xunit;

using Bralerio.Shared.DataAccess;
using Bralerio.Shared.Report;
#endregion

//The tests share one database
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Bralerio.AppServices.BusinessLogic.VMGold.MI.Tests
{
    /// <summary>
    /// Base of the report tests: en-IN culture, the database that BRALERIO_CONNECTION_STRING names, and row builders
    /// </summary>
    public abstract class ReportTest
    {
        /// <summary>
        /// Each test gets a new instance, and so a DataLib reading BRALERIO_CONNECTION_STRING.
        /// </summary>
        protected readonly DataLib dataLib = new DataLib();

        protected ReportTest()
        {
            // Same culture as the callers, so decimals and dates format as the BLs expect.
            CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("en-IN");
        }

        /// <summary>
        /// Empties the tables, adds products 1 ('L') and 2 ('N'), runs the statements and schedules every policy's premiums
        /// </summary>
        protected void Fill(params string[] statements)
        {
            // The schedule is generated after the given statements, so it covers every policy they
            // insert. Dues step by mode from CommDate up to the day before PremEndDate. Example:
            // yearly 2024-04-01 to 2034-04-01 gives 10 dues, the last on 2033-04-01.
            dataLib.ExecuteDataSet(
                "TRUNCATE \"Annuity\", \"CommissionRate\", \"PremiumDeposit\", \"PremiumSchedule\", \"Policy\", \"Product\" RESTART IDENTITY; " +
                "INSERT INTO \"Product\" VALUES (1, 'Endowment', 'L'), (2, 'Annuity', 'N'); " + String.Concat(statements) +
                "INSERT INTO \"PremiumSchedule\" SELECT p.\"PoliKey\", d, p.\"InstPrem\" FROM \"Policy\" p, generate_series(p.\"CommDate\", p.\"PremEndDate\" - interval '1 day', " +
                "CASE p.\"PaymMode\" WHEN 'Y' THEN interval '12 months' WHEN 'H' THEN interval '6 months' WHEN 'Q' THEN interval '3 months' ELSE interval '1 month' END) d",
                new ProcessParameters());
        }

        /// <summary>
        /// A policy of insurer and product prodID, instalment premium 1000
        /// </summary>
        protected static string Policy(int key, string paymMode = "Y", string due = "2025-04-01", string status = "I", string application = "MI",
            int group = 10, int prodID = 1, int term = 10, int premTerm = 10, int sumAssu = 100000, int annuPrem = 12000,
            string birtDate = "'1980-01-01'", string commDate = "2024-04-01", string premEnd = "2034-04-01")
        {
            // Values are positional, so they must follow the Policy column order. prodID fills
            // both InsuID and ProdID. birtDate is an SQL literal, so "NULL" can be passed.
            return $"INSERT INTO \"Policy\" VALUES ({key}, 'P{key}', 'Holder {key}', {birtDate}, '{application}', {prodID}, {prodID}, {group}, " +
                $"'{commDate}', {term}, {premTerm}, {sumAssu}, {annuPrem}, 1000, '{paymMode}', '{premEnd}', '{due}', '{status}'); ";
        }

        protected static string Deposit(int poliKey, string dateOfPaym = "2024-04-01", string tranType = "P", string dueTo = null)
        {
            // DueTo defaults to the payment date.
            return $"INSERT INTO \"PremiumDeposit\" (\"PoliKey\", \"DateOfPaym\", \"TranType\", \"Amount\", \"DueTo\") VALUES ({poliKey}, '{dateOfPaym}', '{tranType}', 1000, '{dueTo ?? dateOfPaym}'); ";
        }

        /// <summary>
        /// A rule of sales channel group 10, WEF 2020-04-01, all modes, TopUpRate commRate + 100, changed by the set clause
        /// </summary>
        protected static string Rule(int commRate, string set = "")
        {
            // The UPDATE finds its rule by CommRate, so the rules in one test need distinct rates.
            return $"INSERT INTO \"CommissionRate\" (\"SaleChanGrouID\", \"WEFDate\", \"CommRate\", \"TopUpRate\") VALUES (10, '2020-04-01', {commRate}, {commRate + 100}); " +
                (set == "" ? "" : $"UPDATE \"CommissionRate\" SET {set} WHERE \"CommRate\" = {commRate}; ");
        }

        protected static ProcessParameters Period(string startDate, string endDate)
        {
            ProcessParameters parameters = new ProcessParameters();
            parameters.Add(new ProcessParameter("StartDate", DateTime.Parse(startDate, CultureInfo.InvariantCulture)));
            parameters.Add(new ProcessParameter("EndDate", DateTime.Parse(endDate, CultureInfo.InvariantCulture)));
            return parameters;
        }

        /// <summary>
        /// Runs a BL for 2024-04-01 to 2025-03-31 and returns the data of its single MainReport member
        /// </summary>
        protected static DataSet Run(Func<ProcessParameters, DataMembers> processData)
        {
            // A BL must return exactly one member for the period 2024-04-01 to 2025-03-31.
            DataMember dataMember = Assert.Single(processData(Period("2024-04-01", "2025-03-31")));
            Assert.Equal("MainReport", dataMember.ReportName);
            Assert.Equal(ReportObjectType.Report, dataMember.ReportObjectType);
            return dataMember.DataSource;
        }

        protected static string Column(DataTable table, string column)
        {
            // "key:value" pairs sorted by PoliKey, then the column. Values format with the current
            // culture and keep the database scale, such as 5.00.
            return String.Join(",", Array.ConvertAll(table.Select("", "PoliKey, " + column), row => row["PoliKey"] + ":" + row[column]));
        }
    }
}
