namespace Common.Service.ServiceModel.Avvisi
{
    /// <summary>I tipi di avviso del Centro Avvisi.</summary>
    public enum TipoAvviso
    {
        LottiCritici,
        LottiImportanti,
        Scaduti,
        Pagamenti,
        Promo,
        CreditoIa,
        Casi
    }
}
