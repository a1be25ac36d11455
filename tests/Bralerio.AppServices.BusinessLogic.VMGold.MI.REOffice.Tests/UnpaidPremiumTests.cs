/*
 * Checks how two report classes count unpaid instalments and sum their premiums per payment mode,
 * and that the outstanding report rejects a run without its period. Each test fills data through
 * ReportTest's Fill and Policy, then runs a report and reads the first row of its named result
 * table.
 */
#region NameSpaces
using System.Data;
using System.Threading.Tasks;

using Xunit;

using Bralerio.Shared.Report;
#endregion

namespace Bralerio.AppServices.BusinessLogic.VMGold.MI.Tests
{
    /// <summary>
    /// The unpaid premiums of LapsePolicyStatementBL and PremiumOutstandingBL
    /// </summary>
    public class UnpaidPremiumTests : ReportTest
    {
        /// <summary>
        /// For M, lapsed expects 24 monthly instalments up to the premium end, and outstanding
        /// expects 12 up to 2025-03-31; S counts one in both.
        /// </summary>
        [Theory(Timeout = 60000)]
        [InlineData("Y", 2, 1)]
        [InlineData("H", 4, 2)]
        [InlineData("Q", 8, 4)]
        [InlineData("M", 24, 12)]
        [InlineData("S", 1, 1)]
        public async Task EachPaymentModeCountsItsInstalments(string paymMode, int lapsed, int outstanding)
        {
            //Both unpaid since 2024-04-01, premiums ending 2026-04-01; outstanding counts those due by 2025-03-31
            Fill(Policy(1, paymMode, "2024-04-01", "L", premEnd: "2026-04-01"), Policy(2, paymMode, "2024-04-01", premEnd: "2026-04-01"));

            //A run that never ends fails at the timeout
            DataRow lapsedRow = await Task.Run(() => Run(new LapsePolicyStatementBL(dataLib).ProcessData).Tables["RELapsePolicyData"].Rows[0]);
            DataRow outstandingRow = await Task.Run(() => Run(new PremiumOutstandingBL(dataLib).ProcessData).Tables["REPremOutstandingData"].Rows[0]);

            // Joining count and total into one string shows both on failure; for H the expected
            // value is "4:4000".
            Assert.Equal(lapsed + ":" + lapsed * 1000, lapsedRow["UnpaidPrems"] + ":" + lapsedRow["TotalPremium"]);
            Assert.Equal(outstanding + ":" + outstanding * 1000, outstandingRow["UnpaidPrems"] + ":" + outstandingRow["TotalPremium"]);
        }

        [Fact]
        public void PremiumOutstandingWithoutItsPeriodThrows()
        {
            Fill(Policy(1, "M", "2024-10-01"));

            // Empty ProcessParameters carry no period, so the run must throw the application's own
            // Exception type.
            Assert.Throws<Bralerio.AppServices.Exception.Exception>(() => new PremiumOutstandingBL(dataLib).ProcessData(new ProcessParameters()));
        }
    }
}
