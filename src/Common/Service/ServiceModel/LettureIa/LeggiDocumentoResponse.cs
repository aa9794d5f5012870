using System;
using Common.Service.ServiceHelper;

namespace Common.Service.ServiceModel.LettureIa
{
    [Serializable]
    public class LeggiDocumentoIaResponse : ResponseModel
    {
        /// <summary>True se la lettura è riuscita; se no, "Motivo" dice perché.</summary>
        public bool Esito { get; set; }

        public string Motivo { get; set; }

        /// <summary>Quanto letto — presente solo se l'esito e' positivo.</summary>
        public DocumentoLettoIa Documento { get; set; }

        public string Modello { get; set; }
        public int Pagine { get; set; }

        public double SecondiServizio { get; set; }
        public double SecondiTotali { get; set; }
        public double CostoEuro { get; set; }

        /// <summary>Il saldo dopo la lettura.</summary>
        public double Saldo { get; set; }

        public double LimiteNegativo { get; set; }

        /// <summary>ID della riga nello storico.</summary>
        public long IdLettura { get; set; }

        public LeggiDocumentoIaResponse() : base(true) { }
        public LeggiDocumentoIaResponse(Exception ex, int code) : base(ex, code) { }
    }
}
