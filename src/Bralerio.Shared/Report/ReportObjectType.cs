namespace Bralerio.Shared.Report
{
    /// <summary>
    /// Kind of object that a DataMember feeds in the report
    /// </summary>
    public enum ReportObjectType
    {
        /// <summary>
        /// The only kind. The tests assert that each member is a Report.
        /// </summary>
        Report
    }
}
