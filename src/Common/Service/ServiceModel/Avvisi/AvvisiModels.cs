using System;

namespace Common.Service.ServiceModel.Avvisi
{
    /// <summary>Un avviso del Centro Avvisi.</summary>
    [Serializable]
    public class AvvisoModel
    {
        public TipoAvviso Tipo { get; set; }
        public LivelloAvviso Livello { get; set; }

        public int Numero { get; set; }
        public double Importo { get; set; }
        public int Giorni { get; set; }
        public DateTime? Data { get; set; }

        /// <summary>Un esempio da mostrare.</summary>
        public string Esempio { get; set; }

        // Periodo dell'elenco.
        public DateTime? ElencoDal { get; set; }
        public DateTime? ElencoAl { get; set; }

        // Gli id da mostrare per andare direttamente all'elenco giusto: promozioni, casi di assistenza, codici degli articoli.
        public long[] Promozioni { get; set; }
        public string[] Articoli { get; set; }
        public long[] Casi { get; set; }

        /// <summary>Se rimandato, fino a quando non va mostrato.</summary>
        public DateTime? RimandatoFino { get; set; }
        public bool Letto { get; set; }
        public bool DaMostrare { get; set; }
    }

    /// <summary>Le opzioni del generatore avvisi.</summary>
    [Serializable]
    public class ImpostazioniAvvisiModel
    {
        public int? LottiCritici { get; set; }
        public int? LottiImportanti { get; set; }
        public int? Scaduti { get; set; }
        public int? Pagamenti { get; set; }
        public int? Promo { get; set; }
        public int? RipetiCriticiOre { get; set; }
        public double? CreditoIaSotto { get; set; }
    }
}
