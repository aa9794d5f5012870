/*
 * Admin listing of past document readings. The request takes an optional Dal–Al range and a
 * Contesto filter, and the response returns LetturaIaModel rows with a Problema text beside the
 * ResponseModel status. Each row records who read what, the outcome, header data of the document,
 * timing, cost and the balance afterwards.
 */
using System;
using ServiceStack;

namespace Common.Service.ServiceModel.LettureIa
{
    /// <summary>Le letture lette con l'IA, per la vista dell'amministratore.</summary>
    [Serializable]
    public class GetLettureIaRequest : IReturn<GetLettureIaResponse>
    {
        public DateTime? Dal { get; set; }
        public DateTime? Al { get; set; }

        /// <summary>Filtra per tipo di lettura.</summary>
        public string Contesto { get; set; }

        public GetLettureIaRequest() { }
    }

    /// <summary>Una riga dello storico delle letture.</summary>
    [Serializable]
    public class LetturaIaModel
    {
        public long ID { get; set; }

        public DateTime ReadingDate { get; set; }

        public string UserName { get; set; }

        public string Context { get; set; }

        /// <summary>
        /// Files is a single string and Pages a plain count, unlike the PaginaIa array sent with a
        /// reading.
        /// </summary>
        public string Files { get; set; }
        public int Pages { get; set; }

        public bool Success { get; set; }
        public string Message { get; set; }

        public string DocumentType { get; set; }
        public string SupplierName { get; set; }
        public string SupplierVat { get; set; }
        public string DocumentNumber { get; set; }
        /// <summary>
        /// DocumentDate is a string, not a DateTime, so no date parsing applies to it here.
        /// </summary>
        public string DocumentDate { get; set; }
        public int Lines { get; set; }

        public string Model { get; set; }

        /// <summary>
        /// ServiceSeconds and BalanceAfter may be null. TotalSeconds and CostEur always hold a
        /// value, which is zero when unset.
        /// </summary>
        public decimal? ServiceSeconds { get; set; }
        public decimal TotalSeconds { get; set; }
        public decimal CostEur { get; set; }

        /// <summary>Il saldo dopo la lettura.</summary>
        public decimal? BalanceAfter { get; set; }

        public Guid OperationId { get; set; }

        public LetturaIaModel() { }
    }

    [Serializable]
    public class GetLettureIaResponse : Common.Service.ServiceHelper.ResponseModel
    {
        public LetturaIaModel[] Letture { get; set; }
        public string Problema { get; set; }

        public GetLettureIaResponse() : base(true) { }
        public GetLettureIaResponse(Exception ex, int code) : base(ex, code) { }
    }
}
