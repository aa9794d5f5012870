namespace Common.Helper
{
    /// <summary>Il resoconto da impaginare nel PDF: il titolo e il testo della risposta.</summary>
    public class ReportIa
    {
        public string Titolo { get; set; }

        public string Risposta { get; set; }
    }
}
