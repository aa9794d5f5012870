using System;

namespace Common.Service.ServiceModel.LettureIa {
    /// <summary>
    /// Una delle analisi riconosciute: lo strumento, e i suoi parametri cosi' come
    /// escono da chi li ha letti.
    /// </summary>
    [Serializable]
    public class AnalisiIaModel {
        public int Numero { get; set; }

        public string Strumento { get; set; }

        /// <summary>
        /// I parametri in formato JSON, esattamente come sono stati letti.
        /// </summary>
        public string Parametri { get; set; }

        public string Titolo { get; set; }
    }
}
