/*
 * Turns a FatturaPA invoice file, given as plain XML or as a CMS-signed envelope in DER or Base64
 * form, into an ElectronicInvoiceFile. Read unwraps the signature when needed, skips a UTF-8 BOM
 * and leading whitespace, then walks the tree with child, children and value, which match on local
 * name only and pass nulls through, so namespace prefixes and missing optional sections do not
 * throw. One supplier is read from the header and one ElectronicInvoice from each body. Once a
 * body's lines are built, assignLotsAndExpirations collects lot and expiry hints from
 * AltriDatiGestionali and descriptions through LottiScadenze and writes them onto the product
 * lines.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography.Pkcs;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Common.Helper.Extention;

namespace Common.Helper
{
    /// <summary>
    /// Reads plain FatturaPA XML files (.xml) and digitally signed ones (.xml.p7m)
    /// with XElement.
    /// </summary>
    public static class ElectronicInvoiceReader
    {
        /// <summary>
        /// Both patterns match as substrings of TipoDato, case-insensitively, so a type such as
        /// "LOTTO_SCAD" counts as a lot entry and an expiration entry at once.
        /// </summary>
        private static readonly Regex _lotType = new Regex("LOT|BATCH", RegexOptions.IgnoreCase);
        private static readonly Regex _expirationType = new Regex("SCAD|EXP|TMC|DLC", RegexOptions.IgnoreCase);

        /// <summary>
        /// Throws InvalidDataException when the root is not FatturaElettronica; I/O, Base64, CMS
        /// and XML errors propagate from the calls that raise them.
        /// </summary>
        public static ElectronicInvoiceFile Read(string path)
        {
            byte[] data = File.ReadAllBytes(path);
            // A .p7m name forces unwrapping, and any file whose first meaningful byte is not '<'
            // is unwrapped too, which covers signed content saved under a plain .xml name.
            if (path.EndsWith(".p7m", StringComparison.OrdinalIgnoreCase) || !startsWithXml(data))
            {
                data = signedContent(data);
            }

            XDocument doc;
            // The stream starts past the BOM and whitespace because an XML declaration must be the
            // first thing in the document, and loading fails when text comes before it.
            using (MemoryStream ms = new MemoryStream(data, skipXmlPreamble(data), data.Length - skipXmlPreamble(data)))
            {
                doc = XDocument.Load(ms);
            }
            // Only the local name is compared, so the root is accepted under any namespace or
            // prefix.
            if (doc.Root == null || doc.Root.Name.LocalName != "FatturaElettronica")
            {
                throw new InvalidDataException("Not an electronic invoice (FatturaElettronica root missing).");
            }

            ElectronicInvoiceFile file = new ElectronicInvoiceFile();
            XElement header = child(doc.Root, "FatturaElettronicaHeader");
            XElement supplierRoot = child(header, "CedentePrestatore");
            XElement anag = child(supplierRoot, "DatiAnagrafici");
            XElement anagrafica = child(anag, "Anagrafica");
            XElement sede = child(supplierRoot, "Sede");
            XElement contatti = child(supplierRoot, "Contatti");
            // Name prefers Denominazione and falls back to Nome plus Cognome; when all are absent
            // the concatenation is " " and trims to "", not null. Address joins street and house
            // number the same way.
            file.Supplier = new ElectronicInvoiceSupplier
            {
                Name = value(anagrafica, "Denominazione") ?? (value(anagrafica, "Nome") + " " + value(anagrafica, "Cognome")).Trim(),
                VatCountry = value(child(anag, "IdFiscaleIVA"), "IdPaese"),
                VatNumber = value(child(anag, "IdFiscaleIVA"), "IdCodice"),
                FiscalCode = value(anag, "CodiceFiscale"),
                Address = (value(sede, "Indirizzo") + " " + value(sede, "NumeroCivico")).Trim(),
                PostalCode = value(sede, "CAP"),
                City = value(sede, "Comune"),
                Province = value(sede, "Provincia"),
                Country = value(sede, "Nazione"),
                Phone = value(contatti, "Telefono"),
                Email = value(contatti, "Email")
            };

            // A file may hold several bodies; each becomes its own ElectronicInvoice, and all of
            // them share the single Supplier read above.
            foreach (XElement body in children(doc.Root, "FatturaElettronicaBody"))
            {
                XElement gen = child(body, "DatiGenerali");
                XElement documentData = child(gen, "DatiGeneraliDocumento");
                XElement goods = child(body, "DatiBeniServizi");
                // Total and StampDuty stay null when absent or unparsable. Iban is the first
                // non-blank IBAN across all DettaglioPagamento entries, skipping entries that lack
                // one.
                ElectronicInvoice invoice = new ElectronicInvoice
                {
                    DocumentType = value(documentData, "TipoDocumento"),
                    Number = value(documentData, "Numero"),
                    Date = date(value(documentData, "Data")),
                    Total = number(value(documentData, "ImportoTotaleDocumento")),
                    StampDuty = number(value(child(documentData, "DatiBollo"), "ImportoBollo")),
                    Iban = children(child(body, "DatiPagamento"), "DettaglioPagamento").Select(pay => value(pay, "IBAN")).FirstOrDefault(iban => !string.IsNullOrWhiteSpace(iban))
                };
                foreach (XElement ddt in children(gen, "DatiDDT"))
                {
                    // RiferimentoNumeroLinea values that are missing, unparsable or zero are
                    // dropped, leaving an empty LineNumbers list when the DDT names no lines.
                    invoice.Ddts.Add(new ElectronicInvoiceDdt
                    {
                        Number = value(ddt, "NumeroDDT"),
                        Date = date(value(ddt, "DataDDT")),
                        LineNumbers = children(ddt, "RiferimentoNumeroLinea").Select(n => (int)(number(n.Value) ?? 0)).Where(n => n > 0).ToList()
                    });
                }
                foreach (XElement line in children(goods, "DettaglioLinee"))
                {
                    // Prices and VAT rate default to 0 while Quantity stays null when absent;
                    // isDescriptiveLine depends on these values to detect text-only lines.
                    // LineNumber is 0 when NumeroLinea is missing.
                    ElectronicInvoiceLine row = new ElectronicInvoiceLine
                    {
                        LineNumber = (int)(number(value(line, "NumeroLinea")) ?? 0),
                        ServiceType = value(line, "TipoCessionePrestazione"),
                        Description = value(line, "Descrizione"),
                        Quantity = number(value(line, "Quantita")),
                        UnitOfMeasure = value(line, "UnitaMisura"),
                        UnitPrice = number(value(line, "PrezzoUnitario")) ?? 0,
                        TotalPrice = number(value(line, "PrezzoTotale")) ?? 0,
                        VatRate = number(value(line, "AliquotaIVA")) ?? 0,
                        Nature = value(line, "Natura")
                    };
                    foreach (XElement code in children(line, "CodiceArticolo"))
                    {
                        string v = value(code, "CodiceValore");
                        // Codes with a blank CodiceValore are not kept; a missing CodiceTipo is
                        // stored as "" rather than null.
                        if (!string.IsNullOrWhiteSpace(v))
                        {
                            row.Codes.Add(new ElectronicInvoiceCode { Type = value(code, "CodiceTipo") ?? "", Value = v.Trim() });
                        }
                    }
                    foreach (XElement discount in children(line, "ScontoMaggiorazione"))
                    {
                        // Only Tipo "MG" sets Increase; any other value, including a missing one,
                        // is stored as a discount.
                        row.Discounts.Add(new ElectronicInvoiceDiscount { Increase = value(discount, "Tipo") == "MG", Percent = number(value(discount, "Percentuale")), Amount = number(value(discount, "Importo")) });
                    }
                    foreach (XElement other in children(line, "AltriDatiGestionali"))
                    {
                        row.OtherData.Add(new ElectronicInvoiceOtherData { Type = value(other, "TipoDato"), Text = value(other, "RiferimentoTesto"), Number = value(other, "RiferimentoNumero"), Date = value(other, "RiferimentoData") });
                    }
                    invoice.Lines.Add(row);
                }
                // Runs only once every line of this body is collected, because a descriptive line
                // contributes to the product line before it and so needs the full sequence.
                assignLotsAndExpirations(invoice.Lines);
                foreach (XElement sum in children(goods, "DatiRiepilogo"))
                {
                    invoice.VatSummaries.Add(new ElectronicInvoiceVatSummary
                    {
                        VatRate = number(value(sum, "AliquotaIVA")) ?? 0,
                        Nature = value(sum, "Natura"),
                        Taxable = number(value(sum, "ImponibileImporto")) ?? 0,
                        Tax = number(value(sum, "Imposta")) ?? 0
                    });
                }
                file.Invoices.Add(invoice);
            }

            return file;
        }

        // Lotti e scadenze trovati su una riga descrittiva vengono attribuiti
        // alla riga articolo che la precede; le righe con tipo cessione/prestazione
        // valorizzato vengono ignorate.
        private static void assignLotsAndExpirations(List<ElectronicInvoiceLine> lines)
        {
            // Keyed by line reference; each entry accumulates the distinct lots and expirations
            // gathered for one product line from its own data and from the descriptive lines that
            // follow it.
            Dictionary<ElectronicInvoiceLine, (List<string> Lots, List<DateTime> Expirations)> groups = new Dictionary<ElectronicInvoiceLine, (List<string>, List<DateTime>)>();
            ElectronicInvoiceLine productLine = null;
            foreach (ElectronicInvoiceLine line in lines)
            {
                (List<string> Lots, List<DateTime> Expirations) found = lotsAndExpirations(line);
                // productLine moves on every non-descriptive line, including those with a
                // ServiceType, so descriptive lines after such a line are skipped together with
                // it. A descriptive line before any product line has a null target and is ignored.
                if (!isDescriptiveLine(line))
                {
                    productLine = line;
                }
                ElectronicInvoiceLine target = isDescriptiveLine(line) ? productLine : line;
                if (target == null || !string.IsNullOrEmpty(target.ServiceType)) continue;
                // An entry is created even when nothing was found, so every eligible product line
                // reaches the final loop and has MixedLots written, false when it has no data.
                if (!groups.TryGetValue(target, out (List<string> Lots, List<DateTime> Expirations) row))
                {
                    row = (new List<string>(), new List<DateTime>());
                    groups[target] = row;
                }
                foreach (string lot in found.Lots)
                {
                    // Lots are deduplicated case-insensitively and expirations by exact value;
                    // e.g. "A1" on a product line, then "a1" and "B2" on the descriptive line
                    // below, leave ["A1", "B2"].
                    if (!row.Lots.Contains(lot, StringComparer.OrdinalIgnoreCase)) row.Lots.Add(lot);
                }
                foreach (DateTime expiration in found.Expirations)
                {
                    if (!row.Expirations.Contains(expiration)) row.Expirations.Add(expiration);
                }
            }
            foreach (KeyValuePair<ElectronicInvoiceLine, (List<string> Lots, List<DateTime> Expirations)> row in groups)
            {
                if (row.Value.Lots.Any())
                {
                    // Several lots are joined with ", " before being passed to
                    // LottiScadenze.Lotto; of several expirations, the earliest one is kept.
                    row.Key.Lot = LottiScadenze.Lotto(string.Join(", ", row.Value.Lots));
                }
                if (row.Value.Expirations.Any())
                {
                    row.Key.Expiration = row.Value.Expirations.Min();
                }
                // Set when the lot data cannot be one value: more than one lot, more than one
                // expiration, or joined lot text longer than LottiScadenze.LunghezzaLotto. In the
                // "A1", "B2" example it is true.
                row.Key.MixedLots = row.Value.Lots.Count > 1 || row.Value.Expirations.Count > 1 || string.Join(", ", row.Value.Lots).Length > LottiScadenze.LunghezzaLotto;
            }
        }

        /// <summary>
        /// Gathers candidates for one line without deduplicating. Each AltriDatiGestionali entry is
        /// handled by its TipoDato as a lot type, an expiration type, both or neither, and the
        /// description is always scanned last.
        /// </summary>
        private static (List<string> Lots, List<DateTime> Expirations) lotsAndExpirations(ElectronicInvoiceLine l)
        {
            List<string> lots = new List<string>();
            List<DateTime> expirations = new List<DateTime>();
            void addText(string text)
            {
                (List<string> Lots, List<DateTime> Expirations) found = LottiScadenze.DaTesto(text);
                lots.AddRange(found.Lots);
                expirations.AddRange(found.Expirations);
            }
            foreach (ElectronicInvoiceOtherData other in l.OtherData)
            {
                string type = other.Type ?? "";
                bool isLot = _lotType.IsMatch(type);
                bool expiration = _expirationType.IsMatch(type);
                if (isLot)
                {
                    (List<string> Lots, List<DateTime> Expirations) found = LottiScadenze.DaTesto(other.Text);
                    string lot = LottiScadenze.SenzaScadenza(other.Text ?? other.Number);
                    if (expiration)
                    {
                        // For a combined lot-and-expiry type with no date in RiferimentoData and
                        // none in the text, LottoEData tries to split a single value holding both;
                        // when it yields a date, the lot is narrowed to its lot part and that date
                        // is added.
                        DateTime? parsedExpiration = LottiScadenze.Scadenza(other.Date);
                        if (!parsedExpiration.HasValue && !found.Expirations.Any())
                        {
                            (string Lot, DateTime? Expiration) combined = LottiScadenze.LottoEData(lot);
                            if (combined.Expiration.HasValue)
                            {
                                lot = combined.Lot;
                                found.Expirations.Add(combined.Expiration.Value);
                            }
                        }
                    }
                    if (found.Lots.Any())
                    {
                        lots.AddRange(found.Lots);
                    }
                    else if (lot != "")
                    {
                        lots.Add(lot);
                    }
                    expirations.AddRange(found.Expirations);
                }
                if (expiration)
                {
                    // RiferimentoData is tried first. A pure expiration type then parses its text
                    // as a date and, failing that, scans it for dates; a combined type already
                    // scanned its text in the lot branch, so here only RiferimentoData counts.
                    DateTime? parsedExpiration = LottiScadenze.Scadenza(other.Date) ?? (!isLot ? LottiScadenze.Scadenza(other.Text) : (DateTime?)null);
                    if (parsedExpiration.HasValue)
                    {
                        expirations.Add(parsedExpiration.Value);
                    }
                    else if (!isLot)
                    {
                        expirations.AddRange(LottiScadenze.DaTesto(other.Text).Scadenze);
                    }
                }
                // Entries of any other type are scanned as free text, so lot or expiry hints in
                // unrelated fields are still collected.
                if (!isLot && !expiration)
                {
                    addText(other.Text);
                }
            }
            addText(l.Description);
            return (lots, expirations);
        }

        /// <summary>
        /// A text-only line has no ServiceType, no article codes, a zero or missing quantity and
        /// both prices at zero; such lines carry notes such as lot numbers for the line above.
        /// </summary>
        private static bool isDescriptiveLine(ElectronicInvoiceLine l)
        {
            return string.IsNullOrEmpty(l.ServiceType) && l.Codes.Any() == false && (l.Quantity ?? 0) == 0 && l.UnitPrice == 0 && l.TotalPrice == 0;
        }

        /// <summary>
        /// Returns the content held inside a CMS SignedData envelope. A DER envelope begins with
        /// the SEQUENCE tag 0x30, the ASCII '0', so any other first byte is read as Base64 text,
        /// with "-----...-----" armour lines and all whitespace removed before decoding.
        /// </summary>
        private static byte[] signedContent(byte[] data)
        {
            if (data.Length > 0 && data[0] != (byte)'0')
            {
                // Some intermediaries deliver the p7m as Base64 text.
                data = Convert.FromBase64String(Regex.Replace(Encoding.ASCII.GetString(data), "-----[^-]+-----|\\s", ""));
            }
            SignedCms cms = new SignedCms();
            cms.Decode(data);
            return cms.ContentInfo.Content;
        }

        /// <summary>
        /// An empty or whitespace-only file returns false and is therefore passed to signedContent.
        /// </summary>
        private static bool startsWithXml(byte[] data)
        {
            int i = skipXmlPreamble(data);
            return i < data.Length && data[i] == (byte)'<';
        }

        /// <summary>
        /// Returns the offset of the first byte after an optional UTF-8 BOM and any spaces, tabs,
        /// CR or LF; e.g. a BOM followed by "\r\n&lt;" gives 5.
        /// </summary>
        private static int skipXmlPreamble(byte[] data)
        {
            int i = 0;
            if (data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF)
            {
                i = 3; // UTF-8 BOM
            }
            while (i < data.Length && (data[i] == (byte)' ' || data[i] == (byte)'\r' || data[i] == (byte)'\n' || data[i] == (byte)'\t'))
            {
                i++;
            }
            return i;
        }

        /// <summary>
        /// Returns null for a null parent, so chained lookups through a missing section end in null
        /// instead of throwing.
        /// </summary>
        private static XElement child(XElement parent, string localName)
        {
            return parent == null ? null : parent.Elements().FirstOrDefault(f => f.Name.LocalName == localName);
        }

        /// <summary>
        /// Yields an empty sequence for a null parent, so loops over missing sections simply do
        /// nothing.
        /// </summary>
        private static IEnumerable<XElement> children(XElement parent, string localName)
        {
            return parent?.Elements().Where(w => w.Name.LocalName == localName) ?? Enumerable.Empty<XElement>();
        }

        /// <summary>
        /// Blank text becomes null and other text is trimmed, which lets the ?? fallbacks treat
        /// whitespace-only elements as absent.
        /// </summary>
        private static string value(XElement parent, string localName)
        {
            string ret = child(parent, localName)?.Value;
            return string.IsNullOrWhiteSpace(ret) ? null : ret.Trim();
        }

        /// <summary>
        /// Parses with the invariant culture because FatturaPA writes amounts with a dot; "22.00"
        /// gives 22, while "1,5", unparsable or blank text gives null.
        /// </summary>
        private static double? number(string s)
        {
            return string.IsNullOrWhiteSpace(s) ? (double?)null : (double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? v : (double?)null);
        }

        /// <summary>
        /// The Left(10) slice of the trimmed text must match yyyy-MM-dd exactly; any other shape
        /// gives null.
        /// </summary>
        private static DateTime? date(string s)
        {
            return string.IsNullOrWhiteSpace(s) ? (DateTime?)null : (DateTime.TryParseExact(s.Trim().Left(10), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime v) ? v : (DateTime?)null);
        }
    }

    /// <summary>
    /// One supplier read from the header and one invoice per body, in document order.
    /// </summary>
    public class ElectronicInvoiceFile
    {
        public ElectronicInvoiceSupplier Supplier { get; set; }
        public List<ElectronicInvoice> Invoices { get; set; } = new List<ElectronicInvoice>();
    }

    public class ElectronicInvoiceSupplier
    {
        public string Name { get; set; }
        public string VatCountry { get; set; }
        public string VatNumber { get; set; }
        public string FiscalCode { get; set; }
        public string Address { get; set; }
        public string PostalCode { get; set; }
        public string City { get; set; }
        public string Province { get; set; }
        public string Country { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
    }

    public class ElectronicInvoice
    {
        public string DocumentType { get; set; }
        public string Number { get; set; }
        public DateTime? Date { get; set; }
        public double? Total { get; set; }
        public double? StampDuty { get; set; }
        public string Iban { get; set; }
        public List<ElectronicInvoiceDdt> Ddts { get; set; } = new List<ElectronicInvoiceDdt>();
        public List<ElectronicInvoiceLine> Lines { get; set; } = new List<ElectronicInvoiceLine>();
        public List<ElectronicInvoiceVatSummary> VatSummaries { get; set; } = new List<ElectronicInvoiceVatSummary>();
    }

    public class ElectronicInvoiceDdt
    {
        public string Number { get; set; }
        public DateTime? Date { get; set; }
        public List<int> LineNumbers { get; set; } = new List<int>();
    }

    /// <summary>
    /// Quantity is nullable while prices and VAT rate default to 0, matching how Read fills them.
    /// </summary>
    public class ElectronicInvoiceLine
    {
        public int LineNumber { get; set; }
        public string ServiceType { get; set; }
        public string Description { get; set; }
        public double? Quantity { get; set; }
        public string UnitOfMeasure { get; set; }
        public double UnitPrice { get; set; }
        public double TotalPrice { get; set; }
        public double VatRate { get; set; }
        public string Nature { get; set; }
        public List<ElectronicInvoiceCode> Codes { get; set; } = new List<ElectronicInvoiceCode>();
        public List<ElectronicInvoiceDiscount> Discounts { get; set; } = new List<ElectronicInvoiceDiscount>();
        public List<ElectronicInvoiceOtherData> OtherData { get; set; } = new List<ElectronicInvoiceOtherData>();

        // Ricavati da AltriDatiGestionali e dalle descrizioni delle righe.
        public string Lot { get; set; }
        /// <summary>
        /// Earliest of the expirations collected for the line, or null when none was found.
        /// </summary>
        public DateTime? Expiration { get; set; }
        /// <summary>
        /// True when several lots or expirations were found, or the joined lot text exceeded
        /// LottiScadenze.LunghezzaLotto; Lot and Expiration then only summarise the data found.
        /// </summary>
        public bool MixedLots { get; set; }
    }

    public class ElectronicInvoiceOtherData
    {
        public string Type { get; set; }
        public string Text { get; set; }
        public string Number { get; set; }
        public string Date { get; set; }
    }

    public class ElectronicInvoiceCode
    {
        public string Type { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// Increase is true only for Tipo "MG"; Percent and Amount stay null when absent or unparsable.
    /// </summary>
    public class ElectronicInvoiceDiscount
    {
        public bool Increase { get; set; }
        public double? Percent { get; set; }
        public double? Amount { get; set; }
    }

    public class ElectronicInvoiceVatSummary
    {
        public double VatRate { get; set; }
        public string Nature { get; set; }
        public double Taxable { get; set; }
        public double Tax { get; set; }
    }
}
