namespace Common.Enum
{
    /// <summary>The status of a restaurant order's row.</summary>
    public enum RestaurantOrderRowStatus
    {
    }
}
