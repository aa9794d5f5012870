namespace Common.Enum
{
    /// <summary>The formats of the devices' inventory files.</summary>
    public enum DeviceImportType
    {
        /// <summary>
        /// Values run 0 to 5 in this order; reordering shifts them.
        /// </summary>
        Strixus,
        MOVI,
        Generico,
        OASI,
        Sacos,
        BrandOne
    }
}
