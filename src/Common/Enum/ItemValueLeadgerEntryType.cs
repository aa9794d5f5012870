namespace Common.Enum
{
    /// <summary>The kinds of item value ledger entry.</summary>
    public enum ItemValueLeadgerEntryType
    {
        PositiveAdjust,
        NegativeAdjust,
        Buy,
        Sell,
        BuyReturned,
        SellReturned,
        SellReversal
    }
}
