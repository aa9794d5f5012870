using Common.Service.ServiceHelper;
using ServiceStack;
using System;

namespace Common.Service.ServiceModel.LettureIa {
	/// <summary>
	/// Esegue le analisi e le restituisce come tabelle, per il file da scaricare.
	/// </summary>
	[Serializable]
    public class EsportaAnalisiIaRequest : IReturn<EsportaAnalisiIaResponse> {
        public AnalisiIaModel[] Analisi { get; set; }
    }

    [Serializable]
    public class EsportaAnalisiIaResponse : ResponseModel {
        public TabellaIa[] Tabelle { get; set; }

        /// <summary>
        /// Perche' il file non c'e'. Messaggio da leggere a voce, non un errore.
        /// </summary>
        public string Problema { get; set; }

        public EsportaAnalisiIaResponse() : base(true) {
        }

        public EsportaAnalisiIaResponse(Exception ex, int code) : base(ex, code) {
        }
    }
}
