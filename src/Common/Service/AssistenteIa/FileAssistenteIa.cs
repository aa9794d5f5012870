using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Common.Service.ServiceModel.LettureIa;
using NPOI.OpenXmlFormats.Dml.Chart;
using NPOI.SS.UserModel;
using NPOI.SS.UserModel.Charts;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using Dml = NPOI.OpenXmlFormats.Dml;
using _Labels = NerpLabels._Labels;

namespace Common.Helper
{
    /// <summary>
    /// La risposta esportata come file: il formato («xlsx», «csv», «pdf», «txt») e i
    /// byte del file. Il PDF impagina il resoconto (<see cref="PdfAssistenteIa"/>);
    /// Excel scarica le tabelle riconosciute nella risposta.
    /// </summary>
    public static class FileAssistenteIa
    {
        /// <summary>Foglio Excel (OOXML).</summary>
        public const string Excel = "xlsx";

        /// <summary>
        /// Testo a colonne: separatore «;» e decimali con «,».
        /// </summary>
        public const string Csv = "csv";
        public const string Testo = "txt";

        /// <summary>
        /// Resoconto impaginato (PDF).
        /// </summary>
        public const string Pdf = "pdf";

        /// <summary>Lunghezza massima del nome del file scaricato.</summary>
        const int MaxNome = 60;

        /// <summary>
        /// Larghezza massima di una colonna sul foglio di lavoro, in caratteri.
        /// </summary>
        const int MaxLarghezzaColonna = 50;

        /// <summary>
        /// Riga (da zero) dell'intestazione delle tabelle: sopra stanno titolo e sottotitolo.
        /// </summary>
        const int RigaIntestazione = 3;

        static readonly CultureInfo _punto = CultureInfo.InvariantCulture;
        static readonly CultureInfo _it = CultureInfo.GetCultureInfo("it-IT");

        /// <summary>
        /// Tipi di colonna della griglia Excel: il tipo decide il formato delle celle e
        /// la forma del testo.
        /// </summary>
        internal enum TipoColonna { Testo, Euro, Percentuale, Intero, Numero, Data, EuroIntero }

        /// <summary>
        /// Nomi di colonna da lasciare sempre di testo: codici, lotti e codici a barre
        /// non diventano numeri.
        /// </summary>
        static readonly string[] _sempreTesto = { "Codice", "Lotto", "Barcode" };

        /// <summary>Colonne in euro a due decimali (margini, valori, costi, totali).</summary>
        static readonly string[] _euro = { "Totale", "Imponibile", "Costo", "Margine", "Valore", "Prezzo" };

        /// <summary>Colonne contate, senza decimali né euro (scontrini, documenti, giorni).</summary>
        static readonly string[] _conteggi = { "Scontrini", "Documenti", "Giorni" };

        /// <summary>
        /// Numeri della griglia: punto decimale, senza separatori delle migliaia.
        /// </summary>
        static readonly Regex _numero = new Regex(@"^-?\d+(\.\d+)?$");

        /// <summary>Date in forma ISO (aaaa-mm-gg).</summary>
        static readonly Regex _data = new Regex(@"^\d{4}-\d{2}-\d{2}$");

        /// <summary>
        /// Il nome da dare al download: tolti i caratteri vietati nei nomi di file, senza
        /// un'estensione di troppo e al massimo di 60 caratteri (estensione esclusa).
        /// Se non resta nulla, «dati».
        /// </summary>
        public static string NomeFile(string nome, string formato)
        {
            // Trailing dots are removed along with the characters the platform forbids in file
            // names.
            string pulito = new string((nome ?? "")
                .Where(w => !Path.GetInvalidFileNameChars().Contains(w))
                .ToArray()).Trim().TrimEnd('.');

            string ext = "." + formato;
            // Keeps a name that already ends in the extension from getting it twice. Example:
            // "vendite.xlsx" with xlsx gives "vendite.xlsx". The 60-character cut comes after, and
            // the result is trimmed again.
            if (pulito.EndsWith(ext, StringComparison.OrdinalIgnoreCase))
                pulito = pulito.Substring(0, pulito.Length - ext.Length).Trim();
            if (pulito.Length > MaxNome)
                pulito = pulito.Substring(0, MaxNome).Trim();

            return (pulito == "" ? "dati" : pulito) + ext;
        }

        /// <summary>I byte del file nel formato scelto.</summary>
        /// <param name="f">Formato, nome del file e testo intero della risposta.</param>
        /// <param name="tabelle">
        /// Tutte le tabelle riconosciute nella risposta, dalla prima all'ultima.
        /// </param>
        /// <param name="grafici">
        /// I grafici della risposta: su Excel finiscono in un foglio con righe -
        /// etichette e serie a colonne - e un <see cref="IChart"/> sopra.
        /// </param>
        /// <param name="resoconto">
        /// Il resoconto da impaginare nel PDF; se manca, uno col titolo dal nome del
        /// file e il testo della risposta.
        /// </param>
        public static byte[] Contenuto(FileIa f, IEnumerable<TabellaIa> tabelle,
            IList<GraficoIa> grafici = null, ReportIa resoconto = null)
        {
            // Solo le colonne scelte per il file.
            var dati = (tabelle ?? Array.Empty<TabellaIa>()).Select(s => s.ConColonne(f.Colonne)).ToList();

            switch (f.Formato)
            {
                case Excel: return ExcelDi(dati, grafici);
                case Pdf:
                    // Without a report, the title is the file name without its extension.
                    return PdfAssistenteIa.Documento(resoconto ?? new ReportIa
                    {
                        Titolo = Path.GetFileNameWithoutExtension(f.Nome ?? ""),
                        Risposta = f.Testo
                    }, dati);
                // A response text, even an empty one, takes precedence over the generated CSV or
                // text. The tables are used only when Testo is null.
                case Csv: return testoUtf8(f.Testo ?? CsvDi(dati));
                default: return testoUtf8(f.Testo ?? string.Join(Environment.NewLine + Environment.NewLine,
                    dati.Select(t => t.Testo().Replace("\n", Environment.NewLine))));
            }
        }

        /// <summary>
        /// Il foglio Excel: una scheda per tabella, con l'intestazione tinta, i dati con i
        /// valori per tipo - euro, percentuali, date, numeri veri che Excel somma - un
        /// totale evidenziato, larghezze e righe bloccate. Se non ci sono tabelle né
        /// grafici, un foglio vuoto «Dati».
        /// </summary>
        public static byte[] ExcelDi(IList<TabellaIa> tabelle, IList<GraficoIa> grafici = null)
        {
            using (var wb = new XSSFWorkbook())
            {
                var stili = new StiliExcel(wb);
                var nomi = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                // Prima i grafici, sul primo foglio.
                if (grafici != null && grafici.Count > 0) foglioGrafici(wb, stili, grafici, nomi);
                for (int i = 0; i < tabelle.Count; i++)
                    foglioTabella(wb, stili, tabelle[i], nomeFoglio(tabelle[i].Titolo, i + 1, nomi));
                // A workbook needs at least one sheet to be written.
                if (wb.NumberOfSheets == 0) wb.CreateSheet("Dati");
                using (var ms = new MemoryStream())
                {
                    // The stream is closed by Write, but MemoryStream.ToArray still returns the
                    // bytes after closing.
                    wb.Write(ms, false);
                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// Una tabella sul proprio foglio: titolo, intestazione, righe e totale,
        /// larghezze, filtro, riquadri bloccati e stampa; sotto i dati le note della
        /// tabella.
        /// </summary>
        static void foglioTabella(XSSFWorkbook wb, StiliExcel stili, TabellaIa t, string nome)
        {
            ISheet foglio = wb.CreateSheet(nome);
            string[] intestazioni = t.Colonne ?? Array.Empty<string>();
            TipoColonna[] tipi = TipiColonne(t);
            // Index of the last column, and 0 when there are no columns. Merges and print ranges
            // use it.
            int fine = Math.Max(0, intestazioni.Length - 1);

            // Titolo e sottotitolo con data e ora in testa; la tabella comincia alla riga 4.
            intestazioneFoglio(foglio, stili, t.Titolo, fine, string.Format(_Labels.Labels.IaPdfGenerated,
                DateTime.Now.ToString("dd/MM/yyyy HH:mm", _it)));

            IRow rigaIntestazioni = foglio.CreateRow(RigaIntestazione);
            rigaIntestazioni.HeightInPoints = 30f;
            for (int c = 0; c < intestazioni.Length; c++)
                cellaTesto(rigaIntestazioni, c, intestazioni[c], stili.Intestazione);

            int dati = RigaIntestazione + 1, ultimaRiga = dati - 1;
            foreach (string[] riga in t.Righe)
            {
                IRow v = foglio.CreateRow(dati);
                for (int c = 0; c < intestazioni.Length; c++)
                    cellaDato(v, c, c < riga.Length ? riga[c] : "", tipi[c],
                        stili.Cella(tipi[c], (dati - RigaIntestazione) % 2 == 0, false));
                ultimaRiga = dati++;
            }
            if (t.Totale != null)
            {
                IRow v = foglio.CreateRow(dati++);
                for (int c = 0; c < intestazioni.Length; c++)
                    cellaDato(v, c, c < t.Totale.Length ? t.Totale[c] : "", tipi[c], stili.Cella(tipi[c], false, true));
            }

            // Larghezze: il valore più lungo come appare nella cella, o l'intestazione,
            // con un minimo e fino al limite.
            int larghezze = 0;
            for (int c = 0; c < intestazioni.Length; c++)
            {
                // Width comes from the text as it will appear (Italian formatting), including the
                // total row. Header characters count 0.9 each because the header wraps. Example: a
                // longest value of 12 characters gives 15. The result is kept between 9 and 50,
                // and SetColumnWidth takes units of 1/256 of a character.
                int max = (int)Math.Ceiling(t.Righe.Concat(t.Totale == null ? new string[0][] : new[] { t.Totale })
                    .Select(s => (double)TestoItaliano(c < s.Length ? s[c] : "", tipi[c]).Length)
                    .Concat(new[] { intestazioni[c].Length * 0.9 })
                    .Max());
                int larghezza = Math.Min(MaxLarghezzaColonna, Math.Max(9, max + 3));
                foglio.SetColumnWidth(c, larghezza * 256);
                larghezze += larghezza;
            }

            // One empty row between the data (or total) and the first note.
            if (t.Note.Count > 0) dati++;
            foreach (string nota in t.Note)
            {
                IRow r = foglio.CreateRow(dati);
                cellaTesto(r, 0, nota, stili.Nota);
                // A merged region needs at least two cells, so a one-column table leaves the note
                // unmerged.
                if (fine > 0) foglio.AddMergedRegion(new CellRangeAddress(dati, dati, 0, fine));
                // Row height is 13 points per estimated wrapped line. The merged note is as wide
                // as the sum of the column widths, taken as at least 20. Example: a 200-character
                // note over width 60 gives 200*1.05/60=3.5, rounded up to 4 lines, so 52 points.
                r.HeightInPoints = 13 * Math.Max(1, (int)Math.Ceiling(nota.Length * 1.05 / Math.Max(20, larghezze)));
                dati++;
            }

            // Freezes rows 0 to 3 (title, subtitle, blank row, header), so the header stays
            // visible while scrolling.
            foglio.CreateFreezePane(0, RigaIntestazione + 1);
            if (t.Righe.Count > 0 && intestazioni.Length > 0)
                foglio.SetAutoFilter(new CellRangeAddress(RigaIntestazione, ultimaRiga, 0, fine));
            // Printing is one page wide and as many pages tall as needed (FitHeight 0). Landscape
            // is used only above six columns.
            foglio.PrintSetup.Landscape = intestazioni.Length > 6;
            foglio.PrintSetup.PaperSize = (short)PaperSize.A4;
            foglio.FitToPage = true;
            foglio.PrintSetup.FitWidth = 1;
            foglio.PrintSetup.FitHeight = 0;
            foglio.RepeatingRows = new CellRangeAddress(RigaIntestazione, RigaIntestazione, 0, fine);
        }

        /// <summary>
        /// I grafici sul primo foglio della cartella: per ognuno il titolo, il disegno
        /// (<see cref="IChart"/>: torta, linee o istogramma) e sotto la griglia con le
        /// etichette e le serie, da cui il disegno legge i numeri.
        /// </summary>
        static void foglioGrafici(XSSFWorkbook wb, StiliExcel stili, IList<GraficoIa> grafici, HashSet<string> nomi)
        {
            ISheet foglio = wb.CreateSheet(nomeFoglio(_Labels.Labels.IaExcelCharts, 0, nomi));
            IDrawing disegni = foglio.CreateDrawingPatriarch();
            intestazioneFoglio(foglio, stili, _Labels.Labels.IaExcelCharts, 5,
                string.Format(_Labels.Labels.IaPdfGenerated, DateTime.Now.ToString("dd/MM/yyyy HH:mm", _it)));
            const int righe = 18, colonne = 6;
            int riga = RigaIntestazione;
            int rottura = 0;
            foreach (GraficoIa g in grafici)
            {
                string[] etichette = g.Etichette ?? Array.Empty<string>();
                SerieGraficoIa[] serie = (g.Serie ?? Array.Empty<SerieGraficoIa>())
                    .Where(w => w.Valori != null).Take(5).ToArray();
                // A chart with no labels or no usable series is skipped and takes up no rows.
                if (etichette.Length == 0 || serie.Length == 0) continue;
                int blocco = righe + etichette.Length + 4;
                // Charts are laid out as if a printed page holds 52 rows. A block is 18 drawing
                // rows, plus one per label, plus 4. When the next block would overrun the page
                // since the last break, a page break is put just above it. The first chart never
                // gets a break before it.
                if (riga > RigaIntestazione && riga - rottura + blocco > 52)
                {
                    foglio.SetRowBreak(riga - 1);
                    rottura = riga;
                }
                cellaTesto(foglio.CreateRow(riga), 0, g.Titolo ?? "", stili.TitoloGrafico);
                // The drawing spans rows dati to dati+righe, so the data grid starts one row
                // lower. Example: riga=3 gives the title on row 3, the chart from row 4 to row 22,
                // the grid header on row 23 and the labels from row 24.
                int dati = riga + 1, rigaTesta = dati + righe + 1;
                IRow testa = foglio.CreateRow(rigaTesta);
                cellaTesto(testa, 0, "", stili.Intestazione);
                for (int c = 0; c < serie.Length; c++) cellaTesto(testa, c + 1, serie[c].Nome ?? "", stili.Intestazione);
                // A chart series counts as whole numbers when every value has no fractional part.
                // The name then decides euro, percentage or count, as for table columns.
                var tipi = serie.Select(s => tipoPerNome(s.Nome, s.Valori.All(a => a == Math.Floor(a)))).ToArray();
                for (int e = 0; e < etichette.Length; e++)
                {
                    IRow dato = foglio.CreateRow(rigaTesta + 1 + e);
                    cellaTesto(dato, 0, etichette[e], stili.Cella(TipoColonna.Testo, e % 2 == 1, false));
                    for (int c = 0; c < serie.Length; c++)
                    {
                        ICell cella = dato.CreateCell(c + 1, CellType.Numeric);
                        // A series shorter than the labels is padded with 0, so every category has
                        // a numeric cell for the chart to read.
                        cella.SetCellValue(e < serie[c].Valori.Length ? serie[c].Valori[e] : 0);
                        // Chart series values are written as they come, not divided by 100. So
                        // percentage series use the plain number format, not the % format. Euro
                        // series are shown as whole euros.
                        cella.CellStyle = stili.Cella(tipi[c] == TipoColonna.Percentuale ? TipoColonna.Numero
                            : tipi[c] == TipoColonna.Euro ? TipoColonna.EuroIntero : tipi[c], e % 2 == 1, false);
                    }
                }
                int primaSerie = rigaTesta + 1, ultimaSerie = rigaTesta + etichette.Length;
                IClientAnchor ancora = disegni.CreateAnchor(0, 0, 0, 0, 0, dati, colonne, dati + righe);
                XSSFChart grafico = (XSSFChart)disegni.CreateChart(ancora);
                grafico.GetOrCreateLegend().Position = g.Tipo == "torta" ? LegendPosition.Right : LegendPosition.Bottom;
                var categorie = DataSources.FromStringCellRange(foglio,
                    new CellRangeAddress(primaSerie, ultimaSerie, 0, 0));
                if (g.Tipo == "torta")
                {
                    var datiGrafico = grafico.ChartDataFactory.CreatePieChartData<string, double>();
                    // A pie chart plots only the first series, from column 1. Other series stay in
                    // the grid but are not drawn.
                    var s = datiGrafico.AddSeries(categorie, DataSources.FromNumericCellRange(foglio,
                        new CellRangeAddress(primaSerie, ultimaSerie, 1, 1)));
                    s.SetTitle(serie[0].Nome ?? "");
                    grafico.Plot(datiGrafico);
                }
                else
                {
                    var asseCategorie = grafico.ChartAxisFactory.CreateCategoryAxis(AxisPosition.Bottom);
                    var asseValori = grafico.ChartAxisFactory.CreateValueAxis(AxisPosition.Left);
                    // The category axis crosses the value axis at zero.
                    asseValori.Crosses = AxisCrosses.AutoZero;
                    asseValori.SetCrossBetween(AxisCrossBetween.Between);
                    if (g.Tipo == "linee")
                    {
                        var datiGrafico = grafico.ChartDataFactory.CreateLineChartData<string, double>();
                        for (int c = 0; c < serie.Length; c++)
                        {
                            var s = datiGrafico.AddSeries(categorie, DataSources.FromNumericCellRange(foglio,
                                new CellRangeAddress(primaSerie, ultimaSerie, c + 1, c + 1)));
                            s.SetTitle(serie[c].Nome ?? "");
                        }
                        grafico.Plot(datiGrafico, asseCategorie, asseValori);
                    }
                    else
                    {
                        var datiGrafico = grafico.ChartDataFactory.CreateColumnChartData<string, double>();
                        for (int c = 0; c < serie.Length; c++)
                        {
                            var s = datiGrafico.AddSeries(categorie, DataSources.FromNumericCellRange(foglio,
                                new CellRangeAddress(primaSerie, ultimaSerie, c + 1, c + 1)));
                            s.SetTitle(serie[c].Nome ?? "");
                        }
                        grafico.Plot(datiGrafico, asseCategorie, asseValori);
                    }
                }
                // Senza titolo automatico, con griglia leggera, linee dritte e
                // percentuali sulle fette.
                rifinisci(grafico.GetCTChart());
                // Leaves two empty rows after the last label row before the next chart's title.
                riga = ultimaSerie + 3;
            }
            foglio.SetColumnWidth(0, 30 * 256);
            for (int c = 1; c < colonne; c++) foglio.SetColumnWidth(c, 17 * 256);
            foglio.PrintSetup.PaperSize = (short)PaperSize.A4;
            foglio.FitToPage = true;
            foglio.PrintSetup.FitWidth = 1;
            foglio.PrintSetup.FitHeight = 0;
        }

        /// <summary>
        /// Ritocchi al grafico direttamente nel XML: titolo automatico tolto, griglia dei
        /// valori grigia e sottile, linee non smussate, barre più ravvicinate, colori
        /// diversi e percentuali sulle fette della torta.
        /// </summary>
        static void rifinisci(CT_Chart ct)
        {
            // The title is in the cell above, so Excel's automatic title is turned off.
            ct.autoTitleDeleted = new CT_Boolean { val = 1 };
            CT_PlotArea a = ct.plotArea;
            foreach (CT_ValAx assi in a.valAx ?? new List<CT_ValAx>())
            {
                assi.majorGridlines = new CT_ChartLines
                {
                    spPr = new CT_ShapeProperties { ln = new Dml.CT_LineProperties { w = 9525, wSpecified = true, solidFill = new Dml.CT_SolidColorFillProperties { srgbClr = new Dml.CT_SRgbColor { val = new byte[] { 217, 222, 227 } } } } }
                };
            }
            foreach (CT_LineChart lc in a.lineChart ?? new List<CT_LineChart>())
            {
                lc.smooth = new CT_Boolean { val = 0 };
                foreach (CT_LineSer s in lc.ser ?? new List<CT_LineSer>()) s.smooth = new CT_Boolean { val = 0 };
            }
            // The gap between bar groups is 70% of a bar's width.
            foreach (CT_BarChart bc in a.barChart ?? new List<CT_BarChart>()) bc.gapWidth = new CT_GapAmount { val = 70 };
            foreach (CT_PieChart tc in a.pieChart ?? new List<CT_PieChart>())
            {
                tc.varyColors = new CT_Boolean { val = 1 };
                tc.dLbls = new CT_DLbls
                {
                    showPercent = new CT_Boolean { val = 1 }, showVal = new CT_Boolean { val = 0 },
                    showCatName = new CT_Boolean { val = 0 }, showSerName = new CT_Boolean { val = 0 },
                    showLegendKey = new CT_Boolean { val = 0 }, showBubbleSize = new CT_Boolean { val = 0 },
                    showLeaderLines = new CT_Boolean { val = 1 }
                };
            }
        }

        /// <summary>Titolo sulla prima riga, unito fino all'ultima colonna, e sottotitolo sulla seconda.</summary>
        static void intestazioneFoglio(ISheet foglio, StiliExcel stili, string titolo, int ultimaColonna, string sottotitolo)
        {
            IRow r = foglio.CreateRow(0);
            r.HeightInPoints = 22f;
            cellaTesto(r, 0, titolo ?? "", stili.Titolo);
            if (ultimaColonna > 0) foglio.AddMergedRegion(new CellRangeAddress(0, 0, 0, ultimaColonna));
            cellaTesto(foglio.CreateRow(1), 0, sottotitolo, stili.Sottotitolo);
        }

        /// <summary>Cella di testo con lo stile di turno.</summary>
        static void cellaTesto(IRow riga, int c, string valore, ICellStyle stile)
        {
            ICell cella = riga.CreateCell(c, CellType.String);
            cella.SetCellValue(valore ?? "");
            cella.CellStyle = stile;
        }

        /// <summary>
        /// Una cella per il tipo di colonna: date e numeri come valori veri (le
        /// percentuali divise per 100), il resto come testo; un «-» resta vuoto.
        /// </summary>
        static void cellaDato(IRow riga, int c, string valore, TipoColonna tipo, ICellStyle stile)
        {
            if (tipo == TipoColonna.Data)
            {
                DateTime dt;
                // A date that does not parse falls through and is written as text, because Data is
                // excluded from the numeric branch.
                if (DateTime.TryParseExact((valore ?? "").Trim(), "yyyy-MM-dd", _punto, DateTimeStyles.None, out dt))
                {
                    ICell cella = riga.CreateCell(c);
                    cella.SetCellValue(dt);
                    cella.CellStyle = stile;
                    return;
                }
            }
            if (tipo != TipoColonna.Testo && tipo != TipoColonna.Data && numero(valore, out var n))
            {
                ICell cella = riga.CreateCell(c, CellType.Numeric);
                // The 0.0% format multiplies by 100, so "12.5" is stored as 0.125 and shows as
                // 12.5%.
                cella.SetCellValue(tipo == TipoColonna.Percentuale ? n / 100 : n);
                cella.CellStyle = stile;
            }
            else cellaTesto(riga, c, vuotoSeTrattino(valore), stile);
        }

        /// <summary>
        /// Il formato Excel del tipo - euro, percentuali, conteggi, numeri e date -
        /// null per i testi.
        /// </summary>
        static string formatoExcel(TipoColonna tipo)
        {
            switch (tipo)
            {
                case TipoColonna.Euro: return "#,##0.00 \"€\"";
                case TipoColonna.EuroIntero: return "#,##0 \"€\"";
                case TipoColonna.Percentuale: return "0.0%";
                case TipoColonna.Intero: return "#,##0";
                case TipoColonna.Numero: return "#,##0.00#";
                case TipoColonna.Data: return "dd/mm/yyyy";
                default: return null;
            }
        }

        /// <summary>
        /// Il tipo di ogni colonna, dalle righe piene: testo se un valore non torna
        /// numero o la colonna è un codice; il nome indovina poi i decimali e la
        /// valuta. Una colonna senza dati sotto resta testo.
        /// </summary>
        internal static TipoColonna[] TipiColonne(TabellaIa t)
        {
            return (t.Colonne ?? Array.Empty<string>()).Select((nome, c) =>
            {
                // "-" counts as empty, so placeholder cells neither make a column text nor count
                // as values. A column with only dashes stays text.
                string[] valori = t.Righe.Select(s => c < s.Length ? vuotoSeTrattino(s[c]).Trim() : "").Where(w => w != "").ToArray();
                // These names must match exactly, ignoring case. The euro and count names in
                // tipoPerNome match anywhere in the name.
                if (valori.Length == 0 || _sempreTesto.Any(a => string.Equals(a, nome, StringComparison.OrdinalIgnoreCase)))
                    return TipoColonna.Testo;
                if (valori.All(a => _data.IsMatch(a))) return TipoColonna.Data;
                // Values with a leading zero, such as "007", keep the whole column as text so
                // codes are not turned into numbers. "0.5" still counts as a number.
                if (!valori.All(a => numero(a, out double n) && !Regex.IsMatch(a, @"^-?0\d")))
                    return TipoColonna.Testo;
                // The column counts as whole numbers only if no value has a decimal point.
                return tipoPerNome(nome, valori.All(a => !a.Contains(".")));
            }).ToArray();
        }

        /// <summary>
        /// La colonna dal nome: percentuali, euro, conteggi interi, e per il resto
        /// numeri con decimali.
        /// </summary>
        static TipoColonna tipoPerNome(string nome, bool interi)
        {
            string n = nome ?? "";
            // The checks' order decides ties. "%" beats euro, and euro beats counts. So "Margine
            // %" is a percentage, and "Totale" with whole values is still euro.
            if (n.Contains("%")) return TipoColonna.Percentuale;
            if (_euro.Any(a => n.IndexOf(a, StringComparison.OrdinalIgnoreCase) >= 0)) return TipoColonna.Euro;
            if (interi || _conteggi.Any(a => n.IndexOf(a, StringComparison.OrdinalIgnoreCase) >= 0))
                return TipoColonna.Intero;
            return TipoColonna.Numero;
        }

        /// <summary>
        /// Il valore come appare nella cella: date gg/mm/aaaa e numeri all'italiana.
        /// «-» diventa vuoto.
        /// </summary>
        internal static string TestoItaliano(string valore, TipoColonna tipo)
        {
            double n;
            if (tipo == TipoColonna.Data)
            {
                DateTime dt;
                if (DateTime.TryParseExact((valore ?? "").Trim(), "yyyy-MM-dd", _punto, DateTimeStyles.None, out dt))
                    return dt.ToString("dd/MM/yyyy", _it);
            }
            if (tipo == TipoColonna.Testo || tipo == TipoColonna.Data || !numero(valore, out n)) return vuotoSeTrattino(valore);
            switch (tipo)
            {
                case TipoColonna.Euro: return n.ToString("#,##0.00", _it);
                // The displayed text keeps the raw value ("12.5" gives "12,5%"), matching what the
                // % format shows for the stored value divided by 100.
                case TipoColonna.Percentuale: return n.ToString("0.0", _it) + "%";
                case TipoColonna.Intero: return n.ToString("#,##0", _it);
                default: return n.ToString("#,##0.00#", _it);
            }
        }

        /// <summary>Per il CSV: i numeri del tipo vanno scritti come numeri, con la virgola decimale.</summary>
        internal static bool Numerica(TipoColonna tipo)
        {
            return tipo != TipoColonna.Testo && tipo != TipoColonna.Data;
        }

        /// <summary>
        /// Il testo a colonne: con una sola tabella l'intestazione e i dati; con più
        /// tabelle ognuna col proprio titolo e una riga in bianco di separazione. Le
        /// colonne numeriche escono con la virgola decimale.
        /// </summary>
        public static string CsvDi(IList<TabellaIa> tabelle)
        {
            var sb = new StringBuilder();
            foreach (TabellaIa t in tabelle)
            {
                // The table title, and the blank line before every table after the first, appear
                // only when there are several tables.
                if (tabelle.Count > 1)
                {
                    if (sb.Length > 0) sb.AppendLine();
                    sb.AppendLine(campo(t.Titolo ?? ""));
                }
                TipoColonna[] tipi = TipiColonne(t);
                sb.AppendLine(string.Join(";", (t.Colonne ?? Array.Empty<string>()).Select(campo)));
                foreach (string[] riga in t.Righe.Concat(t.Totale == null ? new string[0][] : new[] { t.Totale }))
                    sb.AppendLine(string.Join(";", riga.Select((s, c) =>
                        c < tipi.Length && Numerica(tipi[c]) && numero(s, out double n)
                            ? n.ToString("0.##########", _it) : campo(vuotoSeTrattino(s)))));
            }
            return sb.ToString();
        }

        static bool numero(string s, out double v)
        {
            v = 0;
            return s != null && _numero.IsMatch(s.Trim())
                && double.TryParse(s.Trim(), NumberStyles.Float, _punto, out v);
        }

        static string vuotoSeTrattino(string s) => ((s ?? "").Trim() == "-") ? "" : s ?? "";

        /// <summary>Il campo CSV: tra virgolette se contiene «;», virgolette o un a capo, con le virgolette raddoppiate.</summary>
        static string campo(string s)
        {
            string c = s ?? "";
            return c.IndexOfAny(new[] { ';', '"', '\n', '\r' }) < 0 ? c : "\"" + c.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>Il nome del foglio: senza il periodo «dal … al …» del titolo, i caratteri vietati nei nomi di foglio di Excel rimpiazzati col trattino, al massimo 28 lettere, mai uguale a uno già scritto.</summary>
        static string nomeFoglio(string titolo, int numero, HashSet<string> usati)
        {
            string n = titolo ?? "";
            // Dal titolo si toglie il periodo, tenendo quel che segue la virgola.
            var m = Regex.Match(n, @"^(.+?) dal [^\s,;]+ al [^\s,;]+(?:, ([^;]+))?");
            if (m.Success) n = m.Groups[1].Value + (m.Groups[2].Success ? " " + m.Groups[2].Value.Trim() : "");
            string pulito = new string(n.Select(c => "[]:*?/\\".IndexOf(c) >= 0 ? '-' : c).ToArray()).Trim();
            // 28 characters leaves room for a suffix such as " 10" within Excel's 31-character
            // limit.
            if (pulito.Length > 28) pulito = pulito.Substring(0, 28).Trim();
            if (pulito == "") pulito = "Analisi " + numero;
            string nome = pulito;
            // Excel sheet names ignore case, which is why the set compares without it. Duplicates
            // get " 2", " 3" and so on.
            for (int i = 2; usati.Contains(nome); i++) nome = pulito + " " + i;
            usati.Add(nome);
            return nome;
        }

        /// <summary>
        /// Il testo in UTF-8 con il BOM.
        /// </summary>
        static byte[] testoUtf8(string s)
        {
            // The BOM lets spreadsheet programs recognise the text as UTF-8.
            return new UTF8Encoding(true).GetPreamble().Concat(Encoding.UTF8.GetBytes(s ?? "")).ToArray();
        }

        /// <summary>Gli stili del libro, uno per tipo, alternanza delle righe e totale, creati una volta e riusati.</summary>
        sealed class StiliExcel
        {
            static readonly byte[] _blu = { 0x18, 0x3C, 0x59 }, _fondoAlterno = { 0xF3, 0xF6, 0xF9 };
            static readonly byte[] _fondoTotale = { 0xDD, 0xE8, 0xF3 }, _bordo = { 0xD9, 0xE0, 0xE7 };
            static readonly byte[] _grigio = { 0x76, 0x82, 0x8E }, _bianco = { 0xFF, 0xFF, 0xFF };

            public ICellStyle Titolo, TitoloGrafico, Sottotitolo, Intestazione, Nota;
            readonly XSSFWorkbook _wb;
            readonly IFont _normale, _grassetto;
            readonly Dictionary<string, ICellStyle> _celle = new Dictionary<string, ICellStyle>();

            public StiliExcel(XSSFWorkbook wb)
            {
                _wb = wb;
                _normale = font(10, false, false, null);
                _grassetto = font(10, true, false, null);
                Titolo = wb.CreateCellStyle(); Titolo.SetFont(font(14, true, false, _blu));
                TitoloGrafico = wb.CreateCellStyle(); TitoloGrafico.SetFont(font(12, true, false, _blu));
                Sottotitolo = wb.CreateCellStyle(); Sottotitolo.SetFont(font(9, false, true, _grigio));
                Nota = wb.CreateCellStyle(); Nota.SetFont(font(9, false, true, _grigio));
                Nota.WrapText = true; Nota.VerticalAlignment = VerticalAlignment.Top; 
                Intestazione = wb.CreateCellStyle(); Intestazione.SetFont(font(10, true, false, _bianco));
                riempi(Intestazione, _blu); bordi(Intestazione, _blu);
                Intestazione.Alignment = HorizontalAlignment.Center; Intestazione.VerticalAlignment = VerticalAlignment.Center;
                Intestazione.WrapText = true;
            }

            public ICellStyle Cella(TipoColonna tipo, bool alterna, bool totale)
            {
                // One style per type, shading and total combination, so the workbook holds a
                // bounded number of styles however many cells there are.
                string chiave = $"{tipo}|{alterna}|{totale}";
                ICellStyle s;
                if (_celle.TryGetValue(chiave, out s)) return s;
                s = _wb.CreateCellStyle();
                s.SetFont(totale ? _grassetto : _normale);
                bordi(s, _bordo);
                // bordi runs first, so this medium top border replaces the thin one on the total
                // row.
                if (totale) { riempi(s, _fondoTotale); s.BorderTop = BorderStyle.Medium; ((XSSFCellStyle)s).SetTopBorderColor(new XSSFColor(_blu)); }
                else if (alterna) riempi(s, _fondoAlterno);
                s.VerticalAlignment = VerticalAlignment.Center;
                string formato = formatoExcel(tipo);
                if (formato != null) s.DataFormat = _wb.CreateDataFormat().GetFormat(formato);
                _celle.Add(chiave, s);
                return s;
            }

            IFont font(short punti, bool grassetto, bool corsivo, byte[] colore)
            {
                var f = (XSSFFont)_wb.CreateFont();
                f.FontName = "Calibri"; f.FontHeightInPoints = punti; f.IsBold = grassetto; f.IsItalic = corsivo;
                if (colore != null) f.SetColor(new XSSFColor(colore));
                return f;
            }

            static void riempi(ICellStyle s, byte[] colore) { ((XSSFCellStyle)s).SetFillForegroundColor(new XSSFColor(colore)); s.FillPattern = FillPattern.SolidForeground; }

            static void bordi(ICellStyle s, byte[] colore)
            {
                var x = (XSSFCellStyle)s;
                s.BorderLeft = s.BorderRight = s.BorderBottom = s.BorderTop = BorderStyle.Thin;
                x.SetTopBorderColor(new XSSFColor(colore)); x.SetBottomBorderColor(new XSSFColor(colore));
                x.SetLeftBorderColor(new XSSFColor(colore)); x.SetRightBorderColor(new XSSFColor(colore));
            }
        }
    }
}
