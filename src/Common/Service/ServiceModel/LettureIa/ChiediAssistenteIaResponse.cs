using System;
using Common.Service.ServiceHelper;

namespace Common.Service.ServiceModel.LettureIa
{
    [Serializable]
    public class ChiediAssistenteIaResponse : ResponseModel
    {
        /// <summary>True se l'Assistente ha risposto; se no, "Motivo" dice perché.</summary>
        public bool Esito { get; set; }

        public string Motivo { get; set; }

        /// <summary>La risposta — presente solo se l'esito e' positivo.</summary>
        public string Risposta { get; set; }

        /// <summary>Le fonti cui si è attenuto.</summary>
        public string[] Fonti { get; set; }

        public string[] Analisi { get; set; }

        public AnalisiIaModel[] AnalisiFatte { get; set; }

        /// <summary>I grafici scelti.</summary>
        public GraficoIa[] Grafici { get; set; }

        /// <summary>I file generati.</summary>
        public FileIa[] File { get; set; }

        public string Modello { get; set; }

        public double SecondiServizio { get; set; }
        public double SecondiTotali { get; set; }
        public double CostoEuro { get; set; }

        /// <summary>Il saldo dopo il dialogo.</summary>
        public double Saldo { get; set; }

        public double LimiteNegativo { get; set; }

        /// <summary>ID della riga nello storico.</summary>
        public long IdDomanda { get; set; }

        public ChiediAssistenteIaResponse() : base(true) { }
        public ChiediAssistenteIaResponse(Exception ex, int code) : base(ex, code) { }
    }
}
