namespace Models.SDC.Fiji
{
    /// <summary>
    /// A signed fiscal invoice: the journal text to print and the address that verifies it.
    /// </summary>
    public class FiscalInvoice
    {
        public string Journal { get; set; }
        public string VerificationUrl { get; set; }
    }
}
