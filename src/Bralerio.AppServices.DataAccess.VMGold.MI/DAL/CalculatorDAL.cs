#region NameSpaces
using System;
using System.Data;

using Bralerio.Shared.DataAccess;
using Bralerio.Shared.Report;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MI;
#endregion

namespace Bralerio.AppServices.DataAccess.DAL.VMGold.MI
{
    /// <summary>
    /// Data Access Layer for the common calculations
    /// Description				: Calculations that read the product's rules from the database
    /// </summary>
    public class CalculatorDAL : ICalculatorDAL
    {
        /// <summary>
        /// The age basis is expected to be 'L' or 'N'. Any other value counts as 'L', because only
        /// "N" is tested below.
        /// </summary>
        private const string AgeBasisQuery = "SELECT \"AgeBasis\" FROM \"Product\" WHERE \"ProdID\" = @ProdID";

        private DataLib dataLibrary = null;

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dataLib">Data Library</param>
        public CalculatorDAL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        #endregion

        #region PublicMethods

        /// <summary>
        /// Age on a date: completed years when the product's age basis is 'L' (last birthday); one more when it is 'N'
        /// (nearer birthday) and six months or more have passed since the last birthday, or when isNextBirthday is true
        /// </summary>
        /// <param name="prodID">Product whose age basis applies</param>
        /// <param name="isNextBirthday">True for the age next birthday</param>
        /// <param name="asOnDate">Date of the age</param>
        /// <param name="birthDate">Date of birth</param>
        /// <returns>Age in years</returns>
        public int GetAge(int prodID, bool isNextBirthday, DateTime asOnDate, DateTime birthDate)
        {
            ProcessParameters parameters = null;
            DataSet productSet = null;
            string ageBasis = "";
            int age = 0;

            try
            {
                parameters = new ProcessParameters();
                parameters.Add(new ProcessParameter("ProdID", prodID));
                productSet = dataLibrary.ExecuteDataSet(AgeBasisQuery, parameters, "Product");
                // A missing product makes Rows[0] throw; the error is wrapped below. Trim so a
                // padded "N " still matches.
                ageBasis = productSet.Tables["Product"].Rows[0]["AgeBasis"].ToString().Trim();

                // Completed years. Example: as on 2024-09-01 with birth 1980-12-10, this gives 44,
                // then 43 because the 2024-12-10 birthday has not come. A 29 February birth date
                // moves to 28 February in other years.
                age = asOnDate.Year - birthDate.Year;
                if (birthDate.AddYears(age) > asOnDate)
                {
                    age--;
                }

                // Basis 'N', birth 1980-01-10: 2024-01-10 plus 6 months is 2024-07-10, which is on
                // or before 2024-09-01, so 44 becomes 45. isNextBirthday adds one whatever the
                // basis.
                if (isNextBirthday || (ageBasis == "N" && birthDate.AddYears(age).AddMonths(6) <= asOnDate))
                {
                    age++;
                }
            }
            catch (Bralerio.AppServices.Exception.Exception)
            {
                // Application exceptions pass through unchanged, so they are never wrapped twice.
                throw;
            }
            catch (System.Exception ex)
            {
                throw new Bralerio.AppServices.Exception.Exception("SYSTEM EXCEPTION occured in Bralerio.AppServices.DataAccess.DAL.VMGold.MI.CalculatorDAL.GetAge() " + ex.Message, ex);
            }

            return age;
        }

        #endregion
    }
}
