using Common.Model;
using Common.Service.ServiceHelper;
using ServiceStack;
using System;

namespace Common.Service.ServiceModel.LettureIa {
	/// <summary>
	/// Prepara la proposta di riordino o di promozione, che l'assistente legge a voce
	/// e poi esegue.
	/// </summary>
	[Serializable]
    public class PreparaPropostaIaRequest : IReturn<PreparaPropostaIaResponse> {
        public AnalisiIaModel Analisi { get; set; }
    }

    [Serializable]
    public class PreparaPropostaIaResponse : ResponseModel {
        public OrderModel[] Ordini { get; set; }

        public SellPromoModel Promozione { get; set; }

        /// <summary>
        /// Perche' la proposta non c'e': e' la domanda che l'assistente deve fare.
        /// </summary>
        public string Problema { get; set; }

        public PreparaPropostaIaResponse() : base(true) {
        }

        public PreparaPropostaIaResponse(Exception ex, int code) : base(ex, code) {
        }
    }
}
