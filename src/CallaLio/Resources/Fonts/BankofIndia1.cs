namespace CallaLio.Resources.Fonts
{
    /// <summary>The font family of the Bank of India's name.</summary>
    public static class BankofIndia1
    {
        public const string BankofIndia = "BankofIndia";
    }
}
