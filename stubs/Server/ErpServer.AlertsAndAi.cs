// Stand-in for the ERP server (see README.md): alerts and the AI assistant. The real server computes
// alerts from the shop's data and asks an AI service; this one answers from its seed.
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Service.ServiceModel.Avvisi;
using Common.Service.ServiceModel.LettureIa;

namespace Server
{
    public partial class ErpServer
    {
        readonly HashSet<TipoAvviso> _read = new HashSet<TipoAvviso>(), _shown = new HashSet<TipoAvviso>();
        readonly Dictionary<TipoAvviso, DateTime> _postponed = new Dictionary<TipoAvviso, DateTime>();
        ImpostazioniAvvisiModel _settings = new ImpostazioniAvvisiModel();
        readonly List<DomandaAssistenteIaModel> _questions = new List<DomandaAssistenteIaModel>();
        readonly List<DettaglioDomandaAssistenteIa> _details = new List<DettaglioDomandaAssistenteIa>();
        double? _balance;

        void addAlertsAndAi()
        {
            on<GetAvvisiRequest>(r => new GetAvvisiResponse { Avvisi = _seed.Avvisi.Select(alert).ToArray(), Attivi = true, Calcolati = DateTime.Now });
            on<RimandaAvvisoRequest>(r =>
            {
                _postponed[r.Tipo] = r.FinoADomani || !_settings.RipetiCriticiOre.HasValue
                    ? DateTime.Today.AddDays(1) : DateTime.Now.AddHours(_settings.RipetiCriticiOre.Value);
                return new AvvisiResponse();
            });
            on<SegnaAvvisiLettiRequest>(r => { _read.UnionWith(r.Tipi ?? new TipoAvviso[0]); return new AvvisiResponse(); });
            on<AvvisiMostratiRequest>(r => { _shown.UnionWith(r.Tipi ?? new TipoAvviso[0]); return new AvvisiResponse(); });
            on<GetImpostazioniAvvisiRequest>(r => new ImpostazioniAvvisiResponse { Impostazioni = _settings, Disponibili = true });
            on<SalvaImpostazioniAvvisiRequest>(r =>
            {
                _settings = r.Impostazioni ?? new ImpostazioniAvvisiModel();
                return new ImpostazioniAvvisiResponse { Impostazioni = _settings, Disponibili = true };
            });

            on<GetLettureIaRequest>(r => new GetLettureIaResponse
            {
                Letture = _seed.LettureIa.Where(w => inPeriod(w.ReadingDate, r.Dal, r.Al)
                    && (string.IsNullOrEmpty(r.Contesto) || string.Equals(w.Context, r.Contesto, StringComparison.OrdinalIgnoreCase))).ToArray()
            });
            on<ChiediAssistenteIaRequest>(ask);
            on<GetDomandeAssistenteIaRequest>(r => new GetDomandeAssistenteIaResponse { Domande = _questions.Where(w => inPeriod(w.QuestionDate, r.Dal, r.Al)).ToArray() });
            on<GetDettagliDomandeAssistenteIaRequest>(r => new GetDettagliDomandeAssistenteIaResponse
            {
                Dettagli = _details.Where(w => (r.OperationIds ?? new Guid[0]).Contains(w.OperationId)).ToArray()
            });
            on<EsportaAnalisiIaRequest>(r =>
            {
                AnalisiIaModel[] analyses = r.Analisi ?? new AnalisiIaModel[0];
                AnalisiIaModel unknown = analyses.FirstOrDefault(f => !_seed.Tabelle.ContainsKey(f.Strumento ?? ""));
                if (unknown != null) return new EsportaAnalisiIaResponse { Problema = unknownTool(unknown) };
                return new EsportaAnalisiIaResponse
                {
                    Tabelle = analyses.Select(s =>
                    {
                        TabellaIa t = _seed.Tabelle[s.Strumento];
                        return new TabellaIa { Titolo = s.Titolo ?? t.Titolo, Colonne = t.Colonne, Righe = t.Righe, Totale = t.Totale, RigheTotali = t.RigheTotali, Note = t.Note };
                    }).ToArray()
                };
            });
            on<PreparaPropostaIaRequest>(r =>
            {
                if (r.Analisi == null || !_seed.Proposte.TryGetValue(r.Analisi.Strumento ?? "", out PreparaPropostaIaResponse proposal))
                    return new PreparaPropostaIaResponse { Problema = unknownTool(r.Analisi) };
                return new PreparaPropostaIaResponse { Ordini = proposal.Ordini, Promozione = proposal.Promozione };
            });
        }

        AvvisoModel alert(AvvisoModel a)
        {
            a.Letto = _read.Contains(a.Tipo);
            a.RimandatoFino = _postponed.TryGetValue(a.Tipo, out DateTime until) ? until : (DateTime?)null;
            a.DaMostrare = !a.Letto && !_shown.Contains(a.Tipo) && !(a.RimandatoFino > DateTime.Now);
            return a;
        }

        static bool inPeriod(DateTime date, DateTime? from, DateTime? to)
        {
            return (!from.HasValue || date >= from.Value) && (!to.HasValue || date <= to.Value);
        }

        static string unknownTool(AnalisiIaModel a)
        {
            return "Non so ancora fare l'analisi '" + a?.Strumento + "'.";
        }

        /// <summary>The answer whose keyword the question holds, its cost taken off the balance; each question recorded.</summary>
        ChiediAssistenteIaResponse ask(ChiediAssistenteIaRequest r)
        {
            _balance = _balance ?? _seed.SaldoIa;
            var known = _seed.Risposte.FirstOrDefault(f => (r.Domanda ?? "").IndexOf(f.Key, StringComparison.OrdinalIgnoreCase) >= 0).Value;
            var response = new ChiediAssistenteIaResponse { Esito = known != null, Saldo = _balance.Value, IdDomanda = _questions.Count + 1 };
            if (known == null)
            {
                response.Motivo = "Non ho trovato i dati per rispondere a questa domanda.";
            }
            else
            {
                _balance -= known.CostoEuro;
                response.Risposta = known.Risposta;
                response.AnalisiFatte = known.AnalisiFatte;
                response.Grafici = known.Grafici;
                response.File = known.File;
                response.CostoEuro = known.CostoEuro;
                response.Saldo = _balance.Value;
                _details.Add(new DettaglioDomandaAssistenteIa { OperationId = r.IdOperazione, AnalisiFatte = known.AnalisiFatte, Grafici = known.Grafici, File = known.File });
            }
            _questions.Add(new DomandaAssistenteIaModel
            {
                ID = response.IdDomanda,
                QuestionDate = DateTime.Now,
                Question = r.Domanda,
                Answer = response.Risposta,
                Success = response.Esito,
                Message = response.Motivo,
                CostEur = (decimal)response.CostoEuro,
                BalanceAfter = (decimal)response.Saldo,
                OperationId = r.IdOperazione
            });
            return response;
        }
    }
}
