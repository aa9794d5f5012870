/*
 * Pulls batch codes and expiry dates out of free text. DaTesto scans the text with the two shared
 * keyword regexes and sends each captured date to Scadenza, which recognises three date shapes and
 * relies on Anno to widen the year and Data to check ranges. LottoEData, SenzaScadenza, Lotto and
 * PiuLotti are standalone helpers for splitting, stripping, truncating and list detection. No
 * state changes between calls; only the static regexes are shared.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Common.Helper
{
    public static class LottiScadenze
    {
        /// <summary>
        /// Pattern whitespace is ignored, so the hash must be escaped. The negative lookahead after
        /// the keyword keeps a longer word such as "LOTS" from matching, and the capture may end in
        /// punctuation (e.g. "241110."), which DaTesto trims.
        /// </summary>
        static readonly Regex _lotto = new Regex(@"(?<![A-Z0-9])(?:N\.?\s*)?(?:LOTTO|LOTTI|LOT|BATCH)(?![A-Z])
                                            \.?\s*(?:NUMERO\s*|N\.?RO?\.?\s*|N[.°]?\s*|\#\s*)?[:=]?\s*
                                            ([A-Z0-9][A-Z0-9\-/\.]*)",
            RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);

        /// <summary>
        /// The three date alternatives mirror the shapes Scadenza accepts, and the trailing (?!\d)
        /// keeps a longer digit run from being cut short.
        /// </summary>
        static readonly Regex _scadenza = new Regex(@"(?<![A-Z])
                                                (?:SCAD\w*|EXP\w*|TMC|DLC|DA\s+CONSUMARSI\s+(?:PREFERIBILMENTE\s+)?ENTRO(?:\s+IL)?)
                                                \.?\s*[:=]?\s*
                                                (\d{4}-\d{1,2}(?:-\d{1,2})?|\d{1,2}[/.\-]\d{1,2}[/.\-](?:\d{4}|\d{2})|\d{1,2}[/.\-](?:\d{4}|\d{2}))(?!\d)",
            RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);

        public const int LunghezzaLotto = 50;

        // "17/09/2025"; "2034-03"; "2027-02-28"; "31.08.2006"; "11/26"; "27-09-24"
        public static DateTime? Scadenza(string testo)
        {
            var s = (testo ?? "").Trim();
            if (s == "") return null;
            // Applies only with two-digit month and day followed by more text; the date part is
            // kept so the anchored patterns below can match.
            if (Regex.IsMatch(s, @"^\d{4}-\d{2}-\d{2}.")) s = s.Substring(0, 10);      // 2034-03-01T11:44:00.000

            var m = Regex.Match(s, @"^(\d{4})-(\d{1,2})(?:-(\d{1,2}))?$");            // ISO: anno-mese-giorno
            // A missing day means end of month: "2034-03" gives 31/03/2034.
            if (m.Success) return Data(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value), m.Groups[3].Success ? int.Parse(m.Groups[3].Value) : (int?)null);

            m = Regex.Match(s, @"^(\d{1,2})[/.\-](\d{1,2})[/.\-](\d{4}|\d{2})$");     // giorno[/.-]mese[/.-]anno
            // Day comes first: "27-09-24" gives 27/09/2024.
            if (m.Success) return Data(Anno(m.Groups[3].Value), int.Parse(m.Groups[2].Value), int.Parse(m.Groups[1].Value));

            m = Regex.Match(s, @"^(\d{1,2})[/.\-](\d{4}|\d{2})$");                    // mese/anno (fine mese)
            // "11/26" gives 30/11/2026.
            if (m.Success) return Data(Anno(m.Groups[2].Value), int.Parse(m.Groups[1].Value), null);

            return null;
        }

        // Tutti i lotti e tutte le scadenze del testo, nell'ordine in cui appaiono
        // (senza doppioni)
        public static (List<string> Lotti, List<DateTime> Scadenze) DaTesto(string testo)
        {
            var lotti = new List<string>();
            var scadenze = new List<DateTime>();
            if (String.IsNullOrWhiteSpace(testo)) return (lotti, scadenze);

            // Dates are collected before batches; each list keeps its own text order, and
            // unparseable dates are dropped.
            foreach (Match m in _scadenza.Matches(testo))
            {
                var d = Scadenza(m.Groups[1].Value);
                if (d.HasValue && !scadenze.Contains(d.Value)) scadenze.Add(d.Value);
            }
            foreach (Match m in _lotto.Matches(testo))
            {
                var l = m.Groups[1].Value.TrimEnd('.', '-', '/');   // "LOTTO 241110."
                // Lotti troppo corti o senza cifre (letture storte): niente lotti fantasma.
                if (l.Length < 3 || !Array.Exists(l.ToCharArray(), c => Char.IsDigit(c))) continue;
                // Duplicates are compared case-insensitively, keeping the first spelling seen.
                if (!System.Linq.Enumerable.Contains(lotti, l, StringComparer.OrdinalIgnoreCase)) lotti.Add(l);
            }

            return (lotti, scadenze);
        }

        // Separa la data in coda al testo dal resto; senza una data valida in coda
        // il testo torna intatto
        public static (string Senza, DateTime? Scadenza) LottoEData(string testo)
        {
            var s = (testo ?? "").Trim();
            // The lazy prefix with at least one separator forces the date to sit at the end: "L123
            // - 12/2026" gives ("L123", 31/12/2026), while "L123 13/2026" is returned whole
            // because month 13 fails.
            var m = Regex.Match(s, @"^(.*?)[\s\-/,;]+(\d{4}-\d{1,2}(?:-\d{1,2})?|\d{1,2}[/.\-]\d{1,2}[/.\-](?:\d{4}|\d{2})|\d{1,2}[/.\-](?:\d{4}|\d{2}))$");
            var d = m.Success ? Scadenza(m.Groups[2].Value) : null;
            if (d is null) return (s, null);

            return (m.Groups[1].Value.Trim(), d);
        }

        // Toglie soltanto le scadenze (parola chiave + data), lasciando il resto del testo
        // (lotto incluso)
        public static string SenzaScadenza(string testo) => _scadenza.Replace(testo ?? "", " ").Trim(' ', '-', '/', ',', ';', '.', ':');

        // Il lotto, tagliato a LunghezzaLotto caratteri
        public static string Lotto(string testo)
        {
            var t = (testo ?? "").Trim();
            // Empty input gives null; TrimEnd removes a space left at the cut.
            return t == "" ? null : t.Length > LunghezzaLotto ? t.Substring(0, LunghezzaLotto).TrimEnd() : t;
        }

        // Piu' d'un numero-lotto nella stessa frase: "2026.12.074 e 000", "2034-01-221 e 076",
        // ma anche "2034.01.230, 2034.01.231, ..." e "2265425 e 2265625"
        public static bool PiuLotti(string testo) =>
            Regex.IsMatch(testo ?? "", @"\S\s*[,;]\s*\S|\S\s+e\s+\S", RegexOptions.IgnoreCase);

        static int Anno(string testo)
        {
            var anno = int.Parse(testo);
            // Two-digit years land in the 2000s: "24" gives 2024.
            return testo.Length == 2 ? 2000 + anno : anno;
        }

        static DateTime? Data(int anno, int mese, int? giorno)
        {
            // Date di scadenza assurde
            if (anno < 2000 || anno > 2099 || mese < 1 || mese > 12) return null;

            var ultimoGiorno = DateTime.DaysInMonth(anno, mese);
            if (giorno is null) return new DateTime(anno, mese, ultimoGiorno);
            // "31/02/2026" gives null rather than rolling over.
            if (giorno < 1 || giorno > ultimoGiorno) return null;

            return new DateTime(anno, mese, giorno.Value);
        }
    }
}
