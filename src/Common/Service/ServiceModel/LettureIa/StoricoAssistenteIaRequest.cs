/*
 * Admin listing of past Assistant questions. The request gives an optional Dal–Al range, and the
 * response returns DomandaAssistenteIaModel rows with a Problema text beside the ResponseModel
 * status.
 */
using System;
using ServiceStack;

namespace Common.Service.ServiceModel.LettureIa
{
    /// <summary>Le domande all'Assistente, per la vista dell'amministratore.</summary>
    [Serializable]
    public class GetDomandeAssistenteIaRequest : IReturn<GetDomandeAssistenteIaResponse>
    {
        /// <summary>
        /// Both bounds are nullable, so either end of the range may be left unset.
        /// </summary>
        public DateTime? Dal { get; set; }
        public DateTime? Al { get; set; }

        public GetDomandeAssistenteIaRequest() { }
    }

    /// <summary>Una riga dello storico delle domande.</summary>
    [Serializable]
    public class DomandaAssistenteIaModel
    {
        public long ID { get; set; }

        public DateTime QuestionDate { get; set; }

        public string UserName { get; set; }

        public string Question { get; set; }
        public string Answer { get; set; }

        public string Sources { get; set; }

        public bool Success { get; set; }
        public string Message { get; set; }

        public string Model { get; set; }

        /// <summary>
        /// ServiceSeconds and BalanceAfter are nullable, while TotalSeconds and CostEur are not and
        /// read zero when unset. All four are decimal here, unlike the double fields of
        /// ChiediAssistenteIaResponse.
        /// </summary>
        public decimal? ServiceSeconds { get; set; }
        public decimal TotalSeconds { get; set; }
        public decimal CostEur { get; set; }

        public decimal? BalanceAfter { get; set; }

        /// <summary>
        /// OperationId is the Guid that GetDettagliDomandeAssistenteIaRequest takes in OperationIds
        /// to fetch a question's analyses, charts and files.
        /// </summary>
        public Guid OperationId { get; set; }

        public DomandaAssistenteIaModel() { }
    }

    [Serializable]
    public class GetDomandeAssistenteIaResponse : Common.Service.ServiceHelper.ResponseModel
    {
        public DomandaAssistenteIaModel[] Domande { get; set; }
        public string Problema { get; set; }

        public GetDomandeAssistenteIaResponse() : base(true) { }
        public GetDomandeAssistenteIaResponse(Exception ex, int code) : base(ex, code) { }
    }
}
