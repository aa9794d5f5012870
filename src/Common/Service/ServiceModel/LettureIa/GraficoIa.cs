using System;

namespace Common.Service.ServiceModel.LettureIa {
	/// <summary>
	/// Il risultato di un'analisi, pronto per un grafico al computer.
	/// </summary>
	[Serializable]
    public class GraficoIa {
        public string Titolo { get; set; }

        public string Tipo { get; set; }

        public string[] Etichette { get; set; }

        public SerieGraficoIa[] Serie { get; set; }
    }

    [Serializable]
    public class SerieGraficoIa {
        public string Nome { get; set; }

        public double[] Valori { get; set; }
    }
}
