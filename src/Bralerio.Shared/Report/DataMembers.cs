#region NameSpaces
using System.Collections.ObjectModel;
#endregion

namespace Bralerio.Shared.Report
{
    /// <summary>
    /// Collection of DataMember returned by a Business Logic class
    /// </summary>
    public class DataMembers : Collection<DataMember>
    {
    }
}
