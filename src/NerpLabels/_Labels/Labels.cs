/*
 * Holds fixed Italian interface texts as static expression-bodied properties, each returning the
 * same literal on every read, so none can be changed at run time.
 */
namespace NerpLabels._Labels
{
    /// <summary>I testi dell'interfaccia letti dal codice comune.</summary>
    public static class Labels
    {
        public static string OperationFailed => "Operazione non riuscita.";

        public static string AlertsServerNotUpdated => "Il server non è aggiornato: gli avvisi non sono disponibili.";

        public static string IaServerNotUpdated => "Il server non è aggiornato: l'assistente IA non è disponibile.";

        /// <summary>{0}: data e ora.</summary>
        public static string IaPdfGenerated => "Generato il {0}";

        public static string IaExcelCharts => "Grafici";
    }
}
