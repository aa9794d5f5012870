namespace Common.Enum
{
    /// <summary>How a bill is split: by rows or by amount.</summary>
    public enum SplitType
    {
        Rows,
        Amount
    }
}
