using System;
using ServiceStack;

namespace Common.Service.ServiceModel.LettureIa
{
    /// <summary>
    /// Manda una domanda all'Assistente e legge la risposta, insieme allo storico delle domande precedenti.
    /// </summary>
    [Serializable]
    public class ChiediAssistenteIaRequest : IReturn<ChiediAssistenteIaResponse>
    {
        public Guid IdOperazione { get; set; }

        public string Domanda { get; set; }

        /// <summary>Le domande precedenti della chat.</summary>
        public TurnoAssistenteIa[] Storico { get; set; }

        public ChiediAssistenteIaRequest() { }
    }

    /// <summary>Una domanda precedente e la risposta data.</summary>
    [Serializable]
    public class TurnoAssistenteIa
    {
        public string Domanda { get; set; }
        public string Risposta { get; set; }

        public TurnoAssistenteIa() { }
    }
}
