/*
 * Checks which deposits a single commission rule rates, that the newest effective rule wins among
 * several, and the ages CalculatorDAL gives under each product's age basis. Every test starts with
 * Fill, which empties and reloads the shared database.
 */
#region NameSpaces
using System;
using System.Data;

using Xunit;

using Bralerio.AppServices.DataAccess.DALFactory.VMGold.MI;
#endregion

namespace Bralerio.AppServices.BusinessLogic.VMGold.MI.Tests
{
    /// <summary>
    /// The rules by which CommissionPayableStmtBL rates a deposit, and the age that they rest on
    /// </summary>
    public class CommissionRuleTests : ReportTest
    {
        /// <summary>
        /// Deposits paid on commencement (policy year 1) unless said: 1 the plain policy (age 44), 2 insurer and product 2,
        /// larger bounds, monthly, age 24; 3 another sales channel group; 4 single premium; 5 no birth date; 6 policy year 3;
        /// 7 due four days before its first anniversary (policy year 1)
        /// </summary>
        private static readonly string[] policies =
        {
            Policy(1), Deposit(1),
            Policy(2, "M", prodID: 2, term: 20, premTerm: 15, sumAssu: 500000, annuPrem: 50000, birtDate: "'2000-01-01'"), Deposit(2),
            Policy(3, group: 20), Deposit(3),
            Policy(4, "S", premTerm: 1), Deposit(4),
            Policy(5, birtDate: "NULL"), Deposit(5),
            Policy(6), Deposit(6, dueTo: "2026-04-01"),
            Policy(7), Deposit(7, dueTo: "2025-03-28")
        };

        /// <summary>
        /// Each row narrows the rule whose CommRate is 5 through an UPDATE set clause and lists the
        /// PoliKeys it should rate. With no bounds, every policy except 3 (group 20) is rated. A
        /// WEFDate of 2024-04-02 is later than every deposit, all paid 2024-04-01, so none is
        /// rated.
        /// </summary>
        [Theory]
        [InlineData("", "1,2,4,5,6,7")]
        [InlineData("\"IsInsuProd\" = true, \"InsuID\" = 2, \"ProdID\" = 2", "2")]
        [InlineData("\"WEFDate\" = '2024-04-02'", "")]
        [InlineData("\"TermFrom\" = 15, \"TermTo\" = 25", "2")]
        [InlineData("\"PPTFrom\" = 12, \"PPTTo\" = 20", "2")]
        [InlineData("\"SumFrom\" = 200000, \"SumTo\" = 600000", "2")]
        [InlineData("\"AnnuPremFrom\" = 20000, \"AnnuPremTo\" = 60000", "2")]
        [InlineData("\"AgeFrom\" = 18, \"AgeTo\" = 30", "2")]
        [InlineData("\"PoliYearFrom\" = 2", "6")]
        [InlineData("\"PoliYearFrom\" = 1, \"PoliYearTo\" = 1", "1,2,4,5,7")]
        [InlineData("\"PaymMode\" = 'M'", "2")]
        [InlineData("\"PaymMode\" = 'Y', \"PPTFrom\" = 1, \"PPTTo\" = 1", "4")]
        public void RuleAppliesOnlyWithinItsBounds(string bounds, string ratedPolicies)
        {
            Fill(String.Concat(policies) + Rule(5, bounds));

            DataTable table = Run(new CommissionPayableStmtBL(dataLib).ProcessData).Tables[0];

            Assert.Equal(ratedPolicies, String.Join(",", Array.ConvertAll(table.Select("CommRate = 5", "PoliKey"), row => row["PoliKey"])));
            // No deposit may receive any rate other than 5.
            Assert.Empty(table.Select("CommRate <> 5"));
        }

        [Fact]
        public void NewestRuleWins()
        {
            // The rules take effect on 2020-04-01 (5), 2023-04-01 (7) and 2024-05-01 (9). The
            // deposit of 2024-04-01 comes before 9 applies, so 7, the newest effective rule, wins.
            Fill(Policy(1), Deposit(1), Rule(5), Rule(7, "\"WEFDate\" = '2023-04-01'"), Rule(9, "\"WEFDate\" = '2024-05-01'"));

            DataTable table = Run(new CommissionPayableStmtBL(dataLib).ProcessData).Tables[0];

            Assert.Equal("1:7.00", Column(table, "CommRate"));
        }

        /// <summary>
        /// Ages are taken on 2024-09-01. Under product 1 ('L'), a birth on 1980-12-10 gives 44, but
        /// the birthday is still ahead, so 43. Under product 2 ('N'), a birth on 1980-01-10 gives
        /// 44, and 2024-07-10, six months later, has passed, so 45. With isNextBirthday set,
        /// product 1 with 1980-06-10 gives 44+1=45.
        /// </summary>
        [Theory]
        [InlineData(1, false, "1980-01-10", 44)]
        [InlineData(1, false, "1980-12-10", 43)]
        [InlineData(2, false, "1980-01-10", 45)]
        [InlineData(2, false, "1980-06-10", 44)]
        [InlineData(1, true, "1980-06-10", 45)]
        public void AgeFollowsTheProductsAgeBasis(int prodID, bool isNextBirthday, string birthDate, int age)
        {
            // With no statements, Fill still loads products 1 and 2, whose age basis GetAge reads.
            Fill();

            Assert.Equal(age, new CommonLibDALFactory(dataLib).GetCommonCalculatorDAL()
                .GetAge(prodID, isNextBirthday, new DateTime(2024, 9, 1), DateTime.Parse(birthDate)));
        }
    }
}
