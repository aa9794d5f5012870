namespace Common.Service.ServiceModel.Avvisi
{
    /// <summary>Quanto è urgente un avviso.</summary>
    public enum LivelloAvviso
    {
        Critico,
        Importante,
        Informativo
    }
}
