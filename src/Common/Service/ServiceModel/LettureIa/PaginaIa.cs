using System;

namespace Common.Service.ServiceModel.LettureIa
{
    /// <summary>Una pagina del documento da leggere.</summary>
    [Serializable]
    public class PaginaIa
    {
        public string NomeFile { get; set; }

        public string MediaType { get; set; }

        /// <summary>I byte della pagina.</summary>
        public byte[] Dati { get; set; }

        public PaginaIa() { }
    }
}
