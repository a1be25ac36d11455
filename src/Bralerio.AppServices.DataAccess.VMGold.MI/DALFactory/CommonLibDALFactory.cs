#region NameSpaces
using Bralerio.Shared.DataAccess;
using Bralerio.AppServices.DataAccess.IDAL.VMGold.MI;
using Bralerio.AppServices.DataAccess.DAL.VMGold.MI;
#endregion

namespace Bralerio.AppServices.DataAccess.DALFactory.VMGold.MI
{
    /// <summary>
    /// Data Access Layer Factory for the MI common calculations
    /// </summary>
    public class CommonLibDALFactory
    {
        private DataLib dataLibrary = null;

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dataLib">Data Library; null for the one that BRALERIO_CONNECTION_STRING names</param>
        public CommonLibDALFactory(DataLib dataLib)
        {
            // A null DataLib is replaced here, once, by one that reads BRALERIO_CONNECTION_STRING.
            dataLibrary = dataLib ?? new DataLib();
        }

        #endregion

        #region PublicMethods

        /// <summary>
        /// Returns the calculator's Data Access Layer Object
        /// </summary>
        /// <returns>Returns DAL Object</returns>
        public ICalculatorDAL GetCommonCalculatorDAL()
        {
            // Each call returns a new calculator sharing the factory's DataLib.
            return new CalculatorDAL(dataLibrary);
        }

        #endregion
    }
}
