#region NameSpaces
using System;
#endregion

namespace Bralerio.AppServices.DataAccess.IDAL.VMGold.MI
{
    /// <summary>
    /// Data Access Layer of the common calculations
    /// </summary>
    public interface ICalculatorDAL
    {
        /// <summary>
        /// Age of the life assured on a date, by the product's age basis
        /// </summary>
        /// <param name="prodID">Product whose age basis applies</param>
        /// <param name="isNextBirthday">True for the age next birthday</param>
        /// <param name="asOnDate">Date of the age</param>
        /// <param name="birthDate">Date of birth</param>
        /// <returns>Age in years</returns>
        int GetAge(int prodID, bool isNextBirthday, DateTime asOnDate, DateTime birthDate);
    }
}
