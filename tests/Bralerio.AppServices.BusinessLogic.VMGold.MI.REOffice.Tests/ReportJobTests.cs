/*
 * Runs each report class once, the way a caller does, after loading test rows into the database.
 * Each run covers 2024-04-01 to 2025-03-31 through Run, which also checks the single MainReport
 * member. Assertions compare PoliKey-ordered column strings built by Column.
 */
#region NameSpaces
using System.Data;

using Xunit;

using Bralerio.Shared.Report;
#endregion

namespace Bralerio.AppServices.BusinessLogic.VMGold.MI.Tests
{
    /// <summary>
    /// One test a report, run as a caller runs it
    /// </summary>
    public class ReportJobTests : ReportTest
    {
        [Fact]
        public void AnnuityStatementListsTheAnnuitiesOfThePeriod()
        {
            // The 2025-04-01 annuity falls after the period end, so it is excluded.
            Fill(Policy(1), Policy(2),
                "INSERT INTO \"Annuity\" VALUES (1, '2024-05-01', 700), (2, '2024-06-01', 900), (2, '2025-04-01', 900); ");

            DataTable table = Run(new AnnuityStatementBL(dataLib).ProcessData).Tables[0];

            Assert.Equal("1:700.00,2:900.00", Column(table, "AnnuAmount"));
            // Rows are sorted by AnnuDate, so the second row is policy 2's annuity of 2024-06-01.
            Assert.Equal("P2", table.Rows[1]["PoliNo"]);
        }

        [Fact]
        public void CommissionPayableRatesEachDepositByItsRule()
        {
            // Policy 3's group 99 matches no rule. Its 2025-04-01 deposit falls outside the
            // period, so only one row remains for policy 3.
            Fill(Policy(1), Policy(2), Policy(3, group: 99), Deposit(1), Deposit(2, tranType: "T"), Deposit(3), Deposit(3, "2025-04-01"), Rule(5));

            DataTable table = Run(new CommissionPayableStmtBL(dataLib).ProcessData).Tables[0];

            // The top-up deposit gets TopUpRate (5+100=105). Both amounts equal annual premium
            // 12000 at the rate: 12000×5%=600 and 12000×105%=12600. The unrated deposit stays
            // empty and unprocessed.
            Assert.Equal("1:5.00,2:105.00,3:", Column(table, "CommRate"));
            Assert.Equal("1:600.0000,2:12600.0000,3:", Column(table, "CommAmount"));
            Assert.Equal("1:1,2:1,3:0", Column(table, "IsProcessed"));
        }

        [Fact]
        public void LapsedPolicyStatementCountsAndTotalsTheUnpaidPremiums()
        {
            // Policies 1 and 2 lapsed within the period. Policy 3 is in force, and policy 4 is due
            // after the period.
            Fill(Policy(1, "Q", "2024-07-01", "L", premEnd: "2025-07-01"), Policy(2, "Q", "2024-07-01", "L", "GI", premEnd: "2025-07-01"),
                Policy(3, "Q", "2024-07-01"), Policy(4, "Q", "2025-07-01", "L"));

            DataTable table = Run(new LapsePolicyStatementBL(dataLib).ProcessData).Tables["RELapsePolicyData"];

            // Quarterly schedules from 2024-04-01 give 2024-07-01, 2024-10-01, 2025-01-01 and
            // 2025-04-01 before 2025-07-01, so there are 4. The GI policy keeps the count, but its
            // total is expected to be 0.
            Assert.Equal("1:4,2:4", Column(table, "UnpaidPrems"));
            Assert.Equal("1:4000,2:0", Column(table, "TotalPremium"));
        }

        [Fact]
        public void PolicyRegisterListsThePoliciesCommencedInThePeriod()
        {
            // Policy 2 started on the last day, which BETWEEN includes. Policy 3 started the day
            // before the period.
            Fill(Policy(1), Policy(2, prodID: 2, commDate: "2025-03-31"), Policy(3, commDate: "2024-03-31"));

            DataTable table = Run(new PolicyRegisterBL(dataLib).ProcessData).Tables[0];

            Assert.Equal("1:Endowment,2:Annuity", Column(table, "ProdName"));
        }

        [Fact]
        public void PremiumDepositRegisterListsTheDepositsOfThePeriod()
        {
            Fill(Policy(1), Policy(2), Deposit(1), Deposit(2, "2024-09-01", "T"), Deposit(2, "2025-04-01"));

            DataTable table = Run(new PremiumDepositRegisterBL(dataLib).ProcessData).Tables[0];

            Assert.Equal("1:P,2:T", Column(table, "TranType"));
            // Ordered by payment date, the second row is policy 2's deposit of 2024-09-01.
            Assert.Equal("Holder 2", table.Rows[1]["HolderName"]);
        }

        [Fact]
        public void PremiumDueListsTheInstalmentsOfInForcePolicies()
        {
            Fill(Policy(1), Policy(2, "H"), Policy(3, status: "L"));

            //Default constructor: the DAL takes its connection from BRALERIO_CONNECTION_STRING
            DataTable table = Run(new PremiumDueBL().ProcessData).Tables[0];

            // The lapsed policy 3 is excluded. The yearly policy 1 has one instalment in the
            // period (2024-04-01), and the half-yearly policy 2 has two (2024-04-01 and
            // 2024-10-01).
            Assert.Equal("1:Y,2:H,2:H", Column(table, "PaymMode"));
        }

        [Fact]
        public void PremiumOutstandingCountsTheUnpaidPremiumsOfThePeriod()
        {
            Fill(Policy(1, "M", "2024-10-01"), Policy(2, "M", "2024-01-01"), Policy(3, "M", "2024-10-01", "L"), Policy(4, "M", "2025-04-01"));

            // Two tables come back, so the table is looked up by name.
            DataTable table = Run(new PremiumOutstandingBL(dataLib).ProcessData).Tables["REPremOutstandingData"];

            // Policy 1 owes monthly instalments from October through March, 6 at 1000 each. Policy
            // 2 is listed but is expected to show 0. The lapsed policy 3 and policy 4, due after
            // the period, are filtered out.
            Assert.Equal("1:6,2:0", Column(table, "UnpaidPrems"));
            Assert.Equal("1:6000,2:0", Column(table, "TotalPremium"));
        }
    }
}
