namespace Bralerio.Shared.VMGold.MI
{
    /// <summary>
    /// MI reports of the RE office
    /// </summary>
    public enum REOffice
    {
        AnnuityStatement,
        CommissionPayableStatement,
        LapsedPolicyStatement,
        PolicyRegister,
        PremiumDepositRegister,
        PremiumDue,
        /// <summary>
        /// MIReOfficeDAL also treats any unlisted value as this report.
        /// </summary>
        PremiumOutstandingReport
    }
}
