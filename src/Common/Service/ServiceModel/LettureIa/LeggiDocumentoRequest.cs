using System;
using ServiceStack;

namespace Common.Service.ServiceModel.LettureIa
{
    /// <summary>
    /// Richiesta di lettura di un documento da parte dell'agente. Le pagine arrivano come array di byte.
    /// </summary>
    [Serializable]
    public class LeggiDocumentoIaRequest : IReturn<LeggiDocumentoIaResponse>
    {
        public Guid IdOperazione { get; set; }

        /// <summary>Il tipo di documento da leggere.</summary>
        public string Contesto { get; set; }

        /// <summary>Chi ha aperto il file, per lo storico.</summary>
        public string Utente { get; set; }

        public PaginaIa[] Pagine { get; set; }

        public LeggiDocumentoIaRequest() { }
    }
}
