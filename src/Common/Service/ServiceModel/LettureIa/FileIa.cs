using System;

namespace Common.Service.ServiceModel.LettureIa {
    /// <summary>
    /// Un file pronto per il download: il nome, il tipo, e il contenuto.
    /// </summary>
    [Serializable]
    public class FileIa {
        public string Nome { get; set; }

        public string Formato { get; set; }

        public string Testo { get; set; }

        public AnalisiIaModel[] Analisi { get; set; }

        public string[] Colonne { get; set; }
    }
}
