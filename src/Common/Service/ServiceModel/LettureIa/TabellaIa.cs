using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Common.Service.ServiceModel.LettureIa {
	/// <summary>
	/// Il risultato di un'analisi, pronto per essere mostrato: testo (per l'assistente)
	/// o una tabella (per lo schermo e per il file di esportazione).
	/// </summary>
	[Serializable]
    public class TabellaIa {
        public string Titolo { get; set; }

        public string[] Colonne { get; set; }

        public List<string[]> Righe { get; set; } = new List<string[]>();

        public string[] Totale { get; set; }

        public int RigheTotali { get; set; }

        public List<string> Note { get; set; } = new List<string>();

        public string Errore { get; set; }

		/// <summary>
		/// Il risultato come testo, per l'assistente.
		/// </summary>
		public string Testo() {
            if (Errore != null) {
                return Errore;
            }

            var res = new StringBuilder();
            res.Append(Titolo).Append('\n');

            if (RigheTotali == 0) {
                res.Append("Nessun dato trovato.\n");
            }
            else {
                if (Righe.Count < RigheTotali) {
                    res.Append(string.Format("Righe mostrate: {0} di {1}.\n", Righe.Count, RigheTotali));
                }

                res.Append(string.Join(" | ", Colonne)).Append('\n');
                foreach (string[] r in Righe) {
                    res.Append(string.Join(" | ", r)).Append('\n');
                }

                if (Totale != null) {
                    res.Append(string.Join(" | ", Totale)).Append('\n');
                }
            }

            foreach (string n in Note) {
                res.Append("Nota: ").Append(n).Append('\n');
            }

            return res.ToString().TrimEnd();
        }

		/// <summary>
		/// La stessa tabella tenendo solo le colonne chieste: nell'ordine chiesto, senza
		/// distinguere maiuscole e minuscole. Senza colonne, o se non ce ne e' nessuna
		/// riconosciuta, la tabella resta com'e'.
		/// </summary>
		public TabellaIa ConColonne(string[] colonne) {
            string[] chieste = (colonne ?? new string[0])
                .Where(w => !string.IsNullOrWhiteSpace(w))
                .Select(s => s.Trim())
                .ToArray();

            if (chieste.Length == 0 || Colonne == null) {
                return this;
            }

            int[] tenute = chieste
                .Select(a => Array.FindIndex(Colonne, c => string.Equals(a, c, StringComparison.OrdinalIgnoreCase)))
                .Where(i => i >= 0).Distinct().ToArray();

            if (tenute.Length == 0) {
                return this;
            }

            System.Func<string[], string[]> tieni = r => r == null
                ? null
                : tenute.Select(i => i < r.Length ? r[i] : "").ToArray();

            return new TabellaIa {
                Titolo = Titolo,
                Colonne = tieni(Colonne),
                Righe = Righe.Select(tieni).ToList(),
                Totale = tieni(Totale),
                RigheTotali = RigheTotali,
                Note = Note,
                Errore = Errore
            };
        }
    }
}
