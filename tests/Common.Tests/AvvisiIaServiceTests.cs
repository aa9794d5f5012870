using System;
using System.IO;
using System.Linq;
using Common.Helper;
using Common.Service.ServiceModel.Avvisi;
using Common.Service.ServiceModel.LettureIa;
using NerpLabels._Labels;
using NPOI.XSSF.UserModel;
using Server;
using Xunit;

namespace Common.Tests
{
    using Service = Client.Services.Service;

    public class AvvisiIaServiceTests : IDisposable
    {
        /// <summary>
        /// Started when the instance is built and stopped in Dispose, so its lifetime is one test.
        /// </summary>
        readonly ErpServer _server = StandIn.Start();
        readonly Service _service;

        public AvvisiIaServiceTests() => _service = new Service(_server.Url);

        public void Dispose() => _server.Dispose();

        /// <summary>
        /// Reads the alerts again and picks the one alert of the given type. Single throws when the
        /// answer holds none or more than one of that type, which fails the test.
        /// </summary>
        AvvisoModel avviso(TipoAvviso tipo) => _service.GetAvvisi(true, false, out _).Avvisi.Single(s => s.Tipo == tipo);

        [Fact]
        public void AvvisiMostratiLettiERimandati()
        {
            Assert.True(_service.GetAvvisi(true, true, out string problema).Avvisi.All(a => a.DaMostrare));
            Assert.Null(problema);

            // Three ways of putting an alert aside, each on a different type, so each effect can
            // be checked on its own below.
            _service.AvvisiMostrati(new[] { TipoAvviso.Scaduti });
            Assert.Null(_service.SegnaAvvisiLetti(new[] { TipoAvviso.Pagamenti }));
            Assert.Null(_service.RimandaAvviso(TipoAvviso.LottiCritici, true));

            Assert.False(avviso(TipoAvviso.Scaduti).DaMostrare);
            Assert.True(avviso(TipoAvviso.Pagamenti).Letto);
            // Postponing with true is expected to move the alert to the start of tomorrow in local
            // time. The stored value is converted with ToLocalTime before comparing.
            Assert.Equal(DateTime.Today.AddDays(1), avviso(TipoAvviso.LottiCritici).RimandatoFino.Value.ToLocalTime());
            Assert.False(avviso(TipoAvviso.LottiCritici).DaMostrare);
            // An alert that no call touched is still to be shown, so each call above acts only on
            // the types it names.
            Assert.True(avviso(TipoAvviso.CreditoIa).DaMostrare);
        }

        [Fact]
        public void ImpostazioniSalvateERipetizioneDeiCritici()
        {
            // Saving returns null on success, and the saved values are then read back with the
            // same service.
            Assert.Null(_service.SalvaImpostazioniAvvisi(new ImpostazioniAvvisiModel { LottiCritici = 5, RipetiCriticiOre = 4 }));
            ImpostazioniAvvisiResponse lette = _service.GetImpostazioniAvvisi(out string problema);

            Assert.Null(problema);
            Assert.True(lette.Disponibili);
            Assert.Equal((5, 4), (lette.Impostazioni.LottiCritici.Value, lette.Impostazioni.RipetiCriticiOre.Value));
            _service.RimandaAvviso(TipoAvviso.CreditoIa, false);
            // With repeats every 4 hours saved above, postponing with false is expected to land
            // about four hours from now. The window starts at 3.9 hours because the date was
            // computed slightly before DateTime.Now is read here.
            Assert.InRange(avviso(TipoAvviso.CreditoIa).RimandatoFino.Value.ToLocalTime(), DateTime.Now.AddHours(3.9), DateTime.Now.AddHours(4));
        }

        [Fact]
        public void LettureIaDelPeriodoEDelContesto()
        {
            // With this period and context only reading 1 comes back, while with no filters all
            // three readings come back.
            Assert.Equal(new long[] { 1 }, _service.GetLettureIa(new DateTime(2026, 11, 1), new DateTime(2026, 11, 30), "ddt", out _).Select(s => s.ID));
            Assert.Equal(3, _service.GetLettureIa(null, null, null, out _).Length);
        }

        [Fact]
        public void AssistenteRispondeEConservaLeDomande()
        {
            var id = Guid.NewGuid();
            // The first question names sales in upper case and is expected to be answered. The
            // second matches nothing and is expected to be refused with a reason.
            ChiediAssistenteIaResponse risposta = _service.ChiediAssistenteIa(new ChiediAssistenteIaRequest { IdOperazione = id, Domanda = "Come sono andate le VENDITE a novembre?" });
            ChiediAssistenteIaResponse ignota = _service.ChiediAssistenteIa(new ChiediAssistenteIaRequest { IdOperazione = Guid.NewGuid(), Domanda = "Che tempo fa?" });

            Assert.True(risposta.Esito);
            Assert.StartsWith("A novembre hai venduto", risposta.Risposta);
            // Saldo is a double, compared to six decimal places.
            Assert.Equal(9.96, risposta.Saldo, 6);
            Assert.False(ignota.Esito);
            Assert.NotNull(ignota.Motivo);
            // Both questions are kept with their outcome, in the order they were asked.
            Assert.Equal(new[] { true, false }, _service.GetDomandeAssistenteIa(DateTime.Today, null, out _).Select(s => s.Success));
            // Details are looked up by the operation ID sent with the first question. The analysis
            // it made names the tool that was used.
            DettaglioDomandaAssistenteIa dettaglio = Assert.Single(_service.GetDettagliDomandeAssistenteIa(new[] { id }, out _));
            Assert.Equal("vendite", dettaglio.AnalisiFatte[0].Strumento);
        }

        [Fact]
        public void AnalisiEsportateInExcel()
        {
            var analisi = new AnalisiIaModel { Numero = 1, Strumento = "vendite", Titolo = "Vendite di novembre" };
            // The exported tables are written as xlsx and opened again with NPOI. Row 0 of the
            // first sheet holds the title, and the cell at row 4, column 2 is expected to hold the
            // number 1200.5.
            TabellaIa[] tabelle = _service.EsportaAnalisiIa(new[] { analisi }, out string problema);
            byte[] xlsx = FileAssistenteIa.Contenuto(new FileIa { Nome = "Vendite", Formato = FileAssistenteIa.Excel }, tabelle);

            Assert.Null(problema);
            using (var wb = new XSSFWorkbook(new MemoryStream(xlsx)))
                Assert.Equal(("Vendite di novembre", 1200.5), (wb.GetSheetAt(0).GetRow(0).GetCell(0).StringCellValue, wb.GetSheetAt(0).GetRow(4).GetCell(2).NumericCellValue));
        }

        [Fact]
        public void PropostaDiRiordinoEStrumentoIgnoto()
        {
            // A known tool gives a proposal with one order. An unknown tool gives null and a
            // problem that names it, and export answers the same way.
            Assert.Single(_service.PreparaPropostaIa(new AnalisiIaModel { Strumento = "riordino" }, out _).Ordini);
            Assert.Null(_service.PreparaPropostaIa(new AnalisiIaModel { Strumento = "meteo" }, out string problema));
            Assert.Contains("meteo", problema);
            Assert.Null(_service.EsportaAnalisiIa(new[] { new AnalisiIaModel { Strumento = "meteo" } }, out problema));
            Assert.Contains("meteo", problema);
        }

        [Fact]
        public void UnServerSenzaAvvisi()
        {
            using (var vecchio = StandIn.Start(nameof(GetAvvisiRequest), nameof(GetImpostazioniAvvisiRequest), nameof(SalvaImpostazioniAvvisiRequest), nameof(SegnaAvvisiLettiRequest)))
            {
                var service = new Service(vecchio.Url);
                Assert.Null(service.GetAvvisi(true, false, out string problema));
                Assert.Null(problema);
                service.GetImpostazioniAvvisi(out problema);
                Assert.Equal(Labels.AlertsServerNotUpdated, problema);
                Assert.Equal(Labels.AlertsServerNotUpdated, service.SalvaImpostazioniAvvisi(new ImpostazioniAvvisiModel()));
                Assert.Equal(Labels.AlertsServerNotUpdated, service.SegnaAvvisiLetti(new[] { TipoAvviso.Promo }));
            }
        }

        [Fact]
        public void UnServerSenzaIaOSenzaNessuno()
        {
            // The same check for the AI requests: readings, the assistant and export each report
            // the AI not-updated label, the assistant through its Motivo.
            using (var vecchio = StandIn.Start(nameof(GetLettureIaRequest), nameof(ChiediAssistenteIaRequest), nameof(EsportaAnalisiIaRequest)))
            {
                var service = new Service(vecchio.Url);
                Assert.Null(service.GetLettureIa(null, null, null, out string problema));
                Assert.Equal(Labels.IaServerNotUpdated, problema);
                Assert.Equal(Labels.IaServerNotUpdated, service.ChiediAssistenteIa(new ChiediAssistenteIaRequest { Domanda = "vendite" }).Motivo);
                service.EsportaAnalisiIa(new AnalisiIaModel[0], out problema);
                Assert.Equal(Labels.IaServerNotUpdated, problema);
            }
            // FreeUrl gives an address with no server behind it. The assistant call is expected to
            // return a failed answer with a non-empty reason, not to throw.
            ChiediAssistenteIaResponse senzaServer = new Service(StandIn.FreeUrl()).ChiediAssistenteIa(new ChiediAssistenteIaRequest { Domanda = "vendite" });
            Assert.False(senzaServer.Esito);
            Assert.False(string.IsNullOrEmpty(senzaServer.Motivo));
        }
    }
}
