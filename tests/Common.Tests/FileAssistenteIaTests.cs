/*
 * Checks how FileAssistenteIa turns AI tables, charts and text into file bytes in Excel, CSV, text
 * and PDF, how it builds a file name, and how TabellaIa.ConColonne picks and orders columns. The
 * contenuto helper always passes two tables: a sales table with a total row and a note, and a
 * small stock table with a code column. With these, each format test can check both how numbers
 * are read and that codes keep their leading zeros.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Common.Helper;
using Common.Service.ServiceModel.LettureIa;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using PdfSharpCore.Pdf.IO;
using Xunit;

namespace Common.Tests
{
    public class FileAssistenteIaTests
    {
        /// <summary>
        /// Numbers are written with a point, and a dash marks a missing value. RigheTotali matches
        /// the two data rows.
        /// </summary>
        static TabellaIa vendite() => new TabellaIa
        {
            Titolo = "Vendite dal 2026-11-01 al 2026-11-30, per reparto",
            Colonne = new[] { "Reparto", "Totale", "Margine %" },
            Righe = new List<string[]> { new[] { "Alimentari", "1200.5", "12.5" }, new[] { "Bevande", "800", "-" } },
            Totale = new[] { "Totale", "2000.5", "10" },
            RigheTotali = 2,
            Note = new List<string> { "Prezzi IVA inclusa." }
        };

        /// <summary>
        /// Builds a file named Vendite in the given format from the two tables. Text, columns and
        /// charts are optional and passed straight through.
        /// </summary>
        static byte[] contenuto(string formato, string testo = null, IList<GraficoIa> grafici = null, string[] colonne = null) =>
            FileAssistenteIa.Contenuto(new FileIa { Nome = "Vendite", Formato = formato, Testo = testo, Colonne = colonne },
                new[] { vendite(), new TabellaIa { Titolo = "Scorte", Colonne = new[] { "Codice", "Giorni" }, Righe = new List<string[]> { new[] { "0042", "7" } }, RigheTotali = 1 } },
                grafici);

        [Fact]
        public void ExcelHasASheetPerTableWithNumbersAndTheTotal()
        {
            var grafico = new GraficoIa { Titolo = "Per reparto", Tipo = "torta", Etichette = new[] { "Alimentari", "Bevande" }, Serie = new[] { new SerieGraficoIa { Nome = "Totale", Valori = new[] { 1200.5, 800 } } } };
            using (var wb = new XSSFWorkbook(new MemoryStream(contenuto(FileAssistenteIa.Excel, grafici: new[] { grafico }))))
            {
                // The charts sheet comes first only when charts are given. The sales table's sheet
                // is named from its long title, and the stock sheet takes its title as it is.
                Assert.Equal(new[] { "Grafici", "Vendite per reparto", "Scorte" }, Enumerable.Range(0, wb.NumberOfSheets).Select(wb.GetSheetName));
                Assert.Single(((XSSFDrawing)wb.GetSheetAt(0).CreateDrawingPatriarch()).GetCharts());
                ISheet vendite = wb.GetSheetAt(1);
                // Column headers sit on row 3 and data starts on row 4.
                Assert.Equal(new[] { "Reparto", "Totale", "Margine %" }, vendite.GetRow(3).Cells.Select(c => c.StringCellValue));
                Assert.Equal(CellType.Numeric, vendite.GetRow(4).GetCell(1).CellType);
                Assert.Equal(1200.5, vendite.GetRow(4).GetCell(1).NumericCellValue);
                // The percent column stores 12.5 as 0.125, and the dash in the second row becomes
                // an empty text cell.
                Assert.Equal(0.125, vendite.GetRow(4).GetCell(2).NumericCellValue);
                Assert.Equal("", vendite.GetRow(5).GetCell(2).StringCellValue);
                // The total row follows the two data rows on row 6, and the note sits on row 8.
                Assert.Equal(("Totale", 2000.5), (vendite.GetRow(6).GetCell(0).StringCellValue, vendite.GetRow(6).GetCell(1).NumericCellValue));
                Assert.Equal("Prezzi IVA inclusa.", vendite.GetRow(8).GetCell(0).StringCellValue);
                // A code stays text.
                Assert.Equal(CellType.String, wb.GetSheetAt(2).GetRow(4).GetCell(0).CellType);
            }
            // Without charts, the sales sheet is the first one.
            using (var wb = new XSSFWorkbook(new MemoryStream(contenuto(FileAssistenteIa.Excel))))
                Assert.Equal("Vendite per reparto", wb.GetSheetName(0));
        }

        [Fact]
        public void CsvUsesSemicolonsAndTheDecimalComma()
        {
            // The UTF-8 BOM is stripped before comparing. Fields are separated by semicolons with
            // a decimal comma, the dash becomes an empty field, and each table ends with an empty
            // line. The last of these is the final empty item of the split.
            string csv = Encoding.UTF8.GetString(contenuto(FileAssistenteIa.Csv)).TrimStart('\uFEFF');

            Assert.Equal(new[] { "Vendite dal 2026-11-01 al 2026-11-30, per reparto", "Reparto;Totale;Margine %", "Alimentari;1200,5;12,5",
                "Bevande;800;", "Totale;2000,5;10", "", "Scorte", "Codice;Giorni", "0042;7", "" }, csv.Replace("\r\n", "\n").Split('\n'));
        }

        [Fact]
        public void TxtIsTheTablesAsTextOrTheGivenText()
        {
            string txt = Encoding.UTF8.GetString(contenuto(FileAssistenteIa.Testo)).TrimStart('\uFEFF');
            Assert.StartsWith("Vendite dal 2026-11-01 al 2026-11-30, per reparto", txt);
            Assert.Contains("Alimentari | 1200.5 | 12.5", txt);
            Assert.Contains("Nota: Prezzi IVA inclusa.", txt);
            // Given text replaces the tables entirely, and the BOM is still written first.
            Assert.Equal("\uFEFFLa risposta.", Encoding.UTF8.GetString(contenuto(FileAssistenteIa.Testo, "La risposta.")));
        }

        [Fact]
        public void PdfRunsToMorePagesWhenTheAnswerIsLong()
        {
            // 150 long lines are expected to need more than two pages, while a short answer fits
            // on one.
            string lunga = string.Join("\n", Enumerable.Repeat("Una riga della risposta dell'assistente, abbastanza lunga da andare a capo sul foglio A4.", 150));

            using (var breve = PdfReader.Open(new MemoryStream(contenuto(FileAssistenteIa.Pdf, "Breve.")), PdfDocumentOpenMode.Import))
                Assert.Equal(1, breve.PageCount);
            using (var pdf = PdfReader.Open(new MemoryStream(contenuto(FileAssistenteIa.Pdf, lunga)), PdfDocumentOpenMode.Import))
                Assert.True(pdf.PageCount > 2);
        }

        [Fact]
        public void NomeFileTogliendoEstensioneECaratteriVietati()
        {
            // The slash and the given extension are removed, and the format's extension is added
            // in lower case. An empty name becomes dati, and a 70-character name is cut to 60
            // characters before the extension.
            Assert.Equal("Vendite novembre.xlsx", FileAssistenteIa.NomeFile("Vendite/ novembre.XLSX", FileAssistenteIa.Excel));
            Assert.Equal("dati.csv", FileAssistenteIa.NomeFile("", FileAssistenteIa.Csv));
            Assert.Equal(new string('a', 60) + ".pdf", FileAssistenteIa.NomeFile(new string('a', 70), FileAssistenteIa.Pdf));
        }

        [Fact]
        public void ConColonneTieneLOrdineChiesto()
        {
            // Names match after trimming and ignoring case, and the result takes the table's own
            // spelling. Unknown names are skipped, and rows and the total follow the same order.
            // When no asked name matches, the same instance comes back.
            TabellaIa t = vendite().ConColonne(new[] { " margine % ", "Reparto", "Sconosciuta" });

            Assert.Equal(new[] { "Margine %", "Reparto" }, t.Colonne);
            Assert.Equal(new[] { "12.5", "Alimentari" }, t.Righe[0]);
            Assert.Equal(new[] { "10", "Totale" }, t.Totale);
            Assert.Same(t, t.ConColonne(new[] { "Sconosciuta" }));
            // The file keeps the asked columns, in that order.
            string csv = Encoding.UTF8.GetString(contenuto(FileAssistenteIa.Csv, colonne: new[] { "Totale", "Reparto" }));
            Assert.Contains("Totale;Reparto", csv);
        }
    }
}
