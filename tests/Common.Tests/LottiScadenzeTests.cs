/*
 * Checks LottiScadenze, which finds lots and expiry dates in free text. Scadenza reads one date in
 * many shapes, DaTesto collects lots and dates without repeats, and the smaller helpers split a
 * date off a lot, strip expiry text, cut lots to length and detect several lots in one phrase.
 */
using System;
using Common.Helper;
using Xunit;

namespace Common.Tests
{
    public class LottiScadenzeTests
    {
        /// <summary>
        /// The cases cover day-first dates with slash, dot or dash, two-digit years, ISO dates with
        /// a time, and year-month forms. A month-only form gives the last day of the month, so the
        /// month/year case lands on the 29th because that year is a leap year.
        /// </summary>
        [Theory]
        [InlineData("17/09/2025", "2025-09-17")]
        [InlineData("31.08.2026", "2026-08-31")]
        [InlineData("27-09-24", "2024-09-27")]
        [InlineData("2027-02-28", "2027-02-28")]
        [InlineData("2034-03-01T11:44:00.000", "2034-03-01")]
        [InlineData("2034-03", "2034-03-31")]
        [InlineData("02/28", "2028-02-29")]
        public void ScadenzaLeggeOgniForma(string testo, string attesa)
        {
            Assert.Equal(DateTime.Parse(attesa), LottiScadenze.Scadenza(testo));
        }

        /// <summary>
        /// Impossible days or months, the year 1999 given here, a word, empty text and null each
        /// give null rather than throwing.
        /// </summary>
        [Theory]
        [InlineData("31/02/2026")]
        [InlineData("2026-13-01")]
        [InlineData("01/01/1999")]
        [InlineData("domani")]
        [InlineData("")]
        [InlineData(null)]
        public void UnaDataCheNonEsisteNonEUnaScadenza(string testo)
        {
            Assert.Null(LottiScadenze.Scadenza(testo));
        }

        [Fact]
        public void DaTestoTrovaLottiEScadenzeSenzaDoppioni()
        {
            // The repeated lot and the same date in another shape are each kept once, in order of
            // first appearance. The year-month expiry becomes the last day of its month.
            var (lotti, scadenze) = LottiScadenze.DaTesto("Lotto 241110. Scad. 17/09/2025 - lot: AB-12 exp 2027-02 LOTTO 241110 TMC 17.09.2025");

            Assert.Equal(new[] { "241110", "AB-12" }, lotti);
            Assert.Equal(new[] { new DateTime(2025, 9, 17), new DateTime(2027, 2, 28) }, scadenze);
        }

        /// <summary>
        /// Each of these words for "number" between the lot word and the code is skipped.
        /// </summary>
        [Theory]
        [InlineData("LOTTO NR 241110")]
        [InlineData("Lotto Nr.241110")]
        [InlineData("Lotto numero 241110")]
        [InlineData("LOTTO N.RO 241110")]
        [InlineData("LOTTO N. 241110")]
        public void IlLottoDopoNumeroONr(string testo)
        {
            Assert.Equal(new[] { "241110" }, LottiScadenze.DaTesto(testo).Lotti);
        }

        /// <summary>
        /// None of these texts is expected to yield a lot.
        /// </summary>
        [Theory]
        [InlineData("LOTTO ABCDEF")]
        [InlineData("LOT A1")]
        [InlineData("BATCH")]
        [InlineData(" ")]
        public void NienteLottiFantasma(string testo)
        {
            Assert.Empty(LottiScadenze.DaTesto(testo).Lotti);
        }

        [Fact]
        public void LottoEDataSeparaLaDataInCoda()
        {
            // A valid date at the end is split off along with the dash and spaces. An impossible
            // date stays part of the lot, and text without a date gives a null date.
            Assert.Equal(("L123", (DateTime?)new DateTime(2027, 12, 31)), LottiScadenze.LottoEData(" L123 - 31/12/2027 "));
            Assert.Equal(("L123 31/02/2027", (DateTime?)null), LottiScadenze.LottoEData("L123 31/02/2027"));
            Assert.Equal(("L123", (DateTime?)null), LottiScadenze.LottoEData("L123"));
        }

        [Fact]
        public void SenzaScadenzaLasciaIlLotto()
        {
            Assert.Equal("Lotto L123", LottiScadenze.SenzaScadenza("Lotto L123 - Scad.: 31/12/2027"));
        }

        [Fact]
        public void LottoTagliatoACinquantaCaratteri()
        {
            // Leading spaces are trimmed and the lot is cut to LunghezzaLotto characters, while
            // blank text gives null.
            Assert.Equal(new string('A', LottiScadenze.LunghezzaLotto), LottiScadenze.Lotto(" " + new string('A', 60)));
            Assert.Null(LottiScadenze.Lotto("  "));
        }

        /// <summary>
        /// Two codes joined by "e" in either case or by a comma count as several lots, while a
        /// single dashed code does not.
        /// </summary>
        [Theory]
        [InlineData("2026.12.074 e 000", true)]
        [InlineData("2034.01.230, 2034.01.231", true)]
        [InlineData("2265425 E 2265625", true)]
        [InlineData("2034-01-221", false)]
        public void PiuLottiNellaStessaFrase(string testo, bool attesa)
        {
            Assert.Equal(attesa, LottiScadenze.PiuLotti(testo));
        }
    }
}
