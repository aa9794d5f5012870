// Stand-in for the ERP server (see README.md): what no request of this code stores, read from a JSON file.
using System.Collections.Generic;
using System.IO;
using Common.Model;
using Common.Service.ServiceModel.Avvisi;
using Common.Service.ServiceModel.LettureIa;
using ServiceStack.Text;

namespace Server
{
    public class Seed
    {
        public List<AvvisoModel> Avvisi { get; set; } = new List<AvvisoModel>();

        public List<LetturaIaModel> LettureIa { get; set; } = new List<LetturaIaModel>();

        public List<ItemValueLeadgerEntryModel> ItemValueLeadgerEntries { get; set; } = new List<ItemValueLeadgerEntryModel>();

        /// <summary>The AI balance before the first question.</summary>
        public double SaldoIa { get; set; }

        /// <summary>The assistant's answers by a keyword of the question.</summary>
        public Dictionary<string, ChiediAssistenteIaResponse> Risposte { get; set; } = new Dictionary<string, ChiediAssistenteIaResponse>();

        /// <summary>The analyses' tables by tool (Strumento).</summary>
        public Dictionary<string, TabellaIa> Tabelle { get; set; } = new Dictionary<string, TabellaIa>();

        /// <summary>The reorder (Ordini) or promotion (Promozione) proposals by tool (Strumento).</summary>
        public Dictionary<string, PreparaPropostaIaResponse> Proposte { get; set; } = new Dictionary<string, PreparaPropostaIaResponse>();

        public static Seed Load(string path)
        {
            return JsonSerializer.DeserializeFromString<Seed>(File.ReadAllText(path));
        }
    }
}
