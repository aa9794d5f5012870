using System;
using ServiceStack;

namespace Common.Service.ServiceModel.LettureIa
{
    /// <summary>Le analisi, i grafici e i file registrati con le domande.</summary>
    [Serializable]
    public class GetDettagliDomandeAssistenteIaRequest : IReturn<GetDettagliDomandeAssistenteIaResponse>
    {
        /// <summary>Gli ID delle operazioni da riaprire.</summary>
        public Guid[] OperationIds { get; set; }

        public GetDettagliDomandeAssistenteIaRequest() { }
    }

    /// <summary>Il dettaglio di una domanda.</summary>
    [Serializable]
    public class DettaglioDomandaAssistenteIa
    {
        public Guid OperationId { get; set; }

        public AnalisiIaModel[] AnalisiFatte { get; set; }
        public GraficoIa[] Grafici { get; set; }
        public FileIa[] File { get; set; }

        public DettaglioDomandaAssistenteIa() { }
    }
}
