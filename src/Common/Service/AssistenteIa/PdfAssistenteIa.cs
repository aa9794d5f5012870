/*
 * Lays out an answer and its tables as an A4 PDF, returned as a byte array. Documento writes the
 * title, a line with the local time in Italian date format, the answer's lines and then each
 * table. Tables go through tabella, which formats cells and sizes columns with FileAssistenteIa.
 * All writing goes through one Pagine object. It keeps a vertical cursor on the current page and
 * opens a new page whenever the next line would cross the bottom margin.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Common.Service.ServiceModel.LettureIa;
using NerpLabels._Labels;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;

namespace Common.Helper
{
    /// <summary>
    /// Il resoconto impaginato in PDF su fogli A4: il titolo, la data e l'ora, il testo
    /// della risposta e le tabelle, coi valori scritti come nelle celle di Excel.
    /// </summary>
    public static class PdfAssistenteIa
    {
        const double Margine = 40;
        const string Carattere = "DejaVu Sans";

        public static byte[] Documento(ReportIa resoconto, List<TabellaIa> tabelle)
        {
            using (var doc = new PdfDocument())
            {
                // Pagine's constructor already adds the first page, so the writes below always
                // have a page to draw on.
                var p = new Pagine(doc);
                p.Paragrafo(resoconto?.Titolo ?? "", p.Titolo);
                p.Riga(string.Format(Labels.IaPdfGenerated,
                    DateTime.Now.ToString("dd/MM/yyyy HH:mm", CultureInfo.GetCultureInfo("it-IT"))), p.Piccolo);
                p.Spazio();
                // CRLF is first turned into LF, so each line of the answer becomes its own wrapped
                // paragraph; an empty line still takes one line's height.
                foreach (string riga in (resoconto?.Risposta ?? "").Replace("\r\n", "\n").Split('\n'))
                    p.Paragrafo(riga, p.Normale);
                foreach (TabellaIa t in tabelle ?? new List<TabellaIa>())
                    tabella(p, t);
                using (var ms = new MemoryStream())
                {
                    // Only after every page is drawn is the document saved; a null report or table
                    // list just gives empty text or no tables.
                    doc.Save(ms, false);
                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// Titolo, intestazioni, righe e totale (in grassetto), poi le note; le colonne
        /// larghe in proporzione al loro testo più lungo.
        /// </summary>
        static void tabella(Pagine p, TabellaIa t)
        {
            p.Spazio();
            p.Paragrafo(t.Titolo ?? "", p.Grassetto);
            string[] colonne = t.Colonne ?? Array.Empty<string>();
            if (colonne.Length > 0)
            {
                FileAssistenteIa.TipoColonna[] tipi = FileAssistenteIa.TipiColonne(t);
                // The total, when present, becomes the last row. Each row is cut or padded to the
                // header count, with missing cells as empty text, so every row has exactly one
                // value per column.
                List<string[]> righe = t.Righe.Concat(t.Totale == null ? new string[0][] : new[] { t.Totale })
                    .Select(r => colonne.Select((_, c) => FileAssistenteIa.TestoItaliano(c < r.Length ? r[c] : "", tipi[c])).ToArray())
                    .ToList();
                // A column's weight is the length of its longest text, header included, and never
                // less than 3.
                double[] pesi = colonne.Select((nome, c) => (double)Math.Max(3, righe.Select(r => r[c].Length).Concat(new[] { nome.Length }).Max())).ToArray();
                // Weights are scaled to fill the usable width: with weights 3 and 9 and a width of
                // 500, the columns get 125 and 375.
                double[] larghezze = pesi.Select(w => w * p.Larghezza / pesi.Sum()).ToArray();
                p.Celle(colonne, larghezze, tipi, p.Grassetto);
                for (int i = 0; i < righe.Count; i++)
                    p.Celle(righe[i], larghezze, tipi, t.Totale != null && i == righe.Count - 1 ? p.Grassetto : p.Normale);
            }
            // Notes are written even when the table has no columns.
            foreach (string nota in t.Note)
                p.Paragrafo(nota, p.Piccolo);
        }

        /// <summary>Le pagine del documento e il punto in cui si scrive: pieno un foglio, se ne aggiunge un altro.</summary>
        sealed class Pagine
        {
            public readonly XFont Titolo = new XFont(Carattere, 16, XFontStyle.Bold);
            public readonly XFont Grassetto = new XFont(Carattere, 9, XFontStyle.Bold);
            public readonly XFont Normale = new XFont(Carattere, 9, XFontStyle.Regular);
            public readonly XFont Piccolo = new XFont(Carattere, 8, XFontStyle.Italic);

            readonly PdfDocument _doc;
            /// <summary>
            /// _g draws on the current page and _y is the cursor's distance from that page's top,
            /// in points; nuova resets both.
            /// </summary>
            XGraphics _g;
            double _y;

            public Pagine(PdfDocument doc)
            {
                _doc = doc;
                nuova();
            }

            /// <summary>
            /// The usable width is the page width minus the left and right margins; it needs _g, so
            /// it is valid only after the constructor's first page.
            /// </summary>
            public double Larghezza => _g.PageSize.Width - 2 * Margine;

            /// <summary>
            /// Adds the gap without checking the page end; the next line's aCapo handles an
            /// overflow.
            /// </summary>
            public void Spazio() => _y += 8;

            /// <summary>Una riga di testo; se non ci sta, sul foglio dopo.</summary>
            public void Riga(string testo, XFont f)
            {
                aCapo(f);
                _g.DrawString(testo, f, XBrushes.Black, new XRect(Margine, _y, Larghezza, altezza(f)), XStringFormats.TopLeft);
                _y += altezza(f);
            }

            /// <summary>Il testo andando a capo tra le parole per stare nella larghezza.</summary>
            public void Paragrafo(string testo, XFont f)
            {
                string riga = "";
                foreach (string parola in testo.Split(' '))
                {
                    // Greedy wrapping: a word joins the current line while the line still fits.
                    // The first word of a line is always taken, so a word wider than the page
                    // overflows instead of looping.
                    string prova = riga == "" ? parola : riga + " " + parola;
                    if (riga != "" && _g.MeasureString(prova, f).Width > Larghezza)
                    {
                        Riga(riga, f);
                        riga = parola;
                    }
                    else riga = prova;
                }
                // The last partial line is always written, so an empty text still takes one line.
                Riga(riga, f);
            }

            /// <summary>Una riga della tabella: ogni valore tagliato alla sua colonna, i numeri a destra.</summary>
            public void Celle(string[] valori, double[] larghezze, FileAssistenteIa.TipoColonna[] tipi, XFont f)
            {
                // The page check is done once for the whole row, so a row never splits across
                // pages.
                aCapo(f);
                double x = Margine;
                for (int c = 0; c < larghezze.Length; c++)
                {
                    string v = valori[c] ?? "";
                    while (v.Length > 0 && _g.MeasureString(v, f).Width > larghezze[c] - 4) v = v.Substring(0, v.Length - 1);
                    _g.DrawString(v, f, XBrushes.Black, new XRect(x + 2, _y, larghezze[c] - 4, altezza(f)),
                        FileAssistenteIa.Numerica(tipi[c]) ? XStringFormats.TopRight : XStringFormats.TopLeft);
                    x += larghezze[c];
                }
                _y += altezza(f);
                // A light gray line under each row separates it from the next.
                _g.DrawLine(XPens.LightGray, Margine, _y, Margine + Larghezza, _y);
            }

            /// <summary>
            /// Line height is 1.25 times the font's own height, giving a little spacing between
            /// lines.
            /// </summary>
            static double altezza(XFont f) => f.GetHeight() * 1.25;

            void aCapo(XFont f)
            {
                // A new page is started when the line's bottom would go past the bottom margin.
                if (_y + altezza(f) > _g.PageSize.Height - Margine) nuova();
            }

            void nuova()
            {
                // The previous page's graphics are disposed before the next page is added; on the
                // first call there are none.
                _g?.Dispose();
                PdfPage pagina = _doc.AddPage();
                pagina.Size = PdfSharpCore.PageSize.A4;
                _g = XGraphics.FromPdfPage(pagina);
                // Writing restarts at the top margin of the new A4 page.
                _y = Margine;
            }
        }
    }
}
