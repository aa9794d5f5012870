/*
 * Checks ElectronicInvoiceReader on an electronic invoice in FatturaElettronica XML. The invoice
 * is written to a temporary folder and read plain, or wrapped in a CMS signature as DER or as
 * Base64 text. The sample has two products, a descriptive line and a discount service line, so the
 * tests can check how lot and expiry text is moved to the product line it belongs to. Each test
 * instance makes its own folder, and Dispose deletes it with its contents.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Common.Helper;
using Xunit;

namespace Common.Tests
{
    public class ElectronicInvoiceReaderTests : IDisposable
    {
        const string Invoice = @"<?xml version=""1.0"" encoding=""UTF-8""?>
<p:FatturaElettronica versione=""FPR12"" xmlns:p=""http://ivaservizi.agenziaentrate.gov.it/docs/xsd/fatture/v1.2"">
  <FatturaElettronicaHeader>
    <CedentePrestatore>
      <DatiAnagrafici>
        <IdFiscaleIVA><IdPaese>IT</IdPaese><IdCodice>01234567890</IdCodice></IdFiscaleIVA>
        <Anagrafica><Denominazione>Forniture Alimentari Srl</Denominazione></Anagrafica>
      </DatiAnagrafici>
      <Sede><Indirizzo>Via Roma</Indirizzo><NumeroCivico>10</NumeroCivico><CAP>20100</CAP><Comune>Milano</Comune><Provincia>MI</Provincia><Nazione>IT</Nazione></Sede>
    </CedentePrestatore>
  </FatturaElettronicaHeader>
  <FatturaElettronicaBody>
    <DatiGenerali>
      <DatiGeneraliDocumento><TipoDocumento>TD24</TipoDocumento><Data>2026-11-30</Data><Numero>FV/123</Numero><ImportoTotaleDocumento>61.00</ImportoTotaleDocumento></DatiGeneraliDocumento>
      <DatiDDT><NumeroDDT>D-77</NumeroDDT><DataDDT>2026-11-20</DataDDT><RiferimentoNumeroLinea>1</RiferimentoNumeroLinea><RiferimentoNumeroLinea>3</RiferimentoNumeroLinea></DatiDDT>
    </DatiGenerali>
    <DatiBeniServizi>
      <DettaglioLinee>
        <NumeroLinea>1</NumeroLinea>
        <CodiceArticolo><CodiceTipo>EAN</CodiceTipo><CodiceValore> 8001234567890 </CodiceValore></CodiceArticolo>
        <Descrizione>Latte intero</Descrizione><Quantita>10.00</Quantita><UnitaMisura>PZ</UnitaMisura><PrezzoUnitario>2.00</PrezzoUnitario>
        <ScontoMaggiorazione><Tipo>SC</Tipo><Percentuale>10.00</Percentuale></ScontoMaggiorazione>
        <PrezzoTotale>18.00</PrezzoTotale><AliquotaIVA>22.00</AliquotaIVA>
        <AltriDatiGestionali><TipoDato>LOTTO</TipoDato><RiferimentoTesto>L2411</RiferimentoTesto></AltriDatiGestionali>
        <AltriDatiGestionali><TipoDato>SCADENZA</TipoDato><RiferimentoData>2027-05-31</RiferimentoData></AltriDatiGestionali>
      </DettaglioLinee>
      <DettaglioLinee><NumeroLinea>2</NumeroLinea><Descrizione>Lotto AB123 scad. 31/12/2027</Descrizione><PrezzoUnitario>0.00</PrezzoUnitario><PrezzoTotale>0.00</PrezzoTotale><AliquotaIVA>22.00</AliquotaIVA></DettaglioLinee>
      <DettaglioLinee>
        <NumeroLinea>3</NumeroLinea><CodiceArticolo><CodiceTipo>INTERNO</CodiceTipo><CodiceValore>BISC-01</CodiceValore></CodiceArticolo>
        <Descrizione>Biscotti LOTTO 998877 SCAD 2027-02</Descrizione><Quantita>5.00</Quantita><PrezzoUnitario>6.40</PrezzoUnitario><PrezzoTotale>32.00</PrezzoTotale><AliquotaIVA>22.00</AliquotaIVA>
      </DettaglioLinee>
      <DettaglioLinee><NumeroLinea>4</NumeroLinea><TipoCessionePrestazione>SC</TipoCessionePrestazione><Descrizione>Sconto lotto 555666</Descrizione><PrezzoUnitario>-0.00</PrezzoUnitario><PrezzoTotale>0.00</PrezzoTotale><AliquotaIVA>22.00</AliquotaIVA></DettaglioLinee>
      <DatiRiepilogo><AliquotaIVA>22.00</AliquotaIVA><ImponibileImporto>50.00</ImponibileImporto><Imposta>11.00</Imposta></DatiRiepilogo>
    </DatiBeniServizi>
  </FatturaElettronicaBody>
</p:FatturaElettronica>";

        /// <summary>
        /// CreateTempSubdirectory makes a new, uniquely named folder under the temp path with this
        /// prefix, one for each test instance.
        /// </summary>
        readonly string _folder = Directory.CreateTempSubdirectory("fatture").FullName;

        public void Dispose() => Directory.Delete(_folder, true);

        /// <summary>
        /// Writes the bytes under the given name in this test's folder and returns the full path,
        /// so each test reads from a real file.
        /// </summary>
        string write(string name, byte[] data)
        {
            string path = Path.Combine(_folder, name);
            File.WriteAllBytes(path, data);
            return path;
        }

        /// <summary>
        /// Signs the content with a throwaway self-signed RSA 2048 certificate valid from yesterday
        /// to tomorrow, and returns the DER encoding of the CMS message. The key and certificate
        /// are disposed after encoding.
        /// </summary>
        static byte[] signed(byte[] content)
        {
            using (RSA key = RSA.Create(2048))
            {
                var request = new CertificateRequest("CN=Firma di prova", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                using (X509Certificate2 cert = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1)))
                {
                    // false means not detached: the invoice bytes travel inside the signed
                    // message, so the reader can take them out again.
                    var cms = new SignedCms(new ContentInfo(content), false);
                    cms.ComputeSignature(new CmsSigner(cert));
                    return cms.Encode();
                }
            }
        }

        [Fact]
        public void ReadsAPlainInvoice()
        {
            ElectronicInvoiceFile file = ElectronicInvoiceReader.Read(write("fattura.xml", Encoding.UTF8.GetBytes(Invoice)));

            Assert.Equal("Forniture Alimentari Srl", file.Supplier.Name);
            Assert.Equal("01234567890", file.Supplier.VatNumber);
            // Street and house number are joined with a space.
            Assert.Equal("Via Roma 10", file.Supplier.Address);
            ElectronicInvoice invoice = Assert.Single(file.Invoices);
            Assert.Equal(("TD24", "FV/123", new DateTime(2026, 11, 30), 61.0), (invoice.DocumentType, invoice.Number, invoice.Date.Value, invoice.Total.Value));
            ElectronicInvoiceDdt ddt = Assert.Single(invoice.Ddts);
            Assert.Equal(("D-77", new DateTime(2026, 11, 20)), (ddt.Number, ddt.Date.Value));
            // Both repeated RiferimentoNumeroLinea elements are kept, in order.
            Assert.Equal(new[] { 1, 3 }, ddt.LineNumbers);
            Assert.Equal(4, invoice.Lines.Count);
            ElectronicInvoiceLine milk = invoice.Lines[0];
            Assert.Equal(("EAN", "8001234567890"), (milk.Codes[0].Type, milk.Codes[0].Value));
            // Quantity is nullable and read through Value, while the prices and the VAT rate are
            // plain numbers. The 18.00 total is 10 × 2.00 less the 10% discount, as written in the
            // XML.
            Assert.Equal((10.0, 2.0, 18.0, 22.0), (milk.Quantity.Value, milk.UnitPrice, milk.TotalPrice, milk.VatRate));
            // The SC discount type is expected to give Increase false, with the percentage kept.
            Assert.Equal((false, 10.0), (milk.Discounts[0].Increase, milk.Discounts[0].Percent.Value));
            Assert.Equal(new[] { "LOTTO", "SCADENZA" }, milk.OtherData.Select(s => s.Type));
            Assert.Equal((22.0, 50.0, 11.0), (invoice.VatSummaries[0].VatRate, invoice.VatSummaries[0].Taxable, invoice.VatSummaries[0].Tax));
        }

        [Fact]
        public void LotsAndExpirationsGoToTheirProductLine()
        {
            ElectronicInvoice invoice = ElectronicInvoiceReader.Read(write("fattura.xml", Encoding.UTF8.GetBytes(Invoice))).Invoices[0];
            // Lines are taken by position, which is the order of DettaglioLinee in the XML.
            ElectronicInvoiceLine milk = invoice.Lines[0], note = invoice.Lines[1], biscuits = invoice.Lines[2], discount = invoice.Lines[3];

            // The descriptive line after the milk adds its lot and expiry date to the milk.
            Assert.Equal("L2411, AB123", milk.Lot);
            Assert.Equal(new DateTime(2027, 5, 31), milk.Expiration);
            // The milk holds two lots, its own L2411 and AB123 from the note line, so MixedLots is
            // true. Its expiry stays the one from its own SCADENZA data, not the later date in the
            // note.
            Assert.True(milk.MixedLots);
            Assert.Null(note.Lot);
            // A year-month expiry in the description becomes the last day of that month, and a
            // single lot leaves MixedLots false.
            Assert.Equal(("998877", new DateTime(2027, 2, 28), false), (biscuits.Lot, biscuits.Expiration.Value, biscuits.MixedLots));
            // A line with a service type gets none.
            Assert.Null(discount.Lot);
        }

        [Fact]
        public void ReadsASignedInvoiceInDerAndInBase64()
        {
            // The same signed message is written twice: once as raw DER, and once as Base64 with
            // line breaks between PKCS7 markers. Both files must read to the same supplier and
            // number.
            byte[] der = signed(Encoding.UTF8.GetBytes(Invoice));
            string base64 = "-----BEGIN PKCS7-----\n" + Convert.ToBase64String(der, Base64FormattingOptions.InsertLineBreaks) + "\n-----END PKCS7-----\n";

            foreach (string path in new[] { write("fattura.xml.p7m", der), write("base64.xml.p7m", Encoding.ASCII.GetBytes(base64)) })
            {
                ElectronicInvoiceFile file = ElectronicInvoiceReader.Read(path);
                Assert.Equal("Forniture Alimentari Srl", file.Supplier.Name);
                Assert.Equal("FV/123", file.Invoices[0].Number);
            }
        }

        [Fact]
        public void AFileThatIsNotAnInvoiceIsRefused()
        {
            // Well-formed XML whose root is not an invoice is expected to throw
            // InvalidDataException, not to give an empty result.
            Assert.Throws<InvalidDataException>(() => ElectronicInvoiceReader.Read(write("altro.xml", Encoding.UTF8.GetBytes("<Ordine><Numero>1</Numero></Ordine>"))));
        }
    }
}
