namespace CallaLio.Views.Cashier
{
    /// <summary>Raised when a pending withdrawal was cancelled, so the withdraw tab reloads.</summary>
    public delegate void RefreshWithdrawTabDelegate();
}
